/*
 * Synchronously downloads one file, saves it under the name taken from its headers, counts it and
 * reports progress. It then downloads the next queued URL within the same call.
 */
using System;
using UnityEngine;
using BestHTTP;

namespace CYDAVIK.Core.Utils.V2
{
    public class FilesUpdater : BaseUpdater<FilesUpdater>
    {
        protected override void Download(string url, string pathToSave)
        {
            var response = UrlExtensions.DownloadContent(new Uri(url));
            SaveFile(response.GetFilename(), pathToSave, response.Data);

            m_downloadedFiles++;
            CheckProgress();

            CheckQueue((s) =>
            {
                Download(s, pathToSave);
            });

        }
    }
}
