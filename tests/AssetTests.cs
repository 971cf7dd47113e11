// The asset side: bundle loaders (V2, V1B, the V1 bundled system), asset storage by key and variant,
// fonts restored from a font bundle, memory release, error reports, downloads and the updaters run by
// the app's start.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using CYDAVIK;
using CYDAVIK.Assets.V2;
using CYDAVIK.Core;
using CYDAVIK.Core.Frameworks.V1;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.DalneTia.AssetLoader;
using CYDAVIK.DalneTia.UserData;
using CYDAVIK.Error.V1;
using CYDAVIK.Fonts.V1;
using CYDAVIK.Memory.V1;
using CYDAVIK.WebServices.V1;
using CYDAVIK.WebServices.V1.Network;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;
using V2 = CYDAVIK.Bundles.V2;
using V1B = CYDAVIK.Core.Bundles.V1B;

namespace Tests
{
    /// <summary>
    /// xUnit tests that drive the asset side inside an in-process host. Each test first resets the
    /// engine with Engine.Empty, because the loaders, selectors and user data are singletons whose
    /// state would otherwise carry over between tests. Several tests start a backend server, and
    /// the Services helper points the asset addresses at it. Tests then start a load and pump
    /// frames with Host.RunUntil, RunFrames or RunSeconds until a callback fires or a timeout fails
    /// the assertion. Loaded and Run turn callback-based and coroutine-based APIs into blocking
    /// calls, and Zip writes the temporary bundle files whose file URLs feed the V2, V1B and
    /// utility loaders.
    /// </summary>
    public class AssetTests
    {
        /// <summary>The services the asset side finds on the boot scene's persistent object, the app's asset
        /// addresses pointed at the backend stand-in and its resource enumerate read.</summary>
        static GameObject Services(Server.Backend server)
        {
            // The CDN and sandbox names get the same value, so either bundle source resolves to
            // the server's cdn/ folder.
            AssetPathConfig.instance.cdnName = AssetPathConfig.instance.sandboxName = server.Uri + "cdn/";
            AssetPathConfig.instance.yourGoogleDocAppLinkForErrorWithRes = server.Uri + "error_report";
            // No bundle index is set for the CDN source before any load starts.
            AssetBundleVariantSelector.instance.SetBundleInfoStorage(null, AssetSourceType.BUNDLE_FROM_CDN);
            // Scenes are registered before "Assets" is loaded, so the persistent object below is
            // created inside a loaded scene.
            Player.Scenes.RegisterAll();
            Host.RegisterScene("Assets", () => { });
            UnityEngine.SceneManagement.SceneManager.LoadNow("Assets");
            // One object carries the whole set of components the asset side expects to find
            // together.
            GameObject go = new GameObject("PersistentManager", typeof(Transmitter), typeof(UserDataManager), typeof(NetworkWrapper),
                typeof(WebServicesWrapper), typeof(BundleStorage), typeof(RuntimeFontRestorer), typeof(ErrorHandler));
            // Initialize starts the resource enumerate request. The wait below holds until
            // resourcePayload arrives, so later loads can rely on it, and it fails the test after
            // 5 seconds.
            go.GetComponent<WebServicesWrapper>().Initialize();
            Assert.True(Host.RunUntil(() => go.GetComponent<WebServicesWrapper>().resourcePayload != null, 5f));
            return go;
        }

        /// <summary>
        /// Wraps a callback-style load as a blocking call. A failed load comes back as null, which
        /// is why callers can assert null for missing keys.
        /// </summary>
        static T Loaded<T>(Action<BundleStorage.GetUnityObjectCallback<T>> load) where T : UnityEngine.Object
        {
            T result = null;
            bool done = false;
            // The object is kept only when ok is true, but done is set either way, so a failure
            // ends the wait at once instead of running out the timeout.
            load((ok, obj, request) => { result = ok ? obj : null; done = true; });
            Assert.True(Host.RunUntil(() => done, 5f));
            return result;
        }

        [Fact]
        public void BundleStorageLoadsByKeyFromResourcesTheCdnAndTheBundleApi()
        {
            Engine.Empty();
            using (Server.Backend server = Backend.Start())
            {
                Services(server);
                GameObject fromResources = null, fromCdn = null;
                // This request uses the default source, while the next one forces the CDN. The
                // positional null, null, false, false fill the optional parameters in between.
                BundleStorage.instance.GetInstantiatedGameObject("ShellUI", (ok, go, r) => fromResources = go);
                BundleStorage.instance.GetInstantiatedGameObject("ShellUI", (ok, go, r) => fromCdn = go, null, null, false, false, AssetSourceType.BUNDLE_FROM_CDN);
                // Both requests are issued before waiting, so the two loads run during the same
                // frames.
                Assert.True(Host.RunUntil(() => fromResources != null && fromCdn != null, 5f));
                // Unity adds "(Clone)" to the names of instantiated copies, so both sources yield
                // the same name.
                Assert.Equal(new[] { "ShellUI(Clone)", "ShellUI(Clone)" }, new[] { fromResources.name, fromCdn.name });
                Assert.NotNull(fromCdn.transform.Find("Title").GetComponent<Text>());

                GameObject fonts = Loaded<GameObject>(cb => BundleStorage.instance.GetUnityObject("EnglishFonts", cb, AssetSourceType.LOAD_FROM_API));
                // The bundle API returns the font container with its fonts in order, Headline then
                // Body.
                Assert.Equal(new[] { "Headline", "Body" }, fonts.GetComponent<FontContainer>().m_fonts.Select(f => f.name));
                // An unknown key makes the storage call back with failure, so Loaded returns null.
                Assert.Null(Loaded<GameObject>(cb => BundleStorage.instance.GetUnityObject("NoSuchBundle", cb, AssetSourceType.LOAD_FROM_API)));
            }
        }

        /// <summary>Runs the coroutine on the asset storage's object, as the start does, to its end.</summary>
        static void Run(System.Collections.IEnumerator routine)
        {
            bool done = false;
            // The coroutine runs on the storage's object, which lives on the persistent object.
            // Then flips done once the wrapped routine has finished.
            BundleStorage.instance.StartCoroutine(Then(routine, () => done = true));
            // The limit is 10 seconds, twice that of a single load, because an updater routine may
            // chain several downloads.
            Assert.True(Host.RunUntil(() => done, 10f));
        }

        static System.Collections.IEnumerator Then(System.Collections.IEnumerator routine, Action next)
        {
            // In a Unity coroutine, yielding a nested IEnumerator waits until that routine
            // completes before going on.
            yield return routine;
            next();
        }

        [Fact]
        public void FontsPreloadedAfterServerInitAreRestoredOnAPrefabFromABundle()
        {
            // The second pass: one font set for all languages, kept under the English key alone.
            foreach (bool sameFontsSet in new[] { false, true })
            {
                // The engine and server are rebuilt for each pass, so the first pass's loaded
                // fonts cannot leak into the second.
                Engine.Empty();
                using (Server.Backend server = Backend.Start())
                {
                    Services(server);
                    // Spanish is set as both the native and the selected language, so the foreign
                    // font set is required.
                    UserDataManager.instance.nativeUserLanguage = UserDataManager.instance.selectedUserLanguage = "es";
                    UserDataManager.instance.isSameFontsSetForAllLanguages = sameFontsSet;
                    if (sameFontsSet)
                    {
                        // A restorer started after the setting takes its font holders from it.
                        new GameObject("Fonts").AddComponent<RuntimeFontRestorer>();
                    }
                    // One frame lets the freshly added restorer run its start-up before any prefab
                    // is shown.
                    Host.Frame();
                    GameObject shell = null;
                    // A prefab shown before the fonts load leaves them to the prefabs shown after.
                    BundleStorage.instance.GetInstantiatedGameObject("ShellUI", (ok, go, r) => shell = go, null, null, false, false, AssetSourceType.BUNDLE_FROM_CDN);
                    Assert.True(Host.RunUntil(() => shell != null, 5f));
                    // Preloads the fonts, so the next instance of the same prefab can have them
                    // restored.
                    Run(ResourcesUpdater.UpdateAfterServerInit());

                    shell = null;
                    BundleStorage.instance.GetInstantiatedGameObject("ShellUI", (ok, go, r) => shell = go, null, null, false, false, AssetSourceType.BUNDLE_FROM_CDN);
                    Assert.True(Host.RunUntil(() => shell != null, 5f));
                    // The expected fonts are read directly from the bundle-prefab folders in
                    // Resources, so the font on each Text can be compared by reference.
                    Font english = Resources.Load<GameObject>(Player.Scenes.BundlePrefabs + "EnglishFonts/EnglishFonts").GetComponent<FontContainer>().m_fonts[0];
                    Font foreign = Resources.Load<GameObject>(Player.Scenes.BundlePrefabs + "Fonts/ForeignFonts").GetComponent<FontContainer>().m_fonts[0];
                    // Title is checked only in the pass with separate font sets. Caption is
                    // expected to carry the foreign font in both passes.
                    if (!sameFontsSet)
                    {
                        Assert.Same(english, shell.transform.Find("Title").GetComponent<Text>().font);
                    }
                    Assert.Same(foreign, shell.transform.Find("Caption").GetComponent<Text>().font);
                }
            }
        }

        [Fact]
        public void TheLoadingScreenBundlesArePreloadedAfterLogin()
        {
            Engine.Empty();
            using (Server.Backend server = Backend.Start())
            {
                // The updater is added to the persistent object before the login routine runs.
                Services(server).AddComponent<BundleStorageUpdater>();
                Run(ResourcesUpdater.UpdateAfterLogin());
                // Success is judged by the absence of exceptions and of any logged line that
                // starts with "Error".
                Assert.Equal(0, Host.ExceptionCount);
                Assert.DoesNotContain(Host.Lines, l => l.StartsWith("Error"));
            }
        }

        /// <summary>
        /// Counts each ReleaseMemorySC command it receives, so the test can see whether the memory
        /// manager asked for a release.
        /// </summary>
        class Releases : MonoBehaviour, ISynapseListener<ReleaseMemorySC>
        {
            public int heard;
            public void HandleSC(ReleaseMemorySC command) { heard++; }
        }

        [Fact]
        public void MemoryManagerAsksForAReleaseOnlyWhenTheHeapInUseNearsTheHeapSize()
        {
            Engine.Empty();
            // The manager, the listener and the Transmitter share one object, and no server is
            // needed here.
            GameObject go = new GameObject("PersistentManager", typeof(Transmitter), typeof(BundleStorage), typeof(MemoryManager), typeof(Releases));
            // Two frames for start-up, then 5.5 seconds of play, give the manager time to run its
            // check while the heap is far from its size.
            Host.RunFrames(2);
            Host.RunSeconds(5.5f);
            Assert.Equal(0, go.GetComponent<Releases>().heard);
            // the heap size as if the heap in use had come within half the device's 16 MB threshold of it
            typeof(MemoryManager).GetField("m_maxHeap", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(go.GetComponent<MemoryManager>(), (uint)GC.GetTotalMemory(false) + 8u * 1024 * 1024);
            // Worked case: m_maxHeap is set to the current in-use bytes plus 8 MB. The gap of 8 MB
            // is below the 16 MB threshold, so at least one release is expected.
            Host.RunSeconds(5.5f);
            Assert.True(go.GetComponent<Releases>().heard > 0);
            // the heap in use grown past the heap size read at the start
            go.GetComponent<Releases>().heard = 0;
            // The counter is reset above. m_maxHeap then becomes half the in-use bytes, so the
            // in-use figure already exceeds the heap size.
            typeof(MemoryManager).GetField("m_maxHeap", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(go.GetComponent<MemoryManager>(), (uint)GC.GetTotalMemory(false) / 2);
            Host.RunSeconds(5.5f);
            Assert.True(go.GetComponent<Releases>().heard > 0);
        }

        [Fact]
        public void DynamicAssetLoaderTakesAssetsFromResourcesTheWebAndBundlesAndAMissingOneIsReported()
        {
            Engine.Empty();
            // A fresh folder per run gives the server its own files, so error_reports.txt starts
            // out absent.
            string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            using (Server.Backend server = Backend.Start(dir))
            {
                DynamicAssetLoader loader = Services(server).AddComponent<DynamicAssetLoader>();
                // Without a bundle key the helper loads a Texture2D from a path; with one it loads
                // a GameObject from that bundle. The key fills both bundle fields.
                Func<AssetSource, string, string, UnityEngine.Object> load = (source, path, bundle) =>
                {
                    UnityEngine.Object result = null;
                    bool done = false;
                    var request = new AssetLoadRequest { m_source = source, m_partialAssetPath = path, m_bundleKey = bundle, m_assetBundleKey = bundle, m_variant = "THIS_VERSIONS_VARIANT" };
                    if (bundle == null) loader.GetAsset<Texture2D>(request, (ok, asset, sender, r) => { result = asset; done = true; });
                    else loader.GetAsset<GameObject>(request, (ok, asset, sender, r) => { result = asset; done = true; });
                    Assert.True(Host.RunUntil(() => done, 5f));
                    return result;
                };
                Assert.NotNull(load(AssetSource.LOAD_FROM_WEB, "icons/zoo.png", null));
                Assert.Equal("EnglishFonts", load(AssetSource.BUNDLE_FROM_CDN, null, "EnglishFonts").name);
                // A missing Resources path yields a null asset.
                Assert.Null(load(AssetSource.RESOURCES_ALWAYS_IN_BUILD, "NoSuchTexture", null));
                var devices = new AssetLoadRequest { m_source = AssetSource.RESOURCES_ALWAYS_IN_BUILD, m_partialAssetPath = "MemoryManager/MemoryManagerDevices" };
                int found = 0;
                // Two loads share one request object in the same frame. Both must succeed, and the
                // path on the shared request must be left as it was.
                for (int i = 0; i < 2; i++) loader.GetAsset<TextAsset>(devices, (ok, asset, sender, r) => { if (ok) found++; });
                Host.RunFrames(2);
                Assert.Equal((2, "MemoryManager/MemoryManagerDevices"), (found, devices.m_partialAssetPath));

                // A web path the server lacks fails, and the failure also produces an error
                // report.
                Assert.Null(load(AssetSource.LOAD_FROM_WEB, "icons/missing.png", null));
                string reports = Path.Combine(dir, "error_reports.txt");
                Assert.True(Host.RunUntil(() => File.Exists(reports), 5f));
                // Single requires exactly one report line, so the earlier null load from Resources
                // is expected to produce no report.
                var report = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllLines(reports).Single());
                // Fields p3 to p5 carry the error code, its key and the asset path.
                Assert.Equal(("CAN_NOT_LOAD_RES", "dynamic_asset_loader_can_not_load_res", "icons/missing.png"), ((string)report["p3"], (string)report["p4"], (string)report["p5"]));
                // p8 holds the failure text, which includes the HTTP 404 status.
                Assert.Contains("404", (string)report["p8"]);
            }
        }

        /// <summary>
        /// Gives the test access to the Log method it inherits from CYDAVIKBehaviour.
        /// </summary>
        class Chatty : CYDAVIKBehaviour
        {
            public void Say() { Log("{0} sang {1} songs", "Ava", 3); }
        }

        [Fact]
        public void LoggerAppendsEachMessageWithItsDataToItsFile()
        {
            Engine.Empty();
            new GameObject("chatty").AddComponent<Chatty>().Say();
            // The logger's private static file stream is read through reflection to learn where
            // the log file is.
            var stream = (FileStream)typeof(CYDAVIK.Core.Frameworks.V1.Logger).GetField("m_fileStream", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            // Mono keeps others from opening the file while the logger appends to it, so another process reads it.
            var cat = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("cat", "\"" + stream.Name + "\"") { RedirectStandardOutput = true, UseShellExecute = false });
            string text = cat.StandardOutput.ReadToEnd();
            Assert.EndsWith(Path.Combine("CYDAVIK", "Log.txt"), stream.Name);
            // The template is written unformatted after "[Message]". Its arguments follow after
            // "[Data]", joined by ", ", and each line ends with CRLF.
            Assert.Contains("[Message] {0} sang {1} songs\r\n[Data] Ava, 3\r\n", text);
        }

        [Fact]
        public void TheBundleIndexIsReadAndTheVariantIsTheFirstIndexedMixOfThePerfectAndDefaultFolders()
        {
            Engine.Empty();
            // The index is a JSON array of bundle paths, and only the third entry has a crc.
            var index = new AssetInfoStorage("[{\"pathToBundle\":\"./international/AnyCountry/sdpi/NoEvent/NoRotation/ShellUI.unity3d\"},"
                + "{\"pathToBundle\":\"./international/US/hdpi/NoEvent/NoRotation/ShellUI.unity3d\"},"
                + "{\"pathToBundle\":\"./en/AnyCountry/sdpi/NoEvent/NoRotation/ShellUI.unity3d\",\"crc\":7}]");
            // Lookup keys are the platform prefix "Android/" plus the path without "./" and the
            // extension. For example, "./en/AnyCountry/sdpi/NoEvent/NoRotation/ShellUI.unity3d"
            // becomes "Android/en/AnyCountry/sdpi/NoEvent/NoRotation/ShellUI", with crc 7 and
            // keyTemp "unity3d".
            Assert.Equal((7u, "unity3d"), (index.GetDescritption("Android/en/AnyCountry/sdpi/NoEvent/NoRotation/ShellUI").crc,
                index.GetDescritption("Android/en/AnyCountry/sdpi/NoEvent/NoRotation/ShellUI").keyTemp));
            // Text that is not JSON gives an index with no entries instead of throwing.
            Assert.False(new AssetInfoStorage("not an index").IsFileExist("Android/international/AnyCountry/sdpi/NoEvent/NoRotation/ShellUI"));

            var selector = AssetBundleVariantSelector.instance;
            selector.SetBundleInfoStorage(index, AssetSourceType.BUNDLE_FROM_MY_SANDBOX);
            var perfect = new System.Collections.Generic.List<string> { "Android", "en", "US", "hdpi", "Winter", "A" };
            var defaults = selector.GetDefaultMatchNamesList(AssetSourceType.BUNDLE_FROM_MY_SANDBOX);
            Func<string, string> choose = key =>
            {
                var folders = selector.GetExistedMatchNamesList(perfect, defaults, key, key, AssetSourceType.BUNDLE_FROM_MY_SANDBOX);
                return folders == null ? null : selector.ListToPath(folders);
            };
            // Only "en" comes from the perfect list, and the remaining folders are default names.
            // That is the combination indexed for ShellUI with "en". A key with no entry gives
            // null.
            Assert.Equal("Android/en/AnyCountry/sdpi/NoEvent/NoRotation", choose("ShellUI"));
            Assert.Null(choose("NoSuchUI"));
        }

        [Fact]
        public void OnlyTheShoppingPageHasSeasonsAndTheyFollowTheHemisphere()
        {
            Engine.Empty();
            UserDataManager user = new GameObject("user").AddComponent<UserDataManager>();
            // The first call runs with the default setting, where the user is not in the southern
            // hemisphere.
            string north = AssetEventSelector.instance.DetectEvent("Pages/ShoppingPlazaLandingUI");
            user.isUserCountrySouthernHemisphere = true;
            string south = AssetEventSelector.instance.DetectEvent("Pages/ShoppingPlazaLandingUI");
            // The accepted pairs pair each northern result with its southern one for every season,
            // so the test holds whatever the current date.
            Assert.Contains(north + "/" + south, new[] { "Winter/NoEvent", "Spring/Autumn", "NoEvent/Winter", "Autumn/Spring" });
            // Pages other than the shopping page always get NoEvent.
            Assert.Equal("NoEvent", AssetEventSelector.instance.DetectEvent("Pages/OtherLandingUI"));
        }

        /// <summary>A zip (the stand-in's bundle) with the named text entries, in a fresh temp folder; its file
        /// url. With one argument, a plain text file instead.</summary>
        static string Zip(params string[] nameThenText)
        {
            // A new GUID folder per call keeps bundles from different calls and tests from
            // overwriting each other.
            string path = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"), "bundle.unity3d");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // The single-argument form writes plain text, which tests use as a download that is
            // not a bundle or as a JSON manifest.
            if (nameThenText.Length == 1) File.WriteAllText(path, nameThenText[0]);
            else
                using (var zip = new Ionic.Zip.ZipFile())
                {
                    // Arguments are read in pairs, entry name then text, and each text is stored
                    // as UTF-8.
                    for (int i = 0; i < nameThenText.Length; i += 2) zip.AddEntry(nameThenText[i], Encoding.UTF8.GetBytes(nameThenText[i + 1]));
                    zip.Save(path);
                }
            return "file://" + path;
        }

        [Fact]
        public void V2LoaderKeepsABundleUnderItsManifestKeyAndUsesTheToolInTheScene()
        {
            Engine.Empty();
            // A tool placed in the scene becomes Instance, and no duplicate warning may be logged.
            V2.BundleLoadTool placed = new GameObject("tool").AddComponent<V2.BundleLoadTool>();
            Assert.Same(placed, V2.BundleLoadTool.Instance);
            Assert.Empty(Host.Lines.FindAll(l => l.Contains("more then one")));

            int ok = 0, failed = 0;
            var manifest = new V2.BundleManifest { Key = "songs", Url = Zip("lyrics.json", "{}"), PackageType = PackageType.TEMPORARY };
            placed.LoadAllBundles(manifest, () => ok++, () => failed++);
            // The wait ends on either callback. The next line then checks which one fired.
            Assert.True(Host.RunUntil(() => ok + failed > 0, 2f));
            Assert.Equal((1, 0), (ok, failed));
            // The asset is found under the manifest key and the entry name without its extension.
            Assert.Equal("{}", ((TextAsset)placed.GetAssetFromBundle("songs", "lyrics")).text);

            // A download that is not a bundle fails.
            var notABundle = new V2.BundleManifest { Key = "notes", Url = Zip("not a bundle"), PackageType = PackageType.TEMPORARY };
            // The counts move from (1, 0) to (1, 1), so the failure callback ran and the success
            // callback did not.
            placed.LoadAllBundles(notABundle, () => ok++, () => failed++);
            Assert.True(Host.RunUntil(() => ok + failed > 1, 2f));
            Assert.Equal((1, 1), (ok, failed));
        }

        [Fact]
        public void V1BLoaderExtractsEachPackageOfItsBundledSystem()
        {
            Engine.Empty();
            // Registers a prefab factory that builds, initializes and names the package, so it has
            // the given name when it is extracted.
            void RegisterPackage<T>(string name) where T : V1B.BundlePackage
            {
                Host.RegisterPrefab(name, () =>
                {
                    T package = new GameObject(name).AddComponent<T>();
                    package.Initialize();
                    package.metadata.m_packageName = name;
                    return package.gameObject;
                });
            }
            RegisterPackage<V1B.AudioBundlePackage>("VoicePack");
            var container = Newtonsoft.Json.JsonConvert.DeserializeObject<V1B.BundledSystemContainer>("{\"manifest\":{\"packages\":["
                + "{\"m_packageName\":\"VoicePack\",\"m_bundleType\":\"AUDIO\",\"m_packageType\":\"TEMPORARY\"}],"
                + "\"metadata\":{\"platform\":\"ANDROID\",\"is_required\":true}}}");
            string outcome = null;
            // The archive has one entry per package, named after it. The three callbacks report
            // full success, partial success and failure.
            V1B.BundleLoadTool.instance.LoadBundle(container, Zip("VoicePack.prefab", "VoicePack"), () => outcome = "success", () => outcome = "partial", () => outcome = "fail");
            Assert.True(Host.RunUntil(() => outcome != null, 2f));
            Assert.Equal("success", outcome);
            Assert.NotNull(V1B.BundleLoadTool.instance.GetBundlePackage<V1B.AudioBundlePackage>("VoicePack"));

            // Two packages: success once, when both are there.
            RegisterPackage<V1B.TextureBundlePackage>("ArtPack");
            var both = Newtonsoft.Json.JsonConvert.DeserializeObject<V1B.BundledSystemContainer>("{\"manifest\":{\"packages\":["
                + "{\"m_packageName\":\"VoicePack\",\"m_bundleType\":\"AUDIO\",\"m_packageType\":\"TEMPORARY\"},"
                + "{\"m_packageName\":\"ArtPack\",\"m_bundleType\":\"TEXTURE\",\"m_packageType\":\"TEMPORARY\"}],"
                + "\"metadata\":{\"platform\":\"ANDROID\",\"is_required\":true}}}");
            var seen = new System.Collections.Generic.List<bool>();
            // The success callback records whether ArtPack was already available when it fired.
            V1B.BundleLoadTool.instance.LoadBundle(both, Zip("VoicePack.prefab", "VoicePack", "ArtPack.prefab", "ArtPack"),
                () => seen.Add(V1B.BundleLoadTool.instance.GetBundlePackage<V1B.TextureBundlePackage>("ArtPack") != null), null, null);
            Assert.True(Host.RunUntil(() => seen.Count > 0 && V1B.BundleLoadTool.instance.GetBundlePackage<V1B.TextureBundlePackage>("ArtPack") != null, 2f));
            // One more frame would reveal a second success call. The list must hold a single true.
            Host.Frame();
            Assert.Equal(new[] { true }, seen);

            // A package that is not required and fails to download: partial success.
            var optional = Newtonsoft.Json.JsonConvert.DeserializeObject<V1B.BundledSystemContainer>("{\"manifest\":{\"packages\":["
                + "{\"m_packageName\":\"ArtPack\",\"m_bundleType\":\"TEXTURE\",\"m_packageType\":\"TEMPORARY\",\"m_isRequired\":false}],"
                + "\"metadata\":{\"platform\":\"ANDROID\",\"is_required\":true}}}");
            outcome = null;
            // The URL is pointed at a file name that is never written, so the download fails and
            // the package marked not required yields partial.
            V1B.BundleLoadTool.instance.LoadBundle(optional, Zip("VoicePack.prefab", "VoicePack").Replace("bundle.unity3d", "missing.unity3d"),
                () => outcome = "success", () => outcome = "partial", () => outcome = "fail");
            Assert.True(Host.RunUntil(() => outcome != null, 2f));
            Assert.Equal("partial", outcome);
        }

        [Fact]
        public void BundleUtilityLoadsABundledSystemManifestAndPointsItsPackagesAtTheBundle()
        {
            Engine.Empty();
            // With one argument, Zip writes the JSON as plain text, and its file URL is where the
            // manifest is read from.
            string json = Zip("{\"manifest\":{\"packages\":[{\"m_packageName\":\"songs\",\"m_bundleType\":\"AUDIO\"},{\"m_packageName\":\"art\"}]},"
                + "\"metadata\":{\"platform\":\"ANDROID\",\"site_area\":7,\"is_required\":true}}");
            int done = 0;
            // Success adds 1 and failure adds 10, so a total of 1 proves exactly one success and
            // no failure.
            BundleUtility.instance.BundleLoader(json, "http://127.0.0.1/songs.unity3d", () => done++, null, () => done += 10);
            Assert.True(Host.RunUntil(() => done > 0, 2f));
            Assert.Equal(1, done);
            var system = BundleUtility.instance.bundledSystem;
            // site_area in the metadata lands in m_siteArea as an unsigned number.
            Assert.Equal(7u, system.metadata.m_siteArea);
            // Every package gets the bundle URL passed to the loader, though the JSON gives none.
            Assert.All(system.manifest.m_packages, p => Assert.Equal("http://127.0.0.1/songs.unity3d", p.m_url));
            // The string "AUDIO" is parsed into the BundledContentType value.
            Assert.Equal(BundledContentType.AUDIO, system.manifest.m_packages[0].m_bundleType);
        }
    }
}
