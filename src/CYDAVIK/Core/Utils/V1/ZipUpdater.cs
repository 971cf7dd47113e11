/*
 * Downloads zip archives, unpacks them into a target folder, and keeps side files that hold a hash
 * for each path. Download polls the BestHTTP request once per frame. On a failed state or a
 * non-success status it starts the next queued URL without counting this one. On success it counts
 * the archive, writes each entry one frame at a time, then reports progress and moves the queue
 * on. The hash helpers name a side file by joining the directory and path and adding a suffix, and
 * read and write it through FileSystem.instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using Ionic.Zip;
using BestHTTP;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.Utils.V1
{

    public class ZipUpdater:BaseUpdater<ZipUpdater>
    {

        public override IEnumerator Download(string url, string pathToSave)
        {
            Uri uri = new Uri(url);
            var request = new HTTPRequest(uri);
            // Every exit path calls CheckQueue with this, so a failed URL still lets the next
            // queued one start.
            Action<string> downloadNext = (s) => { StartCoroutine(Download(s, pathToSave)); };

            request.Send();
            Debug.Log("Request State: " + request.State);

            while (request.State != HTTPRequestStates.Finished)
            {
                if (request.State == HTTPRequestStates.TimedOut || request.State == HTTPRequestStates.Error ||
                    request.State == HTTPRequestStates.Aborted || request.State == HTTPRequestStates.ConnectionTimedOut)
                {
                    CheckQueue(downloadNext);
                    yield break;
                }

                yield return null;
            }

            if (!request.Response.IsSuccess)
            {
                Debug.LogError(url + ": " + request.Response.StatusCode);
                CheckQueue(downloadNext);
                yield break;
            }

            Debug.Log("Download complete. Unpacking...");
			// The archive is counted before unpacking but reported only after every entry is
			// written.
			m_downloadedFiles++;
            using (var stream = new MemoryStream(request.Response.Data))
            {
                request.Dispose();
                using (var zip = ZipFile.Read(stream))
                {
                    foreach (ZipEntry entry in zip)
                    {
                        if (entry.IsDirectory)
                        {
                            // Entry names are resolved inside pathToSave, and a name that climbs
                            // out with .. throws IOException.
                            Directory.CreateDirectory(CombineWithinDirectory(pathToSave, entry.FileName));
                        }
                        else
                        {
                            using (var memStream = new MemoryStream())
                            {
                                zip[entry.FileName].Extract(memStream);
                                // Waits for SaveFileAsync, which writes the entry and then yields
                                // a frame, so one file is written per frame.
                                yield return StartCoroutine(SaveFileAsync(entry.FileName, pathToSave, memStream.ToArray()));
                            }
                        }
                    }
                }
            }

            CheckProgress();
            CheckQueue(downloadNext);
        }

        /// <summary>
        /// A synchronous variant that extracts every entry in archive order within one call, using
        /// SaveFile.
        /// </summary>
        private void SaveArchieveEntries(ZipFile zipFile, string pathToSave)
        {
            foreach (ZipEntry entry in zipFile)
            {
                if (entry.IsDirectory)
                {
                    Directory.CreateDirectory(CombineWithinDirectory(pathToSave, entry.FileName));
                }
                else
                {
                    using (var memStream = new MemoryStream())
                    {
                        zipFile[entry.FileName].Extract(memStream);
                        SaveFile(entry.FileName, pathToSave, memStream.ToArray());
                    }
                }
            }
        }

        /// <summary>
        /// The base class copy is private, so this class keeps its own for directory entries.
        /// </summary>
        private static string CombineWithinDirectory(string directory, string fileName)
        {
            var basePath = Path.GetFullPath(directory);
            var fullPath = Path.GetFullPath(Path.Combine(basePath, fileName));
            var prefix = basePath.EndsWith(Path.DirectorySeparatorChar.ToString()) ? basePath : basePath + Path.DirectorySeparatorChar;

            if (fullPath != basePath && !fullPath.StartsWith(prefix, StringComparison.Ordinal))
            {
                throw new IOException("Path is outside of the target directory: " + fileName);
            }

            return fullPath;
        }

		/// <summary>
		/// Separate from the inherited Instance. It holds whichever ZipUpdater ran Awake last and
		/// is null before any has.
		/// </summary>
		public static ZipUpdater instance{get; private set;}
		protected virtual void Awake(){
			instance = this;
		}

		/// <summary>
		/// For example, "img/a.png" becomes "img/a.png_hashInfo.txt".
		/// </summary>
		private string CombineHashFilename( string fileName ){
			return fileName + "_hashInfo.txt";
		}

		/// <summary>
		/// Inserts no separator and only collapses doubled slashes. "cache/" and "/a.png" give
		/// "cache/a.png", while "cache" and "a.png" give "cachea.png".
		/// </summary>
		private string Path_Combine( string p1, string p2 ){
			string p1_p2 = p1 + p2;
			p1_p2 = p1_p2.Replace( "//", "/" );
			return p1_p2;
		}

		public string GetHashFromFile( string path, string targetDirectory ){
			string fileNameWithPath = Path_Combine( targetDirectory , path );
			
			string fileNameWithHash = CombineHashFilename( fileNameWithPath );
			// Reads the side file that SaveHashFile writes for the same directory and path.
			return FileSystem.instance.GetFileContent( fileNameWithHash );
		}

		public bool IsHashFileExist( string path, string targetDirectory ){
			string fileNameWithPath = Path_Combine( targetDirectory , path );
			
			string fileNameWithHash = CombineHashFilename( fileNameWithPath );
			return FileSystem.instance.IsFileExist( fileNameWithHash );
		}

		public void SaveHashFile( string name, string path, string targetDirectory, string hash ){
			string fileNameWithPath = Path_Combine( targetDirectory , path );

			string fileNameWithHash = CombineHashFilename( fileNameWithPath );
			Debug.Log("SAVE HASH TO  fileNameWithHash = " + fileNameWithHash);
			FileSystem.instance.SaveFile( fileNameWithHash, hash, false );
		}

    }
}
