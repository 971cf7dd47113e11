// MonoMVC: the tool scene saving and loading the active document through the Facade and View; the undo
// history; listener dispatch by output type; the activity scene map; file storage (folders, append, lists,
// hashes in the file info container and its update check) and the LitJson config files (the login one too);
// the config tool scenes switching the A/B version and updating the streaming assets from the site.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using CYDAVIK.Core.V1.Frameworks.MonoMVC.ConfigExamples;
using CYDAVIK.Core.V1.Frameworks.MonoMVC.ExternalConfigSystem;
using CYDAVIK.Core.V1.Frameworks.Serialization;
using CYDAVIK.WebServices.V1;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandIn;
using Xunit;
using FileInfo = CYDAVIK.Core.V1.Frameworks.MonoMVC.FileInfo;

namespace Tests
{
    public class MonoMvcTests
    {
        [Fact]
        public void SaveAndLoadPanelSavesTheDocumentAndLoadsItFromTheTypedFolder()
        {
            // Releases the Facade so no model or history left by another test takes part in this
            // scene.
            Facade.instance.Release();
            // Engine.Start returns the folder under which the saved document is expected below.
            string data = Engine.Start("SaveAndLoadPanel");
            Host.RunSeconds(1f);
            // Exactly one activity start after the scene opens; the load below must add a second.
            Assert.Single(Host.Lines, "Start activity command invoked");
            Assert.True(HostInput.Tap("Save To PD:"));
            Host.RunSeconds(1f);
            var messages = UnityEngine.Object.FindObjectOfType<ShowMessagePanel>();
            Assert.Equal("Notify", messages.Title);
            Assert.StartsWith("Save file OK!", messages.Message);
            // Saving writes the active document as model/saveddocs/doc_1/main.json under the
            // returned folder.
            Assert.True(File.Exists(Path.Combine(data, "model/saveddocs/doc_1/main.json")));

            Assert.True(HostInput.Tap("ok"));
            Host.RunFrames(3);
            // The subfolder name "saveddocs" is typed into the load field, so the load reads back
            // from the folder the save just wrote.
            Assert.True(HostInput.Type("Load From PD:", "saveddocs"));
            Host.RunFrames(3);
            Assert.True(HostInput.Tap("Load From PD:"));
            Host.RunSeconds(1f);
            Assert.Equal(2, Host.Lines.Count(l => l == "Start activity command invoked"));
            Assert.DoesNotContain(Host.Lines, l => l.Contains("File not found"));
        }

        /// <summary>
        /// Logs its label with "+" on execute and "-" on undo; its textures carry the attributes
        /// the history uses on release: the redo texture is destroyed if released while unexecuted,
        /// the undo texture if released while executed.
        /// </summary>
        class Step : InputCommand
        {
            /// <summary>
            /// Shared by every Step instance, so each test clears it before use.
            /// </summary>
            public static readonly List<string> Log = new List<string>();
            public string label { get; set; }
            [DestroyImmediateIfCommandReleaseUnExecuted]
            public Texture2D redoTexture { get; set; }
            [DestroyImmediateIfCommandReleaseExecuted]
            public Texture2D undoTexture { get; set; }

            public Step(string label)
            {
                this.label = label;
                redoTexture = new Texture2D(1, 1);
                undoTexture = new Texture2D(1, 1);
            }

            protected override List<OutputCommand> Execute(Model model) { Log.Add(label + "+"); return new List<OutputCommand>(); }
            protected override List<OutputCommand> UnExecute(Model model) { Log.Add(label + "-"); return new List<OutputCommand>(); }
        }

        [Fact]
        public void UndoAndRedoWalkTheHistoryAndANewCommandDropsTheUndoneOnes()
        {
            Engine.Empty();
            Facade.instance.Release();
            var model = new Model { activeDocument = Document.Create_TestBaseDocument() };
            Facade.instance.SetNewModel(model);
            Document doc = model.activeDocument;
            Step.Log.Clear();
            Step a = new Step("a"), b = new Step("b"), c = new Step("c"), d = new Step("d");
            // After a, b, c run and two undos (c-, b-) and one redo (b+), the pointer sits at
            // index 1 on b and c is left UNEXECUTED.
            foreach (Step s in new[] { a, b, c }) Facade.instance.Run(s);
            Facade.instance.Run(new UndoIC());
            Facade.instance.Run(new UndoIC());
            Facade.instance.Run(new RedoIC());
            Assert.Equal(new[] { "a+", "b+", "c+", "c-", "b-", "b+" }, Step.Log);
            Assert.Equal((1, CommandState.UNEXECUTED), (doc.historyPointer, c.state));

            // This command changes the difficulty but does not enter the history, which ends up as
            // a, b, d; running d drops the undone c.
            Facade.instance.Run(new SetLevelDifficultyIC(2));
            Facade.instance.Run(d);
            Host.Frame();
            Assert.Equal(new InputCommand[] { a, b, d }, doc.history);
            // c was released while unexecuted, so only its redo texture is destroyed.
            Assert.True(c.redoTexture == null && c.undoTexture != null);
            Assert.Equal(2, doc.currentLevelDifficulty);
            // Invoking with the difficulty already current produces no output commands.
            Assert.Empty(new SetLevelDifficultyIC(2).Invoke(model));

            // From pointer 2 over a, b, d, the undos produce d-, b-, a-; the fourth finds the
            // pointer at -1 and adds nothing.
            for (int i = 0; i < 4; i++) Facade.instance.Run(new UndoIC());
            Assert.Equal((-1, "a-"), (doc.historyPointer, Step.Log.Last()));
            Facade.instance.Run(new RedoIC());
            Assert.Equal("a+", Step.Log.Last());

            // After the redo the pointer is 0, so the first new step drops b and d; max new steps
            // plus a give one entry too many, and the oldest, a, is dropped.
            for (int i = 0; i < doc.maxCommandInHistory; i++) Facade.instance.Run(new Step("s" + i));
            Host.Frame();
            Assert.Equal(doc.maxCommandInHistory, doc.history.Count);
            Assert.Equal(doc.history.Count - 1, doc.historyPointer);
            // a was released while executed, so its undo texture is destroyed and its redo texture
            // kept.
            Assert.True(a.undoTexture == null && a.redoTexture != null);
            Assert.DoesNotContain(a, doc.history);
        }

        /// <summary>
        /// Logs the time of each start and end it hears; the start handler returns 0.5 as the time
        /// the View must wait, and the general OutputCommand handler should never be called.
        /// </summary>
        class Listener : MonoBehaviour, IMonoListener<StartActivityOC>, IMonoListener<EndActivityOC>, IMonoListener<OutputCommand>
        {
            public readonly List<string> heard = new List<string>();
            public float HandleOC(StartActivityOC command) { heard.Add("start " + Time.time); return 0.5f; }
            public float HandleOC(EndActivityOC command) { heard.Add("end " + Time.time); return 0f; }
            public float HandleOC(OutputCommand command) { heard.Add("any"); return 0f; }
        }

        [Fact]
        public void TheViewPlaysEachOutputToTheListenersOfItsExactTypeAndWaitsTheirTime()
        {
            Engine.Empty();
            Facade.instance.Release();
            // Only objects under the View are played to, so `outside` is built outside it as a
            // control.
            Transform view = new GameObject("View").AddComponent<View>().transform;
            var controller = new GameObject("SceneController").AddComponent<SceneController>();
            controller.transform.SetParent(view);
            var listener = new GameObject("listener").AddComponent<Listener>();
            listener.transform.SetParent(view);
            var outside = new GameObject("outside").AddComponent<Listener>();
            Host.Frame();
            // The test runs only EndActivityIC; the start output the listener also hears comes
            // from the setup under the View.
            Facade.instance.Run(new EndActivityIC());
            Host.RunSeconds(1f);

            // Two entries and no "any": each output goes to the handler of its exact type, not to
            // the OutputCommand one.
            Assert.Equal(2, listener.heard.Count);
            float start = float.Parse(listener.heard[0].Split(' ')[1]), end = float.Parse(listener.heard[1].Split(' ')[1]);
            Assert.StartsWith("end", listener.heard[1]);
            // The end arrives 0.5 to 0.7 s after the start because the View waits the 0.5 s the
            // start handler returned.
            Assert.InRange(end - start, 0.5f, 0.7f);
            Assert.Empty(outside.heard);
            Assert.Contains("Start activity command invoked", Host.Lines);
            Assert.Contains("End activity command invoked", Host.Lines);
        }

        /// <summary>
        /// Keeps the latest model from UpdateModelOC and the latest document from StartActivityOC,
        /// so the test can see what each load delivers.
        /// </summary>
        class Catcher : MonoBehaviour, IMonoListener<UpdateModelOC>, IMonoListener<StartActivityOC>
        {
            public Model model;
            public Document document;
            public float HandleOC(UpdateModelOC command) { model = command.model; return 0f; }
            public float HandleOC(StartActivityOC command) { document = command.document; return 0f; }
        }

        [Fact]
        public void ModelsAndDocumentsAreSavedAndLoadedInEachFolder()
        {
            // A fresh temporary root with separate source and data folders keeps each folder
            // type's files apart from other runs.
            string root = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Host.Echo = false;
            Host.Reset(Path.Combine(root, "src"), Path.Combine(root, "data"));
            Facade.instance.Release();
            Transform view = new GameObject("View").AddComponent<View>().transform;
            new GameObject("SceneController").AddComponent<SceneController>().transform.SetParent(view);
            var catcher = new GameObject("catcher").AddComponent<Catcher>();
            catcher.transform.SetParent(view);
            // Half a second lets the setup under the View deliver its first model to the catcher.
            Host.RunSeconds(0.5f);
            Model model = catcher.model;
            // A marker value that each folder's save and load must carry through.
            model.activeDocument.levelDifficultiesCount = 3;
            foreach (DocumentFolderType folder in new[] { DocumentFolderType.STREAMING_ASSETS, DocumentFolderType.DATA, DocumentFolderType.PERSISTENT_DATA })
            {
                Facade.instance.Run(new SaveDocumentIC(folder, "initialdocs", "model"));
                Facade.instance.Run(new SaveDocumentIC(folder, "initialdocs", "doc_1"));
                // Saving under the names "model" and "doc_1" in "initialdocs" gives the path
                // model/initialdocs/doc_1/main.json inside that folder type.
                Assert.True(File.Exists(Path.Combine(FileSystem.instance.GetPath(folder), "model/initialdocs/doc_1/main.json")));
                Facade.instance.Run(new LoadModelIC(folder, "model", typeof(Model)));
                Host.RunSeconds(0.5f);
                // A load delivers a new Model instance, with maxNumberOpenedDocument 10.
                Assert.NotSame(model, catcher.model);
                Assert.Equal(10, catcher.model.maxNumberOpenedDocument);
                Facade.instance.Run(new LoadDocumentIC(folder, "doc_1", typeof(Document)));
                Host.RunSeconds(0.5f);
                Assert.Equal(3, catcher.document.levelDifficultiesCount);
                // The next folder is compared against the model just loaded.
                model = catcher.model;
            }
            // a document or model that is not there keeps the loaded one
            Facade.instance.Run(new LoadDocumentIC(DocumentFolderType.PERSISTENT_DATA, "missing", typeof(Document)));
            Facade.instance.Run(new Step("after"));
            // After a failed load and a further Step, the model's active document is still the one
            // last delivered to the catcher.
            Assert.Same(catcher.document, model.activeDocument);
            Facade.instance.Run(new LoadModelIC(DocumentFolderType.PERSISTENT_DATA, "missing", typeof(Model)));
            Host.RunSeconds(0.5f);
            Assert.Same(model, catcher.model);
        }

        [Fact]
        public void ActivitySceneInfoTakesTheDocumentFromTheUrlAndTheSceneFromTheType()
        {
            // The document name is "doc_" plus the id taken from the url, and the scene name comes
            // from the activity type.
            ActivitySceneInfo info = ActivitySceneInfoContainer.GetActivitySceneInfoByUrlAndType("page?id=42", "paintby");
            Assert.Equal(("PaintByExampleScene", "doc_42", 0), (info.sceneName, info.documentName, info.startLevelDicicfulty));
            Assert.Equal("DrawingExampleScene", ActivitySceneInfoContainer.GetActivitySceneInfoByUrlAndType("7", "drawing").sceneName);
            // An unknown type leaves the scene name null.
            Assert.Null(ActivitySceneInfoContainer.GetActivitySceneInfoByUrlAndType("7", "unknown").sceneName);
        }

        [Fact]
        public void FileSystemKeepsEachFolderAndTheFileInfoContainerTellsChangedFiles()
        {
            string root = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Host.Echo = false;
            Host.Reset(Path.Combine(root, "src"), Path.Combine(root, "data"));
            FileSystem files = FileSystem.instance;
            // STREAMING_ASSETS maps to src/StreamingAssets, DATA to src, and both PERSISTENT_DATA
            // and WEB_SERVER to the data folder.
            Assert.Equal(new[] { root + "/src/StreamingAssets", root + "/src", root + "/data", root + "/data" },
                new[] { DocumentFolderType.STREAMING_ASSETS, DocumentFolderType.DATA, DocumentFolderType.PERSISTENT_DATA, DocumentFolderType.WEB_SERVER }.Select(files.GetPath));
            files.SaveFile(DocumentFolderType.PERSISTENT_DATA, "m/s/d/a.txt", "ab");
            // The append flag adds to the file: "ab" then "cd" gives "abcd", and bytes 1 then 2
            // give {1, 2}.
            files.SaveFile(DocumentFolderType.PERSISTENT_DATA, "m/s/d/a.txt", "cd", true);
            files.SaveBytesToFile(DocumentFolderType.PERSISTENT_DATA, "m/s/d/b.bin", new byte[] { 1 });
            files.SaveBytesToFile(DocumentFolderType.PERSISTENT_DATA, "m/s/d/b.bin", new byte[] { 2 }, true);
            // The reader takes model, subfolder, document and file name as separate parts,
            // matching the path the writes used.
            Assert.Equal("abcd", files.GetFileContent(DocumentFolderType.PERSISTENT_DATA, "m", "s", "d", "a.txt"));
            Assert.Equal(new byte[] { 1, 2 }, files.GetFileContentBytes(DocumentFolderType.PERSISTENT_DATA, "m", "s", "d", "b.bin"));
            Assert.Equal(new[] { "a.txt", "b.bin" }, files.GetFileNamesInDirectory(DocumentFolderType.PERSISTENT_DATA, "m/s/d").OrderBy(n => n));

            files.SaveFile(DocumentFolderType.STREAMING_ASSETS, "drawingmodel/initialdocs/doc_1/main.json", "{}");
            FileInfoContainer container = files.GeneraneFileInfoContainer();
            // The only file splits into model, subfolder, document and file name, and its hash is
            // RIPEMD-160 over the file's two bytes.
            FileInfo info = (FileInfo)container.children.Values.Single();
            Assert.Equal(("drawingmodel", "initialdocs", "doc_1", "main.json"), (info.modelName, info.subFolderName, info.documentName, info.fileName));
            Assert.Equal(RIPEMD160.Create().ComputeHash(new byte[] { (byte)'{', (byte)'}' }), info.hashValue);

            string error = null;
            // The test expects generating the container to have also saved it in streaming assets
            // as fileinfocontainer/initialdocs/model.
            var saved = (FileInfoContainer)Loader.instance.LoadObjectInFolder(DocumentFolderType.STREAMING_ASSETS, "fileinfocontainer", "initialdocs", "model", ref error);
            Assert.False(saved.DoesSameFileNeedToBeUpdated(info));
            // A file with the same hash needs no update, while the same path with a different
            // 20-byte hash does.
            Assert.True(saved.DoesSameFileNeedToBeUpdated(new FileInfo(DocumentFolderType.WEB_SERVER, "drawingmodel", "initialdocs", "doc_1") { hashValue = new byte[20] }));
            var other = new FileInfo(DocumentFolderType.WEB_SERVER, "drawingmodel", "initialdocs", "doc_2");
            Assert.False(saved.DoesSameFileExist(other));
            // A file the container does not hold does not exist for it and always counts as
            // needing an update.
            Assert.True(saved.DoesSameFileNeedToBeUpdated(other));
        }

        [Fact]
        public void ConfigFilesLoadTheMainThenTheDebugFileAndSkipAMalformedOne()
        {
            string root = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Host.Echo = false;
            Host.Reset(root, Path.Combine(root, "data"));
            var config = new ConfigBase();
            config.ConfigSave();
            // ConfigSave writes to Config/config.json under the source root, with "config" as the
            // default name.
            Assert.Equal("{\"name\":\"config\"}", File.ReadAllText(Path.Combine(root, "Config/config.json")));
            File.WriteAllText(Path.Combine(root, "Config/config.json"), "{\"name\":\"renamed\"}");
            config.ConfigLoad();
            Assert.Equal("renamed", config.name);
            var broken = new ConfigBase();
            File.WriteAllText(Path.Combine(root, "Config/config.json"), "{name");
            // A malformed file leaves the fresh object's default name and logs the malformed
            // message instead of failing.
            broken.ConfigLoad();
            Assert.Equal("config", broken.name);
            Assert.Contains("Config File: Config/config.json is malformed.", Host.Lines);

            // the login config keeps only its url; the debug file alone sets the user id
            new ConfigLogin { url = "http://127.0.0.1:1", username = "dev", password = "pw" }.ConfigSave();
            // Only the name "Login" and the url are saved; the username and password are not
            // written.
            Assert.Equal("{\"name\":\"Login\",\"url\":\"http://127.0.0.1:1\"}", File.ReadAllText(Path.Combine(root, "Config/Login.json")));
            File.WriteAllText(Path.Combine(root, "Config/Login.json"), "{\"url\":\"u\",\"username\":\"kid\",\"password\":\"p\",\"manualLogin\":\"false\",\"user_id\":7}");
            File.WriteAllText(Path.Combine(root, "Config/Login.debug.json"), "{\"password\":\"debug\",\"user_id\":42}");
            var login = new ConfigLogin();
            login.ConfigLoad();
            // The main file gives url "u", user "kid" and manualLogin false from the string
            // "false"; the debug file then overrides the password with "debug" and the user id 7
            // with 42.
            Assert.Equal(("u", "kid", "debug", false, true, 42), (login.url, login.username, login.password, login.manualLogin, login.manualInit, login.userId));
        }

        [Fact]
        public void ConfigToolScenesSwitchTheABVersionAndUpdateTheStreamingAssetsFromTheSite()
        {
            Engine.Empty();
            using (Server.Backend server = Backend.Start())
            {
                string root = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
                Host.Reset(Path.Combine(root, "src"), Path.Combine(root, "data"));
                // Registers the scenes so they can be loaded by name below.
                Player.Scenes.RegisterAll();
                SceneManager.LoadNow("UpdateAllConfigPanel");
                // Waits up to 5 s for the site's resource payload before any button is tapped.
                Assert.True(Host.RunUntil(() => WebServicesWrapper.instance.resourcePayload != null, 5f));
                foreach (string tap in new[] { "Update current config LIST from server", "Update All config in list" })
                {
                    HostInput.Tap(tap);
                    Host.RunFrames(3);
                }
                // "2 / 2" shows both listed files updated, and the list itself is shown as its
                // JSON text.
                Assert.Contains("Label \" 2 / 2\"", HostInput.Screen());
                Assert.Contains("Label \"{\\n  \\\"class\\\": \\\"FileInfoContainer\\\"", HostInput.Screen()); // the list shown as its text
                Assert.True(File.Exists(Path.Combine(Application.streamingAssetsPath, "songsmodel/initialdocs/doc_1/lyrics.txt")));

                SceneManager.LoadNow("ConfigViewPanel");
                Assert.True(Host.RunUntil(() => WebServicesWrapper.instance.resourcePayload != null, 5f));
                var panel = UnityEngine.Object.FindObjectOfType<ConfigViewPanel>();
                // The panel first shows the text from the local config.
                Assert.Equal("TEST text", ((ConfigExampleModel)panel.objectLoadedFromConfig).text);
                HostInput.Tap("Update current config from server");
                Host.RunFrames(3);
                Assert.Equal("text from the site", ((ConfigExampleModel)panel.objectLoadedFromConfig).text);
                string local = Path.Combine(Application.streamingAssetsPath, "ConfigExampleModel/initialdocs/model/main.json");
                // The edit only succeeds because the update from the site wrote its text into this
                // local file.
                File.WriteAllText(local, File.ReadAllText(local).Replace("text from the site", "text kept here"));
                HostInput.Tap("Update current config from local storage");
                Host.RunFrames(3);
                Assert.Equal("text kept here", ((ConfigExampleModel)panel.objectLoadedFromConfig).text);

                SceneManager.LoadNow("ABSwitcher");
                Host.Frame();
                HostInput.Tap("initialdocs_b");
                Host.RunFrames(3);
                // Tapping a version button sets the A/B folder name directly.
                Assert.Equal("initialdocs_b", Facade.currentFolderNameABtesting);
                HostInput.Type("  or set up custom version here", "initialdocs_x");
                HostInput.Tap("set custom AB version");
                Host.RunFrames(5);
                Assert.Equal("initialdocs_x", Facade.currentFolderNameABtesting);
                // Tapping "initialdocs" and then leaving puts the folder name back and returns to
                // the scene stored as the Facade's previous scene.
                HostInput.Tap("initialdocs");
                HostInput.Tap("go to previous scene");
                Host.RunFrames(5);
                Assert.Equal(("initialdocs", Facade.previousScene), (Facade.currentFolderNameABtesting, SceneManager.GetActiveScene().name));
            }
        }
    }
}
