/*
 * A downloader of a list of files into a folder, with its progress (files downloaded out of the
 * total), the number started at once, and callbacks for progress and completion. Both the V1 and
 * V2 updaters implement it.
 */
using System;
using System.Collections.Generic;

namespace CYDAVIK.Core.Utils
{
    public interface IUpdater
    {
        int downloadedFiles { get; }
        int totalFiles { get; }
        int queueSize { get; set; }
        Action onDownloadComplete { get; set; }
        Action<int, int> onDownloadProgress { get; set; }
        void Download(List<string> urls, string pathToSave);
    }
}
