/*
 * Holds the batch download logic shared by updater singletons. Download resets the counters and
 * hands the URLs to CreateQueue, which starts up to queueSize coroutines and parks the rest in
 * m_queue. Each subclass coroutine, when it finishes, increments m_downloadedFiles, calls
 * CheckProgress to report the counts and to fire onDownloadComplete once they match, and calls
 * CheckQueue to start the next parked URL. SaveFile and SaveFileAsync write bytes only to paths
 * that resolve inside the target directory.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;

namespace CYDAVIK.Core.Utils.V1
{
    public abstract class BaseUpdater<T> : BaseSingleton<T>, IUpdater where T : MonoBehaviour
    {
        protected int m_downloadedFiles;
        protected int m_totalFiles;

        public int downloadedFiles
        {
            get { return m_downloadedFiles; }
        }

        public int queueSize { get; set; }

        /// <summary>
        /// A callback to call when the download is complete
        /// </summary>
        public Action onDownloadComplete { get; set; }

        /// <summary>
        /// A callback to call everytime info of the download changes
        /// </summary>
        public Action<int, int> onDownloadProgress { get; set; }

        public int totalFiles
        {
            get { return m_totalFiles; }
        }

        /// <summary>
        /// Download never clears this queue, so URLs left over from an earlier batch are still
        /// dequeued later.
        /// </summary>
        protected Queue<string> m_queue = new Queue<string>();

        public virtual void Download(List<string> urls, string pathToSave)
        {
            m_downloadedFiles = 0;
            m_totalFiles = urls.Count;

            // StartCoroutine runs each coroutine on this component up to its first yield before
            // returning.
            CreateQueue(urls.ToArray(), (url) =>
            {
                StartCoroutine(Download(url, pathToSave));
            });
        }

        protected void CreateQueue(string[] urls, Action<string> download)
        {
            // Zero or a negative queueSize means no limit. With 5 URLs and queueSize 2, urls[2],
            // urls[3] and urls[4] are queued, and urls[0] and urls[1] are started.
            if (queueSize <= 0 || urls.Length <= queueSize)
            {
                foreach (string url  in urls)
                {
                    download(url);
                }

                return;
            }

            // The rest are queued before any download starts, so a download that finishes before
            // its first yield already finds them.
            for (int i = queueSize; i < urls.Length; i++)
            {
                m_queue.Enqueue(urls[i]);
            }

            foreach (string url in urls.Take(queueSize))
            {
                download(url);
            }
        }

        protected void CheckQueue(Action<string> download)
        {
            // Starts at most one queued URL per call, and nothing when the queue is empty.
            if (m_queue.Any() && download != null)
            {
                download(m_queue.Dequeue());
            }
        }

        protected void SaveFile(string fileName, string directory, byte[] fileData)
        {
            Directory.CreateDirectory(directory);
            var fullPath = CombineWithinDirectory(directory, fileName);

            File.WriteAllBytes(fullPath, fileData);
        }

        private static string CombineWithinDirectory(string directory, string fileName)
        {
            var basePath = Path.GetFullPath(directory);
            var fullPath = Path.GetFullPath(Path.Combine(basePath, fileName));
            // The trailing separator stops a sibling such as /data/outputs from passing as inside
            // /data/out. A name like ../x resolves to /data/x and throws IOException.
            var prefix = basePath.EndsWith(Path.DirectorySeparatorChar.ToString()) ? basePath : basePath + Path.DirectorySeparatorChar;

            if (fullPath != basePath && !fullPath.StartsWith(prefix, StringComparison.Ordinal))
            {
                throw new IOException("Path is outside of the target directory: " + fileName);
            }

            return fullPath;
        }

        public abstract IEnumerator Download(string url, string pathToSave);

        protected IEnumerator SaveFileAsync(string fileName, string directory, byte[] fileData)
        {
            Directory.CreateDirectory(directory);
            var fullPath = CombineWithinDirectory(directory, fileName);

            File.WriteAllBytes(fullPath, fileData);
            fileData = null;

            // Yields one frame after the write, so callers that wait on it spread their writes
            // across frames.
            yield return null;
        }

        protected void CheckOnDownloadComplete()
        {
            if (onDownloadComplete != null && m_downloadedFiles == m_totalFiles)
            {
                onDownloadComplete();
            }
        }

        protected void CheckProgress()
        {
            if (onDownloadProgress != null)
            {
                onDownloadProgress(m_downloadedFiles, m_totalFiles);
            }
            CheckOnDownloadComplete();
        }
    }
}
