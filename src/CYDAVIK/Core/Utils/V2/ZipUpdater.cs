/*
 * Downloads each zip archive with a blocking request and unpacks every entry under the target
 * folder in one pass. It then counts the archive, reports progress and handles the next queued URL
 * recursively.
 */
using System;
using System.IO;
using Ionic.Zip;
using UnityEngine;
using BestHTTP;

namespace CYDAVIK.Core.Utils.V2
{
    public class ZipUpdater : BaseUpdater<ZipUpdater>
    {
        private ZipUpdater() { }

        protected override void Download(string url, string pathToSave)
        {
            var response = UrlExtensions.DownloadContent(new Uri(url));
            // If reading or extracting throws, the count stays unchanged and the queue does not
            // advance from this call.
            using (var ms = new MemoryStream(response.Data))
            {
                using (var zipFile = ZipFile.Read(ms))
                {
                    SaveArchieveEntries(zipFile, pathToSave);
                }
            }

			m_downloadedFiles++;
			CheckProgress ();

            CheckQueue((s) => {
              Download(s, pathToSave);
            });
        }

        private void SaveArchieveEntries(ZipFile zipFile, string pathToSave)
        {
            foreach (ZipEntry entry in zipFile)
            {
                if (entry.IsDirectory)
                {
                    // Directory entries are created too, so empty folders in the archive appear on
                    // disk.
                    Directory.CreateDirectory(CombineWithinDirectory(pathToSave, entry.FileName));
                }
                else
                {
                    using (var memStream = new MemoryStream())
                    {
                        // Each entry is extracted into memory first and then written with
                        // SaveFile, which rejects names that escape pathToSave.
                        zipFile[entry.FileName].Extract(memStream);
                        SaveFile(entry.FileName, pathToSave, memStream.ToArray());
                    }
                }
            }
        }

        /// <summary>
        /// Needed here because the base class copy is private.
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


    }
}
