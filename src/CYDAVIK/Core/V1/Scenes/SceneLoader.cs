/*
 * Routes every navigation request to a destination. A LoadSceneSC arrives through HandleSC and
 * passes guards against overlapping loads and password-protected scenes. Its target is then
 * resolved through the location map, and the previous scene is recorded before the new parameters
 * are swapped in. The target is tried in a fixed order: unloaded kept-alive scene, build or
 * kept-alive scene, scene-mapping entry, web address or html5 path, and finally a popup of the
 * same name. LoadScene does the actual switch and holds a loading flag until the destination
 * reports completion; the mapping JSON is read once in Awake.
 */
using CYDAVIK.DalneTia;
using CYDAVIK.DalneTia.Popups;
using CYDAVIK.DalneTia.UserData;
using CYDAVIK.DalneTia.Webview;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using CYDAVIK.UI.V1;
using CYDAVIK.WebServices.V1;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace CYDAVIK.Core.V1.Scenes
{
    public class SceneLoader : MonoBehaviour, ISynapseListener<LoadSceneSC>
    {
        public static readonly string CONTAINER_NAME = "SceneLoaderContainer",
                                        SCENES_FILENAME = "scenes";
        
        public delegate void OnLoadEventDelegate();

        public static SceneLoader instance { get; private set; }

        /// <summary>
        /// If the scene calls for the load scene input screen to be set, and the user reloads the webview or navigates to another section, the user will not have an option to enter the required value to go back to that scene,
        /// so we do not use the StackScene() method for these scenes
        /// </summary>
        private readonly string[] SCENES_REQUIRES_PASSWORD = { "ParentHomepage" };

        private GameObject m_loadingScreen;
        private List<string> m_unityScenes;

        protected TransitionScreen m_transitionScreen;

        private Dictionary<string, string> m_scenesMap = new Dictionary<string, string>(); 
        private List<string> m_stackResetScenes = new List<string>();
        private Dictionary<string, int> m_sectionedUrls = new Dictionary<string, int>();

        private Coroutine m_loadRoutine;

        /// <summary>
        /// Holds the request's own dictionary object, so URL and mapping parameters written later
        /// also appear in the command's m_parameters.
        /// </summary>
        public Dictionary<string, string> navigateParameters { get; private set; }
        public SerializableObject navigateParametersObject { get; private set; }

        public bool isBackEvent { get; private set; }

        private const string TRANSITION_OVERLAY_PREFAB_NAME = "LoadingScreenOverlayCanvas";
        private const string SCENE_KEY = "scene";
        private const string IS_BACK_EVENT_KEY = "isBackEvent";
        private const string SCENES_MAP_PATH = "Config/SceneMapping";

        /// <summary>
        /// A guarded scene is entered only when its parameters contain this key, and the key is
        /// removed on acceptance, so each validation admits one entry.
        /// </summary>
        public const string PASSWORD_VALIDATED_KEY = "AUTH_PASSWORD_MODAL";

        private string m_lastSceneName;

        /// <summary>
        /// Holds the requested target of the last stacked navigation whose mapped destination is
        /// not a webview path, so it names where the app went, not where it came from.
        /// </summary>
        private string m_lastUnitySceneName;

        public string currentSceneName
        {
            get
            {
                return m_currentSceneName;
            }
        }

        public string LastSceneName
        {
            get
            {
                return m_lastSceneName;
            }
        }

        public string LastUnitySceneName
        {
            get
            {
                return m_lastUnitySceneName;
            }
        }

        /// <summary>
        /// Set only by LoadScene to the resolved destination, so it holds a Unity scene name or a
        /// webview path (possibly with a query) rather than the requested name.
        /// </summary>
        private string m_currentSceneName;

        /// <summary>
        /// True from the start of LoadScene until the completion callback runs; DoLoadScene and
        /// LoadScene both refuse new requests while it is set.
        /// </summary>
        private bool m_isLoadingProcessActive = false;
        public bool IsLoadingProcessActive
        {
            get
            {
                return m_isLoadingProcessActive;
            }
        }

        private ActionStack m_actionStack;
        /// <summary>
        /// Turns true the first time a request arrives while the splash scene is current and is not
        /// cleared here, so afterwards every permitted request shows the progress indicator.
        /// </summary>
        private bool m_AllowIndicator;
        private bool m_canGoBack = false;


        /// <summary>
        /// Empties the ActionStack added in Awake, so it must not be called before Awake has run.
        /// </summary>
        public void ClearActionStack()
        {
            
            m_actionStack.ClearActionStack();
        }


        /// <summary>
        /// Guards run in order: null request, popup loading, a load already active, then the
        /// password check. Any failure drops the request without queueing it.
        /// </summary>
        public void DoLoadScene(LoadSceneSC command)
        {
            if (command == null)
            {
                return;
            }
            
            if (WindowsManager.instance.popupIsLoading)
            {
                Debug.LogWarning("DoLoadScene prevented: WindowsManager.instance.popupIsLoading");
                return;
            }

            if (IsLoadingProcessActive)
            {
                Debug.LogWarning("DoLoadScene Prevented by IsLoadingProcessActive");
                return;
            }

            if (currentSceneName == "InitBeforeLoginSplashPage")
            {
                m_AllowIndicator = true;
            }

            // A refused request has already sent LoadSceneRequiresPasswordSC; the indicator is
            // hidden because no load follows.
            if (!MayEnterScene(command))
            {
                LoadingIndicatorHandler.instance.ShowProgressIndicator(false);
                return;
            }
            else
            {
                if (m_AllowIndicator)
                {
                    LoadingIndicatorHandler.instance.ShowProgressIndicator(true);
                }
            }

            // Compared before FinishChangingScene rewrites m_scene through the location map, so
            // the raw requested name must match.
            if (command.m_scene == UserDataManager.instance.GetUserGoToLocation())
            {
                m_canGoBack = true;
            }

            FinishChangingScene(command);
        }

        public bool isNonMember = false;
        /// <summary>
        /// Resolves the request and starts at most one loader. isNonMember is reset first and set
        /// again only for the two named pages, and only when they reach the mapping stage because
        /// they are not build or kept-alive scenes.
        /// </summary>
        private void FinishChangingScene(LoadSceneSC command)
        {
            isNonMember = false;


            // Aliases are resolved before stacking and every lookup below, while the password
            // check has already seen the raw name.
            if (MWSDataCache.m_locationMap.ContainsKey(command.m_scene))
            {
                command.m_scene = MWSDataCache.m_locationMap[command.m_scene];
            }

            // Must run before navigateParameters is replaced, so it can save the outgoing scene's
            // parameters as m_lastParameters.
            StackScene(command);

            navigateParameters = command.m_parameters;
            navigateParametersObject = command.m_serializableParameters;

            // Close any lingering messages
            Transmitter.instance.Send(new HideAllMessageWindowsSC());

            // Guarantee the parameters exist in out prefix string
            if (navigateParameters == null)
            {
                navigateParameters = new Dictionary<string, string>();
            }

            // The hook sees the request's parameters before query-string or mapping parameters are
            // merged in below.
            HandleNavigateParameters(navigateParameters);

            Debug.LogError("FinishChangingScene " + command.m_scene);
            // Each Try method returns true once it has started or handed off a load. A name found
            // as a kept-alive or build scene therefore never reaches the mapping table or URL
            // parsing.
            if (TryLoadUnloadedPersistentScene(command))
            {
                return;
            }


            if (TryLoadUnityScene(command))
            {
                return;
            }

            if (command.m_scene.Equals("NonMemberHomePage") || command.m_scene.Equals("SubscriptionPage"))
            {
                isNonMember = true;
            }

            if (TryLoadSceneMapping(command))
            {
                return;
            }


            if (TryLoadFromUrl(command))
            {
                return;
            }
            // As a last resort, the unresolved target is opened as a popup name.
            OpenPopup( command.m_scene);
            Debug.LogError("\"" + command.m_scene + "\" could not be found in scene-mappings, and is also not a valid URL.");
        }

        private void StackScene(LoadSceneSC command)
        {
            if (!command.m_doNotStack)
            {
                // A page showing in the webview is recorded by its URL alone; only when the
                // webview is blank are the current scene name and its parameters recorded.
                if (!UnityWebviewController.instance.m_Webview.currentUrl.Trim().Equals("about:blank"))
                {
                    Debug.Log("!!!!! webview url: " + UnityWebviewController.instance.m_Webview.currentUrl);
                    command.m_lastScene = UnityWebviewController.instance.m_Webview.currentUrl;
                }
                else
                {
                    command.m_lastScene = m_currentSceneName;
                    command.m_lastParameters = navigateParameters;
                }

                var temp = command.m_scene;

                // The mapped destination is used only to decide whether the target is a webview
                // path. For example, a target mapped to "/html5/x" leaves m_lastUnitySceneName
                // unchanged.
                if (m_scenesMap.ContainsKey(temp))
                {
                    temp = m_scenesMap[command.m_scene];
                }

                if (!temp.StartsWith("/"))
                {
                    m_lastUnitySceneName = command.m_scene;
                }

                m_lastSceneName = m_currentSceneName;
            }
        }

        /// <summary>
        /// Returns true when the name or its mapped destination is listed. For example, if "Home"
        /// maps to "/home" and only "/home" is listed, "Home" still counts.
        /// </summary>
        public bool IsSceneInResetScenes(string sceneName)
        {
            string sceneMapped;

            return m_stackResetScenes.Contains(sceneName) ||
                   (m_scenesMap.TryGetValue(sceneName, out sceneMapped) && m_stackResetScenes.Contains(sceneMapped));
        }

        /// <summary>
        /// Hands the whole request to the container's coroutine. This path skips LoadScene, so the
        /// loading flag and m_currentSceneName are not touched here.
        /// </summary>
        private bool TryLoadUnloadedPersistentScene(LoadSceneSC command)
        {
            if (PersistentScenesContainer.instance != null && PersistentScenesContainer.instance.IsUnloadedPersistentScene(command.m_scene))
            {
                Debug.Log("SceneLoader: Scene \"" + command.m_scene + "\" found in unloaded scenes. Loading it.");
                StartCoroutine(PersistentScenesContainer.instance.LoadUnloadedPersistentScene(command.m_scene, command));
                return true;
            }

            return false;
        }


        private bool TryLoadUnityScene(LoadSceneSC command)
        {
            // Matches scenes in the build list as well as kept-alive scenes, which LoadScene then
            // shows instead of loading.
            if (Application.CanStreamedLevelBeLoaded(command.m_scene) ||
                (PersistentScenesContainer.instance != null && PersistentScenesContainer.instance.IsPersistantScene(command.m_scene)))
            {
                Debug.Log("SceneLoader: Scene \"" + command.m_scene + "\" found in build list. Loading it.");

                if (command.m_scene == "SubjectPageMain")
                {
                    LoadingIndicatorHandler.instance.ShowProgressIndicator(true);
                }

                ParseAndLoadScene(command.m_scene, command.OnComplete);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Looks up the requested name as it stands; the mapped value may carry %key:value
        /// parameters that ParseAndLoadScene unpacks.
        /// </summary>
        private bool TryLoadSceneMapping(LoadSceneSC command)
        {
            if (m_scenesMap.ContainsKey(command.m_scene))
            {
                Debug.Log("SceneLoader: Scene \"" + command.m_scene + "\" found in scene-mapping list. Loading \"" + m_scenesMap[command.m_scene] + "\"");

                if (command.m_scene == "/html5/color/painter")
                {
                    LoadingIndicatorHandler.instance.ShowProgressIndicator(true);
                }
                ParseAndLoadScene(m_scenesMap[command.m_scene], command.OnComplete);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Handles targets containing "html5" or "http". It copies query parameters, reduces the
        /// address to a path, collapses sectioned paths, then loads either the mapped scene or the
        /// path in the webview. It returns false when the result is unmapped and has no leading
        /// "/".
        /// </summary>
        private bool TryLoadFromUrl(LoadSceneSC command)
        {
            if (command.m_scene.Contains("html5") || command.m_scene.Contains("http"))
            {
                var tempUrlSplit = command.m_scene.Split('?');
                if (tempUrlSplit.Length > 1)
                {
                    var tempParams = tempUrlSplit[1].Split('&');

                    foreach (var parameter in tempParams)
                    {
                        var tempParameterValue = parameter.Split('=');
                        if (tempParameterValue.Length > 1)
                        {
                            // The key match ignores case, but the original key is stored. For
                            // example, "cid=12,34" stores 12; pairs without "=" are skipped, and
                            // "a=b=c" stores b.
                            if (tempParameterValue[0].ToLower().Equals("cid"))
                            {
                                var tempCidSplit = tempParameterValue[1].Split(',');
                                tempParameterValue[1] = tempCidSplit[0];
                            }
                            navigateParameters[tempParameterValue[0]] = tempParameterValue[1];
                        }
                    }
                }

                var tempUrl = tempUrlSplit[0];

                if (command.m_scene.Contains("http"))
                {
                    // Strips the scheme and host: everything from "http" up to the first slash
                    // after the first dot, leaving a path such as "/html5/game".
                    tempUrl = Regex.Replace(tempUrl, @"^http[^\.]*\.[^\/]*", string.Empty, RegexOptions.IgnoreCase);
                }

                else if (command.m_scene.StartsWith("html5"))
                {
                    // Relative html5 paths get a leading slash so they match mapping keys and
                    // count as webview paths.
                    tempUrl = "/" + tempUrl;
                }


                foreach (KeyValuePair<string, int> kvp in m_sectionedUrls)
                {
                    if (m_scenesMap.ContainsKey(kvp.Key + "/*") && tempUrl.StartsWith(kvp.Key))
                    {
                        Debug.Log("SceneLoader: Sectioned URL identified. Standardizing URL.");
                        var tempArray = tempUrl.Split('/');
                        tempUrl = string.Empty;

                        for (int i = 0; i < tempArray.Length - kvp.Value; i++)
                        {
                            tempUrl += tempArray[i];
                            if (i < tempArray.Length - (kvp.Value + 1))
                            {
                                tempUrl += "/";
                            }
                        }

                        tempUrl += "/*";

                        break;
                    }
                }

                if (m_scenesMap.ContainsKey(tempUrl))
                {
                    Debug.Log("SceneLoader: URL \"" + tempUrl + "\" found in scene-mapping list. Loading \"" + m_scenesMap[tempUrl] + "\"");
                    ParseAndLoadScene(m_scenesMap[tempUrl], command.OnComplete);
                    return true;
                }
                else if (tempUrl.StartsWith("/"))
                {
                    // Unmapped paths go to the webview with the original query string, so the cid
                    // value there is not trimmed.
                    if (tempUrlSplit.Length > 1)
                    {
                        Debug.Log("SceneLoader: URL \"" + tempUrl + "\" not found in scene-mapping list. Loading with parameters: \"" + tempUrl + "?" + tempUrlSplit[1] + "\"");
                        LoadScene(tempUrl + "?" + tempUrlSplit[1]);
                    }
                    else
                    {
                        Debug.Log("SceneLoader: URL \"" + tempUrl + "\" not found in scene-mapping list. Loading with no parameters");
                        LoadScene(tempUrl);
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Override point; the base does nothing. It is called once per navigation with a non-null
        /// dictionary.
        /// </summary>
        protected virtual void HandleNavigateParameters(Dictionary<string, string> navigateParameters)
        {

        }

        /// <summary>
        /// Listener callback, so requests from the Transmitter take the same guarded path as direct
        /// DoLoadScene calls.
        /// </summary>
        public void HandleSC(LoadSceneSC parameters)
        {
            DoLoadScene(parameters);
        }

        /// <summary>
        /// Splits mapped values of the form name%key:value%key:value. For example,
        /// "SubjectPageMain%subject:math" loads SubjectPageMain with subject set to math; "a:b:c"
        /// stores b.
        /// </summary>
        private void ParseAndLoadScene(string sceneStr, Action onComplete)
        {
            if (sceneStr.Contains("%"))
            {
                var temp = sceneStr.Split('%');
                var sceneName = temp[0];
                var parameters = temp.ToList();

                parameters.RemoveAt(0);

                foreach (string paramString in parameters)
                {
                    temp = paramString.Split(':');

                    if (temp.Length < 2)
                    {
                        Debug.LogErrorFormat("Improperly formatted parameter {0}\nParameters in scene-mapping must be key value pairs.", paramString);
                        continue;
                    }

                    if (navigateParameters == null)
                    {
                        navigateParameters = new Dictionary<string, string>();
                    }

                    // Written after HandleNavigateParameters has run, overwriting same-named keys
                    // from the request.
                    navigateParameters[temp[0]] = temp[1];
                }

                LoadScene(sceneName, onComplete);
            }
            else
            {
                LoadScene(sceneStr, onComplete);
            }
        }

        /// <summary>
        /// Returns false only when refused by a popup load or an active load. Reloading the current
        /// scene is logged but not prevented.
        /// </summary>
        public bool LoadScene(string sceneName, Action onComplete = null)
        {
            if (sceneName == m_currentSceneName)
            {
                Debug.Log("Current Scene " + m_currentSceneName + " " + Time.time);
            }
            if (WindowsManager.instance.popupIsLoading)
            {
                Debug.LogWarning("LoadScene Prevented: WindowsManager.instance.popupIsLoading");
                return false;
            }

            if (IsLoadingProcessActive)
            {
                Debug.LogWarning("LoadScene Prevented by IsLoadingProcessActive");
                return false;
            }

            m_isLoadingProcessActive = true;

            // TurnOffLoadingFlag is combined after the caller's callback, so it runs last; inside
            // that callback the flag is still set, and a nested LoadScene would be refused.
            if (onComplete != null)
            {
                onComplete += TurnOffLoadingFlag;
            }
            else
            {
                onComplete = TurnOffLoadingFlag;
            }

            Debug.Log("SceneLoader: Calling LoadScene with: " + sceneName);

            // Kept-alive scenes are shown rather than loaded, after the webview is blanked and
            // hidden.
            if (PersistentScenesContainer.instance != null && PersistentScenesContainer.instance.IsPersistantScene(sceneName))
            {

                Transmitter.instance.Send(new LoadBlankAndHideWebviewSC());


                PersistentScenesContainer.instance.ShowPersistentObject(sceneName, null, onComplete);
            }
            else
            {
                // Every other destination first disables all kept-alive scenes so none stays
                // visible.
                if (PersistentScenesContainer.instance != null)
                {
                    PersistentScenesContainer.instance.DisableAllPersistentScenes();
                }

                if (sceneName.StartsWith("/"))
                {
                    Transmitter.instance.Send(new LoadWebviewSceneSC(sceneName) {OnComplete = onComplete});
                }
                else
                {
                    Transmitter.instance.Send(new LoadBlankAndHideWebviewSC());
                    StartCoroutine(SceneManagerLoad(sceneName, onComplete));
                }
            }

            // Set as soon as loading starts, not when it completes.
            m_currentSceneName = sceneName;

            return true;
        }

        void TurnOffLoadingFlag()
        {
            m_isLoadingProcessActive = false;
        }

        /// <summary>
        /// Clearing the flag here keeps later loads from being refused if the loader is disabled
        /// before a pending callback runs.
        /// </summary>
        void OnDisable()
        {
            TurnOffLoadingFlag();
        }

        private IEnumerator SceneManagerLoad(string sceneName, Action onComplete)
        {
            // Single-mode load that replaces the open scenes; the callback runs only after it
            // finishes.
            yield return SceneManager.LoadSceneAsync(sceneName);
            if (onComplete != null)
            {
                onComplete();
            }
        }



        public void SetLoadingScreenOverlay(Texture2D setToTexture)
        {
            m_transitionScreen.SetOverlay(setToTexture);
        }

        public void SetLoadingScreenOverlay(Sprite setToSprite)
        {
            m_transitionScreen.SetOverlay(setToSprite);
        }

        public void AddToSectionedUrls(Dictionary<string, int> inUrls)
        {
            if (inUrls == null)
            {
                Debug.LogError("List of sectioned-urls to be entered cannot be null.");
                return;
            }

            if (m_sectionedUrls == null)
            {
                m_sectionedUrls = new Dictionary<string, int>();
            }

            foreach (var kvp in inUrls)
            {
                if (string.IsNullOrEmpty(kvp.Key))
                {
                    Debug.LogWarning("Invalid url KVP attempted to add to sectioned urls.");
                    continue;
                }
                
                // Dictionary.Add throws on a prefix that is already present, which stops the
                // remaining entries.
                m_sectionedUrls.Add(kvp.Key, kvp.Value);
            }
        }

        public void AddToStackResetScenes(List<string> inScenes)
        {
            if (inScenes == null)
            {
                Debug.LogError("List of stack reset scenes cannot be null.");
                return;
            }

            foreach (var scene in inScenes)
            {
                AddStackResetScene(scene);
            }
        }

        public void AddStackResetScene(string inScene)
        {
            if (string.IsNullOrEmpty(inScene))
            {
                Debug.LogError("Cannot add a scene with an empty name or null to stack reset scenes.");
                return;
            }

            if (m_stackResetScenes == null)
            {
                m_stackResetScenes = new List<string>();
            }

            if (!m_stackResetScenes.Contains(inScene))
            {
                m_stackResetScenes.Add(inScene);
                Debug.Log("SceneLoader: " + inScene + " scene added to stack-reset list.");
            }
        }

        public bool CanGoBack()
        {
            return m_canGoBack;
        }

        /// <summary>
        /// Only names in SCENES_REQUIRES_PASSWORD are checked; every other request, including one
        /// with an empty name, is allowed.
        /// </summary>
        private bool MayEnterScene(LoadSceneSC command)
        {
            if (!string.IsNullOrEmpty(command.m_scene) && SCENES_REQUIRES_PASSWORD.Contains(command.m_scene))
            {
                if (command.m_parameters == null || !command.m_parameters.ContainsKey(PASSWORD_VALIDATED_KEY))
                {
                    Transmitter.instance.Send(new LoadSceneRequiresPasswordSC(command));
                    return false;
                }
                else
                {
                    // Because the key is consumed, a repeated request with the same dictionary
                    // asks for the password again.
                    command.m_parameters.Remove(PASSWORD_VALIDATED_KEY);
                }
            }

            return true;
        }

        /// <summary>
        /// The singleton and the ActionStack are set up before the map is read, so both exist even
        /// when the mapping file is missing.
        /// </summary>
        private void Awake()
        {
            instance = this;
            m_actionStack = gameObject.AddComponent<ActionStack>();

            var scenesFile = Resources.Load(SCENES_MAP_PATH) as TextAsset;

            if (scenesFile == null)
            {
                Debug.LogWarning("No json file for scenes was found.");
                return;
            }

            // Expects a JSON object with a "scenes" dictionary; without the file, the map stays
            // empty and no mapping lookup matches.
            m_scenesMap = JsonConvert.DeserializeObject<ScenesContainer>(scenesFile.text).scenes;
        }


        public static void OpenPopup(string popup)
        {
            Transmitter.instance.Send(new OpenPopupSC(popup));
        }
    }

    public class ScenesContainer
    {
        [JsonProperty("scenes")]
        public Dictionary<string, string> scenes = new Dictionary<string, string>();
    }
}
