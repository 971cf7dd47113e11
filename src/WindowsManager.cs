/*
 * Singleton that creates popups and tracks which ones are open. A ShowMessageSC is rejected if a
 * window with the same title@message id is open. Otherwise a coroutine waits for scene loading to
 * end, checks the id again, instantiates the prefab for the style, attaches or reuses a Window,
 * initializes it and records it. Windows report their closing through OnWindowsClosed, which sends
 * PopupsDestroyedSC when the list empties. On Android the back key either calls a replaceable
 * delegate or broadcasts NativeBackButtonPressedSC, which closes the most recently opened window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.Core.V1.Scenes;

public class WindowsManager : MonoBehaviour,
	ISynapseListener<LoadSceneSC>,
    ISynapseListener<NativeBackButtonPressedSC>,
	ISynapseListener<ShowMessageSC>,
    ISynapseListener<HideAllMessageWindowsSC>
{
    /// <summary>
    /// For a member named X this returns "WindowStyle_X".
    /// </summary>
    public static string WindowStyleToPrefabName(WindowStyle windowStyle) { return "WindowStyle_" + windowStyle.ToString(); }

    public GameObject m_defaultMessageWindowsInBuild;
    /// <summary>
    /// Feeds the style lookup, keyed by each prefab's GameObject name.
    /// </summary>
    public List<GameObject> m_windowsPrefabInBuild;
    public List<string> m_windowsPrefabNamesForBunldesPreloaded;
    public List<string> m_windowsPrefabNamesForBunldesByRequest;
    public List<GameObject> m_windowsPrefabFromBunldesPreloaded;

    /// <summary>
    /// Parent for new windows; Awake points it at this object when unassigned.
    /// </summary>
    public GameObject m_target;

    /// <summary>
    /// Keyed by prefab name; string.Empty maps to the default prefab.
    /// </summary>
    private Dictionary<string, GameObject> m_windowsPrefabMap = new Dictionary<string, GameObject>();

    /// <summary>
    /// Kept in opening order; the last entry is the one the back key closes.
    /// </summary>
    protected List<Window> m_openedWindows = new List<Window>();

    public delegate void NativeBackDelegate();
    /// <summary>
    /// When set, the back key calls this instead of broadcasting; NativeBackButtonDefault restores
    /// broadcasting.
    /// </summary>
    public NativeBackDelegate m_native_back_delegate;

    public static WindowsManager instance { get; private set; }
    public bool IsThereAnyPopupOpen { get { return m_openedWindows.Count > 0; } }

    /// <summary>
    /// Set when a prefab is instantiated and cleared by a window's finishedLoadingCallback;
    /// overlapping requests share this one flag.
    /// </summary>
    private bool m_popupIsLoading = false;
    public bool popupIsLoading { get { return m_popupIsLoading; } }

    // Use this for initialization
    void Awake()
    {
        // Fullscreen is forced only when no target was assigned.
        if (m_target == null)
        {
            m_target = this.gameObject;
            Screen.fullScreen = true;
        }

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // The latest Awake becomes the instance. The object survives scene loads, and so do
        // windows parented under it.
        instance = this;
        DontDestroyOnLoad(this.gameObject);

        InitDictionary();
    }

    public void RegisterOpenWindow(Window window)
    {
        m_openedWindows.Add(window);
        Transmitter.instance.Send(new PopupInstantiatedSC());
    }

    public void HandleSC(LoadSceneSC command)
    {
        // Every scene load restores the default back-key handler and drops any delegate that was
        // installed.
        NativeBackButtonDefault();
    }

    public void HandleSC(NativeBackButtonPressedSC command)
    {
        // If the top window blocks closing, nothing happens and it stays on top.
        if (m_openedWindows.Count > 0)
            m_openedWindows[m_openedWindows.Count - 1].CloseWindow();
    }

    public void HandleSC(HideAllMessageWindowsSC com)
    {
        Debug.Log("WindowsManager: HandleSC-HideAllMessageWindowsSC.");

        Window exceptedWindow = null;
        // Iterates a copy because CloseWindowImediately calls OnWindowsClosed, which removes
        // entries from m_openedWindows during the loop.
        foreach (Window wnd in new List<Window>(m_openedWindows))
        {
            if (wnd != com.exceptThisWindow) // When often there are more>=3 windows like (tutorial popup, keep_playing popup, game over popup)
                wnd.CloseWindowImediately();
            else // other windows make an attemtp to open on the next time slice and would override the m_openedWindows List before the HandleSC method start iterating => we would still create signal for all windows, although some containting object has already been destroyed by destroyImmediate.
                exceptedWindow = com.exceptThisWindow; // When there is only 1<=2 windows like (tutorial popup, game over popup)
        }

        // Example: A and B are open and B is excepted. Closing A leaves [B], and a count of 1 with
        // an exception fails both tests, so no extra signal is sent. With no exception, the list
        // empties and OnWindowsClosed has already sent the signal.
        if ((m_openedWindows.Count > 0 && exceptedWindow == null) || // was any window close (but some didnt close due to the exception)
            (m_openedWindows.Count > 1 && exceptedWindow != null)) // were all windows close while having exception for the opened window 
        {
            Transmitter.instance.Send(new PopupsDestroyedSC());

            m_openedWindows.Clear();
            if (exceptedWindow != null)
                m_openedWindows.Add(exceptedWindow);
        }

        OnHideAllMessageWindowsReceived(com);
    }

    public void HandleSC(ShowMessageSC com)
    {
        // The id is built the same way as the window's uniqueId, so requests with equal title and
        // message are refused while one is open.
        if (IsUniqueWindowAlreadyOpen(Window.GenerateUniqueId(com.title, com.message)))
        {
            Debug.LogError("You can not show duplicated windows");
            return;
        }

        StartCoroutine(WaitForSceneToFinishLoadingAndShowMessage(com));
    }

    IEnumerator WaitForSceneToFinishLoadingAndShowMessage(ShowMessageSC com)
    {
        Debug.LogWarning("WindowsManager: Pausing ShowMessageSC until SceneLoader.instance.IsLoadingProcessActive has finished.");

        yield return new WaitUntil(() => !SceneLoader.instance.IsLoadingProcessActive);

        // Checked again after the wait, since another request may have opened the same window meanwhile.
        if (IsUniqueWindowAlreadyOpen(Window.GenerateUniqueId(com.title, com.message)))
        {
            Debug.LogError("You can not show duplicated windows");
            yield break;
        }

        m_popupIsLoading = true;

        // The object is created under this manager and then reparented to m_target with
        // worldPositionStays false, so it sits at the target's local origin.
        GameObject wndObj = CreateObjectForMessage(com.windowStyle);
        wndObj.transform.SetParent(m_target.transform, false);
        wndObj.transform.localPosition = Vector3.zero;

        // A Window already on the prefab is reused as it is, and arguments are passed only to a
        // controllerType component added here.
        Window wnd = wndObj.GetComponent<Window>();
        if (wnd == null)
        {
            if (com.controllerType != null)
            {
                wnd = wndObj.AddComponent(com.controllerType) as Window;
                if (com.arguments != null)
                {
                    wnd.HandleArguments(com.arguments);
                }
            }
            else
            {
                wnd = wndObj.AddComponent<Window>();
            }
        }

        // Assigned before InitAndShowWidow because the window may call it during that call.
        wnd.finishedLoadingCallback = OnFinishedLoadingWindow;
        wnd.InitAndShowWidow(com.title, com.message, com.windowStyle, com.callbackAction, OnWindowsClosed, com.lables, com.images, com.blockClose);
        wnd.uniqueId = Window.GenerateUniqueId(com.title, com.message);

        // Recorded only after initialization, and RegisterOpenWindow sends PopupInstantiatedSC.
        RegisterOpenWindow(wnd);

        OnShowMessageReceived(com, wndObj);
    }

    private void OnFinishedLoadingWindow()
    {
        m_popupIsLoading = false;
    }

    protected virtual void OnShowMessageReceived(ShowMessageSC command, GameObject wndObj)
    {

    }

    protected virtual void OnHideAllMessageWindowsReceived(HideAllMessageWindowsSC command)
    {

    }

    protected virtual void OnAllWindowsClose()
    {

    }

    /// <summary>
    /// Passed to each window as windowsManagerCallBack. If the list is already empty, the signal
    /// and OnAllWindowsClose still fire again.
    /// </summary>
    public void OnWindowsClosed(Window wnd)
    {
        m_openedWindows.Remove(wnd);
        if (m_openedWindows.Count == 0)
        {
            Transmitter.instance.Send(new PopupsDestroyedSC());
            OnAllWindowsClose();
        }
    }

    /// <summary>
    /// A null id is logged and treated as not open; comparison is exact string equality.
    /// </summary>
    public bool IsUniqueWindowAlreadyOpen(string uid)
    {
        if (uid == null)
        {
            Debug.LogError("wnd uid cannot be null");
            return false;
        }

        foreach (Window window in m_openedWindows)
        {
            if (uid == window.uniqueId)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// A null style uses the default prefab, and an unknown style falls back to it with an error
    /// log.
    /// </summary>
    GameObject CreateObjectForMessage(string windowsStyle = null)
    {
        GameObject go = m_defaultMessageWindowsInBuild;

        if (windowsStyle != null)
        {
            go = GetPrefabForWindowsByStyle(windowsStyle);
        }

        GameObject obj = Instantiate(go);
        if (obj.GetComponent<RectTransform>() != null)
            obj.GetComponent<RectTransform>().SetParent(this.transform, false);
        else
            obj.transform.parent = this.transform;

        return obj;
    }

    GameObject GetPrefabForWindowsByStyle(string windowsStyle)
    {
        if (m_windowsPrefabMap.ContainsKey(windowsStyle))
        {
            return m_windowsPrefabMap[windowsStyle];
        }

        Debug.LogError("No this style for windows = " + windowsStyle + " So return default windows");
        return m_defaultMessageWindowsInBuild;
    }

    /// <summary>
    /// Null entries and repeated names log the same warning and are skipped, and the first prefab
    /// with a name wins; a second call would throw when adding the empty key again.
    /// </summary>
    void InitDictionary()
    {
        m_windowsPrefabMap.Add(string.Empty, m_defaultMessageWindowsInBuild);

        foreach (var go in m_windowsPrefabInBuild)
        {
            if (go != null && !m_windowsPrefabMap.ContainsKey(go.name))
            {
                m_windowsPrefabMap.Add(go.name, go);
            }
            else
            {
                Debug.LogWarning("Null object in windows prefab map in windows manager.");
            }
        }
    }

    protected virtual void Update()
    {
        // Escape reports the hardware back key, and it is acted on only on Android.
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            if (m_native_back_delegate != null)
            {
                m_native_back_delegate();
            }
            else
            {
                NativeBackButtonPressed();
            }
        }
    }

    protected virtual void NativeBackButtonPressed()
    {
        Transmitter.instance.Send(new NativeBackButtonPressedSC());
    }

    public virtual void NativeBackButtonDefault()
    {
        m_native_back_delegate = NativeBackButtonPressed;
    }
}
