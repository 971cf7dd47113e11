/*
 * Keeps preloaded scene prefabs in memory as inactive objects and shows one at a time by loading
 * an empty holder scene and then activating the requested object. After login,
 * PrepareUpdateAfterLogin collects the IPersistentSceneLoader components on this GameObject. The
 * login flow then uses GetUpdatedElementAfterLoginCount and WaitForResourcesUpdateAfterLogin to
 * start each loader, and pages are handed to RegisterAsPersistentScene. Two lists hold the shared
 * state: live scenes keyed by prefabName, and the names of scenes destroyed to save memory, which
 * LoadUnloadedPersistentScene uses to bring one back. Logout and end of session deactivate and
 * destroy every registered scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CYDAVIK.Assets.V2;
using CYDAVIK.Core.Synapse.V1;
using UnityEngine;
using UnityEngine.SceneManagement;

using CYDAVIK.AppSession.V1;

namespace CYDAVIK.Core.V1.Scenes {

    public class PersistentScenesContainer : MonoBehaviour, IUpdateAfterLogin,
        ISynapseListener<LogoutSC>,
        ISynapseListener<EndSessionSC> {
        private string lastNavigatePersistentSceneSCscene;
        private string lastNavigatePersistentSceneSCparameters;
        public static PersistentScenesContainer instance { get; private set; }

        static Dictionary<string, int> agg;

        /// <summary>
        /// Filled by PrepareUpdateAfterLogin in GetComponents order, so an index passed to
        /// WaitForResourcesUpdateAfterLogin names the same loader until the list is rebuilt.
        /// </summary>
        private List<IPersistentSceneLoader> m_persistentSceneLoader = new List<IPersistentSceneLoader>();
        /// <summary>
        /// Every registered scene root, active or not; the unload methods replace this list with a
        /// filtered copy rather than removing items in place.
        /// </summary>
        List<PersistentScene> m_persistentChildren = new List<PersistentScene>();

        /// <summary>
        /// Names recorded when UnLoadDisabledObjectWithName destroys a scene;
        /// LoadUnloadedPersistentScene removes one name, and UnLoadAllDisabledObjectExceptWithName
        /// clears them all.
        /// </summary>
        List<string> m_persistentUnloadedChildrenName = new List<string>();

        /// <summary>
        /// Replaces the loader list on each call, so repeated logins do not pile up duplicates; the
        /// container's own component is skipped silently and any other non-loader is logged and
        /// left out.
        /// </summary>
        public System.Collections.IEnumerator PrepareUpdateAfterLogin() {
            m_persistentSceneLoader = new List<IPersistentSceneLoader>();

            var componets = this.gameObject.GetComponents<MonoBehaviour>();
            foreach (var component in componets) {
                if (component is IPersistentSceneLoader) {
                    m_persistentSceneLoader.Add(component as IPersistentSceneLoader);
                } else if (component is PersistentScenesContainer) {
                } else {
                    Debug.LogError("You have componet =  " + component.GetType().Name +
                        " in Persistent Container but this componet type do not suppot interface IPersistentSceneLoader" +
                        " so this componet will be ignored as persistent");
                }
            }

            yield break;
        }

        public int GetUpdatedElementAfterLoginCount() {
            return m_persistentSceneLoader.Count;
        }

        /// <summary>
        /// resIndex must run from 0 to GetUpdatedElementAfterLoginCount() minus one, or the list
        /// indexer throws ArgumentOutOfRangeException.
        /// </summary>
        public System.Collections.IEnumerator WaitForResourcesUpdateAfterLogin(int resIndex) {
            yield return m_persistentSceneLoader[resIndex].WaitForStartPersistentScene();
        }

        /// <summary>
        /// The name leaves the unloaded list before the wait, so IsUnloadedPersistentScene already
        /// reports false while the loader starts; every matching loader is waited on in turn, and
        /// the scene load is requested afterwards even when none matched.
        /// </summary>
        public IEnumerator LoadUnloadedPersistentScene(string sceneName, LoadSceneSC parameters) {
            foreach (var ipsl in m_persistentSceneLoader) {
                if (ipsl.GetPersistentSceneName() == sceneName) {
                    m_persistentUnloadedChildrenName.Remove(sceneName);
                    yield return ipsl.WaitForStartPersistentScene();

                }
            }
            SceneLoader.instance.DoLoadScene(parameters);
        }
        /// <summary>
        /// A later instance overwrites the static reference; DontDestroyOnLoad keeps this
        /// GameObject and its loaders alive through the single-mode LoadScene in
        /// ShowPersistentObjectCoroutine.
        /// </summary>
        void Awake() {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// Thresholds are megabytes from SystemInfo.systemMemorySize: under 500 all three landing
        /// scenes go, from 500 to 1999 only farm and zoo, at 2000 or more nothing; a 1536 MB device
        /// loses FarmIntro and ZooIntro. Two components of the same type make Dictionary.Add throw
        /// before anything is unloaded.
        /// </summary>
        public void CleanPersistentContainer() {
            int systemMemorySize = SystemInfo.systemMemorySize;
            if (systemMemorySize < 2000) {
                var allComponents = GetComponents<MonoBehaviour>();
                Dictionary<string, MonoBehaviour> dictionary = new Dictionary<string, MonoBehaviour>();
                foreach (var component in allComponents) {
                    string key = component.GetType().ToString();
                    dictionary.Add(key, component);
                }

                if (systemMemorySize < 500) {
                    // Unload all 3 landing pages
                    DeletePersistentComponents(dictionary, new List<string>() { "FarmLandingPageLoader", "ZooLandingPageLoader", "ClassroomControlLoader" });
                }
                else if (systemMemorySize < 2000) {
                    // Unload farm and zoo landing pages
                    DeletePersistentComponents(dictionary, new List<string>() { "FarmLandingPageLoader", "ZooLandingPageLoader" });
                }
            }
        }

        /// <summary>
        /// Disables the persitant scene.  Then the unloads the scene.  This 2 step process avoids memory issues
        /// </summary>
        /// <param name="sceneName">Name of the scene.</param>
        void DisableAndUnloadPersistendScene(string sceneName){
            // UnLoadDisabledObjectWithName destroys only inactive matches, so the scene is
            // deactivated first.
            DisablePersistentScene(sceneName);
            UnLoadDisabledObjectWithName(sceneName);
        }

        /// <summary>
        /// Unknown names fall to the default case and are ignored; each recognised name unloads its
        /// own scene, so list order does not matter.
        /// </summary>
        public void DeletePersistentComponents(Dictionary<string, MonoBehaviour> monoObjects, List<string> objectsToDelete)
        {
            foreach(var objectToDelete in objectsToDelete){
                switch(objectToDelete){
                    case "FarmLandingPageLoader":
                        DisableAndUnloadPersistendScene("FarmIntro");
                        break;
                    case "ZooLandingPageLoader":
                        DisableAndUnloadPersistendScene("ZooIntro");
                        break;
                    case "ClassroomControlLoader":
                        DisableAndUnloadPersistendScene("ClassroomMain");                        
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// To be persistent the prefabName = IPersistentSceneLoaderByStrID.PersistentSceneName get  this name and value of prefab.name
        /// </summary>
        /// <param name="pageLoader"></param>
        /// <param name="page"></param>
        /// <param name="parent"></param>
        public void RegisterAsPersistentScene(IPersistentSceneLoader pageLoader, GameObject page, Transform parent) {
            page.transform.SetParent(parent);
            PersistentScene pScene = page.AddComponent<PersistentScene>();
            m_persistentChildren.Add(pScene);
            page.gameObject.name = pageLoader.GetPersistentSceneName();
            pScene.prefabName = page.gameObject.name;
            page.SetActive(false);
        }

        /// <summary>
        /// Will try yo Start or Show last NavigatePersistentSceneSC scene
        /// </summary>
        public void StartOnEmptyScene() {
            if (lastNavigatePersistentSceneSCscene == null) {
                Debug.LogWarning(" lastNavigatePersistentSceneSC == null Start From EmptyScene is not allowed");
                return;
            }
            ShowPersistentObject(lastNavigatePersistentSceneSCscene, lastNavigatePersistentSceneSCparameters);

        }

        /// <summary>
        /// Runs as a coroutine on this component; onComplete fires after the switch whether or not
        /// the prefab was found.
        /// </summary>
        public void ShowPersistentObject(string prefabName, string parameters = null, Action onComplete = null) {
            StartCoroutine(ShowPersistentObjectCoroutine(prefabName, parameters, onComplete));
        }

        IEnumerator ShowPersistentObjectCoroutine(string prefabName, string parameters, Action onComplete) {
            // Single-mode LoadScene replaces every scene not kept by DontDestroyOnLoad and
            // completes on the next frame, so the yield waits for the holder scene before
            // activating anything.
            SceneManager.LoadScene("EmptySceneForPersistentScenes");
            yield return null;
            // A scene destroyed for memory is no longer in the list and lands in the error branch.
            if (IsPersistantScene(prefabName, parameters)) {
                EnableExistedObject(prefabName, parameters);
                DisableAllPersistentScenes(prefabName);
            } else {
                Debug.LogError("Can not find or instantiate persistent prefabName = " + prefabName + " parameters = " + parameters);
            }

            if (onComplete != null) {
                onComplete();
            }
        }

        /// <summary>
        /// if exceptObjectWithName!=null then object with prefabName == exceptObjectWithName;  will na destroyed
        /// </summary>
        public void UnLoadAllDisabledObjectExceptWithName(string exceptObjectWithName = null) {
            List<PersistentScene> saved = m_persistentChildren;
            m_persistentChildren = new List<PersistentScene>();
            m_persistentUnloadedChildrenName = new List<string>();
            foreach (var pScene in saved) {
                if (pScene.prefabName != exceptObjectWithName && !pScene.gameObject.activeSelf) {
                    DestroyImmediate(pScene.gameObject);                        
                }else{
                    m_persistentChildren.Add(pScene);                    
                }                
            }
        }

        /// <summary>
        /// Loops over the saved list while building a fresh one, so DestroyImmediate never changes
        /// the collection being iterated; an inactive match is destroyed and its name kept for
        /// LoadUnloadedPersistentScene.
        /// </summary>
        public void UnLoadDisabledObjectWithName(string ObjectWithName) {
            List<PersistentScene> saved = m_persistentChildren;
            m_persistentChildren = new List<PersistentScene>();
            foreach (var pScene in saved) {
                if (pScene.prefabName == ObjectWithName && !pScene.gameObject.activeSelf) {
                    m_persistentUnloadedChildrenName.Add(pScene.gameObject.name);
                    DestroyImmediate(pScene.gameObject);                        
                }else{
                    m_persistentChildren.Add(pScene);                    
                }                
            }
        }

        void DisablePersistentScene(string sceneName){
            foreach(var pScene in m_persistentChildren){
                if(pScene.prefabName == sceneName){
                    pScene.gameObject.SetActive(false);
                    // Stops at the first match; later entries with the same name keep their state.
                    break;
                }
            }
        }

        /// <summary>
        /// if exceptPersistentSceneWithName!=null then object with prefabName == exceptObjectWithName;  will not be Disabled
        /// </summary>
        public void DisableAllPersistentScenes(string exceptPersistentSceneWithName = null) {
            foreach (var pScene in m_persistentChildren) {
                if (pScene.gameObject.activeSelf) {
                    if (exceptPersistentSceneWithName == null) {
                        pScene.gameObject.SetActive(false);
                    } else {
                        if (pScene.prefabName != exceptPersistentSceneWithName) {
                            pScene.gameObject.SetActive(false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True for any registered scene, shown or hidden.
        /// </summary>
        public bool IsPersistantScene(string prefabName, string parameters = null) {
            foreach (var item in m_persistentChildren) {
                if (item.prefabName == prefabName) {
                    return true;
                }
            }
            return false;
        }

        public bool IsUnloadedPersistentScene(string prefabName) {
            foreach (var item in m_persistentUnloadedChildrenName) {
                if (item == prefabName) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// isActiveAndEnabled needs the GameObject active in the hierarchy and the PersistentScene
        /// component enabled; the first such entry wins, and an empty string means nothing is
        /// shown.
        /// </summary>
        public string GetActivePersistantSceneName() {
            foreach (var item in m_persistentChildren) {
                if (item.isActiveAndEnabled)
                    return item.gameObject.name;
            }
            return string.Empty;
        }

        /// <summary>
        /// Entries with the name are turned on and every other active entry off; switching an
        /// already active object off and on reruns OnDisable and OnEnable on its components.
        /// </summary>
        public void EnableExistedObject(string prefabName, string parametrs) {
            foreach (var item in m_persistentChildren) {
                if (item.prefabName == prefabName) {
                    if (!item.gameObject.activeSelf) {
                        item.gameObject.SetActive(true);
                    }else{
                        // force object update
                        item.gameObject.SetActive(false);
                        item.gameObject.SetActive(true);
                    }

                }
                else if (item.gameObject.activeSelf) { item.gameObject.SetActive(false); }
            }
        }
        

        public void HandleSC(LogoutSC command)
        {
            // Deactivating first lets the unload with no exception destroy every named scene and
            // empty both lists.
            DisableAllPersistentScenes();
            UnLoadAllDisabledObjectExceptWithName();

        }
        public void HandleSC(EndSessionSC command)
        {
            DisableAllPersistentScenes();
            UnLoadAllDisabledObjectExceptWithName();
        }
    }
}
