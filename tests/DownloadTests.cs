// Downloads from the backend stand-in's CDN and site: the file and zip updaters (V1 runs its downloads as
// coroutines, V2 in turn), the zip-slip refusal, BatchDownloader, and FilesNetworkModule's update of the
// streaming assets whose hash changed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BestHTTP;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using CYDAVIK.Core.V1.Frameworks.Serialization;
using CYDAVIK.WebServices.V1;
using CYDAVIK.WebServices.V1.Network;
using UnityEngine;
using UnityStandIn;
using Xunit;
using V1 = CYDAVIK.Core.Utils.V1;
using V2 = CYDAVIK.Core.Utils.V2;

namespace Tests
{
    /// <summary>
    /// Each test starts an empty engine and its own backend over fresh data files; the updaters are
    /// singletons reached through Instance, so settings such as callbacks and queueSize carry over
    /// between calls within a test.
    /// </summary>
    public class DownloadTests
    {
        /// <summary>
        /// A new folder name on each call keeps the downloads of one call apart from the others.
        /// </summary>
        static string Temp() { return Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")); }

        [Fact]
        public void UpdatersSaveAndUnzipEachDownloadBeforeReportingIt()
        {
            Engine.Empty();
            using (Server.Backend server = Backend.Start())
            {
                string zip = server.Uri + "cdn/downloads/configs.zip", file = server.Uri + "cdn/downloads/readme.txt";
                string dir = Temp();
                var seen = new List<string>();
                // Each progress report records the count and whether the zip's level file and the
                // readme exist at that moment, showing whether a download was saved and unzipped
                // before it was reported.
                Action<int, int> progress = (done, total) => seen.Add(done + "/" + total + " " + File.Exists(Path.Combine(dir, "levels", "level1.json")) + " " + File.Exists(Path.Combine(dir, "readme.txt")));

                V2.ZipUpdater.Instance.onDownloadProgress = progress;
                V2.ZipUpdater.Instance.Download(new List<string> { zip }, dir);
                V2.FilesUpdater.Instance.onDownloadProgress = progress;
                V2.FilesUpdater.Instance.Download(new List<string> { file }, dir);
                // The V2 updaters finish inside Download, with no frames run: after the zip the
                // level file exists and the readme does not, after the file download both do.
                Assert.Equal(new[] { "1/1 True False", "1/1 True True" }, seen);
                // gameconfig.json comes from the same zip, unpacked at the folder's top level.
                Assert.Equal("{ \"lives\": 3, \"speed\": 1.5 }", File.ReadAllText(Path.Combine(dir, "gameconfig.json")).Trim());

                dir = Temp();
                int completed = 0;
                // One download at a time, so the two copies of the zip go in turn.
                V1.ZipUpdater.Instance.queueSize = 1;
                V1.ZipUpdater.Instance.onDownloadComplete = () => completed++;
                V1.ZipUpdater.Instance.Download(new List<string> { zip, zip }, dir);
                V1.FilesUpdater.Instance.onDownloadComplete = () => completed++;
                V1.FilesUpdater.Instance.Download(new List<string> { file }, dir);
                // completed counts the completion callbacks of both updaters, one each.
                Assert.True(Host.RunUntil(() => completed == 2, 5f));
                // Both zip downloads count, although they share one URL.
                Assert.Equal(2, V1.ZipUpdater.Instance.downloadedFiles);
                Assert.True(File.Exists(Path.Combine(dir, "levels", "level1.json")) && File.Exists(Path.Combine(dir, "readme.txt")));

                // A failed download hands on to the next one in the queue.
                V1.ZipUpdater.Instance.Download(new List<string> { server.Uri + "cdn/downloads/missing.zip", zip }, Temp());
                // downloadedFiles starts over with this call: the missing zip adds nothing and the
                // good one makes it 1.
                Assert.True(Host.RunUntil(() => V1.ZipUpdater.Instance.downloadedFiles == 1, 5f));
            }
        }

        [Fact]
        public void AZipEntryOutsideTheTargetFolderIsRefused()
        {
            Engine.Empty();
            string data = Temp();
            using (Server.Backend server = Backend.Start(data))
            using (var zip = new Ionic.Zip.ZipFile())
            {
                // The entry name climbs one folder above the target.
                zip.AddEntry("../outside.txt", "escaped");
                // Saved under the backend's data folder so it is served at cdn/downloads/slip.zip.
                zip.Save(Path.Combine(data, "cdn", "downloads", "slip.zip"));
                string dir = Path.Combine(Temp(), "target");
                // V2 refuses the entry with an IOException thrown out of Download.
                Assert.Throws<IOException>(() => V2.ZipUpdater.Instance.Download(new List<string> { server.Uri + "cdn/downloads/slip.zip" }, dir));
                // Nothing is written beside the target folder.
                Assert.False(File.Exists(Path.Combine(dir, "..", "outside.txt")));
            }
        }

        [Fact]
        public void BatchDownloaderGetsEachUrlInTurnAndReportsAFailedOne()
        {
            Engine.Empty();
            using (Server.Backend server = Backend.Start())
            {
                var batch = new BatchDownloader<string>();
                string outcome = null;
                BatchDownloader<string>.Complete complete = (b, all) => outcome = "complete " + all;
                BatchDownloader<string>.Error error = (b, code) => outcome = "error " + code;
                // Running with no URLs and a null complete callback does not throw.
                batch.Run(null, error, null);
                batch.Run(complete, error, null);
                // With a callback and no URLs, the run reports complete True at once.
                Assert.Equal("complete True", outcome);

                outcome = null;
                batch.AddUrl("readme", server.Uri + "cdn/downloads/readme.txt");
                // An empty URL is accepted: the batch still completes and its result is null.
                batch.AddUrl("nothing", "");
                batch.Run(complete, error, null);
                Assert.True(Host.RunUntil(() => outcome != null, 5f));
                Assert.Equal("complete True", outcome);
                // The readme's result exposes the response body as text.
                Assert.StartsWith("Songs and lyrics", batch.results["readme"].DataAsText);
                Assert.Null(batch.results["nothing"]);

                outcome = null;
                // The URLs added before stay in the batch; adding a missing file turns the whole
                // run into an error with code Network.
                batch.AddUrl("missing", server.Uri + "cdn/downloads/missing.txt");
                batch.Run(complete, error, null);
                Assert.True(Host.RunUntil(() => outcome != null, 5f));
                Assert.Equal("error Network", outcome);
            }
        }

        [Fact]
        public void FilesNetworkModuleUpdatesOnlyTheStreamingAssetsWhoseHashChanged()
        {
            Engine.Empty();
            using (Server.Backend server = Backend.Start())
            {
                string root = Temp();
                // Separate source and data folders under one new root, so the streaming assets
                // written here start empty.
                Host.Reset(Path.Combine(root, "src"), Path.Combine(root, "data"));
                // Transmitter sits on the same object as WebServicesWrapper.
                WebServicesWrapper wrapper = new GameObject("services", typeof(Transmitter), typeof(WebServicesWrapper)).GetComponent<WebServicesWrapper>();
                wrapper.Initialize();
                Assert.True(Host.RunUntil(() => wrapper.resourcePayload != null, 5f));

                string error = null;
                // Fetches main.json for the model folder into streaming assets; error stays null
                // when it succeeds.
                FilesNetworkModule.UpdateOneConfigFileFromServer("fileinfocontainer", "initialdocs", "model", "main.json", text => { }, e => error = e);
                Assert.Null(error);
                // Loads the saved file info container from streaming assets; each call gives a
                // separate object, so the two can be made to differ.
                Func<FileInfoContainer> saved = () => (FileInfoContainer)Loader.instance.LoadObjectInFolder(DocumentFolderType.STREAMING_ASSETS, "fileinfocontainer", "initialdocs", "model", ref error, typeof(FileInfoContainer));
                FileInfoContainer remote = saved(), local = saved();
                // Only lyrics.txt gets a different local hash, so only it counts as changed
                // against the remote container.
                local.children.Values.Cast<CYDAVIK.Core.V1.Frameworks.MonoMVC.FileInfo>().Single(f => f.fileName == "lyrics.txt").hashValue = new byte[20];

                Point progress = new Point(), complete = new Point();
                FilesNetworkModule.UpdateConfigFilesIfHashChanged(local, remote, p => progress = p, p => complete = p, e => error = e);
                string songs = Path.Combine(Application.streamingAssetsPath, "songsmodel", "initialdocs");
                // The changed lyrics.txt is written under songsmodel/initialdocs/doc_1.
                Assert.True(File.Exists(Path.Combine(songs, "doc_1", "lyrics.txt")));
                // main.json, whose hash matched, is not written under that folder's model
                // subfolder.
                Assert.False(File.Exists(Path.Combine(songs, "model", "main.json")));
                // The last progress report is (1, 2) and the complete report (0, 2).
                Assert.Equal((1, 2, 0, 2), (progress.x, progress.y, complete.x, complete.y));
            }
        }
    }
}
