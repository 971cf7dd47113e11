/*
 * Drives one popup instance. InitWindow fills named children ('title', 'message', 'label_N',
 * 'image_N') with the given strings and textures. It then wires every Button, Toggle and
 * TMP_InputField found in the hierarchy, so each event first calls the external callback and then
 * a virtual hook that subclasses override. A full-size Blocker button is added under the 'Content'
 * child so taps on it close the window. InitAndShowWidow may then load a JSON asset into
 * m_popUpContent before ShowWindow, and it always ends by invoking finishedLoadingCallback.
 * Closing reports the window back through windowsManagerCallBack before destroying the GameObject,
 * unless closing is blocked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using CYDAVIK.Core.V1.UI;
using CYDAVIK.Assets.V2;
using Newtonsoft.Json;

public class Window : MonoBehaviour
{
    /// <summary>
    /// Compared against GenerateUniqueId(title, message) to reject duplicate windows; it stays
    /// empty until the caller sets it after initialization.
    /// </summary>
    public string uniqueId = string.Empty;

    /// <summary>
    /// Receives the clicked button's name for clicks, but this window's GameObject name for toggle
    /// and input changes; the control's own name goes only to the virtual hooks.
    /// </summary>
    private Action<string> externalCallBack;
    /// <summary>
    /// Invoked once per close so the owner can drop this window from its open list; it always runs
    /// before the GameObject is destroyed.
    /// </summary>
    private Action<Window> windowsManagerCallBack;
    /// <summary>
    /// Invoked when ExtractAdditionalAssets finishes, whether or not any content was loaded.
    /// </summary>
    public System.Action finishedLoadingCallback;

    /// <summary>
    /// Asset name of a TextAsset holding PopUpContent JSON; null or empty skips loading, and
    /// nothing in this class assigns it.
    /// </summary>
    protected string m_additionalContentJson;

    protected PopUpContent m_popUpContent;

    public const string DEFAULT_AREA_OUTSIDE_PAYWALL = "native non-member::native login";

    private UnityEngine.UI.Button m_blocker;

    /// <summary>
    /// When true, CloseWindow returns without notifying or destroying anything;
    /// CloseWindowImediately does not check it.
    /// </summary>
    private bool m_blockClose = false;

    /// <summary>
    /// Example: title "Oops" and message "Retry?" give "Oops@Retry?"; a null part concatenates as
    /// empty, so a null and an empty title give the same id.
    /// </summary>
    public static string GenerateUniqueId(string title, string message)
    {
        return title + "@" + message;
    }

    /// <summary>
    /// Transform.Find with a plain name searches only direct children, unlike ReplaceTextInChild,
    /// which searches the whole hierarchy. The sprite spans the full texture with a centered pivot
    /// and is set as overrideSprite, so the prefab's own sprite stays assigned underneath.
    /// </summary>
    private void ReplaceImageInChild(Texture2D tex, string childName, string windowsStyle)
    {
        if (tex)
        {
            Transform childWithName = this.transform.Find(childName);

            if (childWithName == null)
            {
                Debug.LogError("Child with name " + childName + " not found in style windowsStyle = " + windowsStyle);
                return;
            }

            Image imageCompoent = childWithName.GetComponent<Image>();

            if (imageCompoent == null)
            {
                Debug.LogError("no text component found in child with name" + childName + " not found in style windowsStyle = " + windowsStyle);
                return;
            }

            imageCompoent.overrideSprite = Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
        }
    }

    /// <summary>
    /// Uses the first descendant, active or inactive, whose name matches exactly. A Text component
    /// wins over TextMeshProUGUI. A missing child or component only logs an error, so the prefab's
    /// text stays.
    /// </summary>
    private void ReplaceTextInChild(string title, string childName, string windowsStyle)
    {
        if (title != null)
        {
            Transform childWithName = this.transform.GetComponentsInChildren<Transform>(true).Where(t => t.name == childName).FirstOrDefault();
            if (childWithName == null)
            {
                Debug.LogError("Child with name " + childName + " not found in style windowsStyle = " + windowsStyle);
                return;
            }

            if (title != null)
            {
                Text textCompoent = childWithName.GetComponent<Text>();
                if (textCompoent == null)
                {
                    TMPro.TextMeshProUGUI tmPro = childWithName.GetComponent<TMPro.TextMeshProUGUI>();

                    if (tmPro == null)
                    {
                        Debug.LogError("no Text or TextMeshPro component found in child with name " + childName + " not found in style windowsStyle = " + windowsStyle, this.gameObject);
                        return;
                    }

                    tmPro.text = title;
                }
                else
                {
                    textCompoent.text = title;
                }
            }
        }
    }

    /// <summary>
    /// Null title, message, labels or images leave the prefab's content untouched. Calling this
    /// twice would attach every listener twice.
    /// </summary>
    public void InitWindow(string title, string message, string windowsStyle, Action<string> externalCallBack, Action<Window> windowsManagerCallBack, List<string> lables, List<Texture2D> images, bool blockClose = false)
    {
        this.externalCallBack = externalCallBack;
        this.windowsManagerCallBack = windowsManagerCallBack;
        m_blockClose = blockClose;
        if (title != null)
        {
            ReplaceTextInChild(title, "title", windowsStyle);
        }

        if (message != null)
        {
            ReplaceTextInChild(message, "message", windowsStyle);
        }

        if (lables != null)
        {
            InitLabels(lables, windowsStyle);
        }

        if (images != null)
        {
            InitImages(images, windowsStyle);
        }

        InitButtons();
        InitToggles();
        InitTextFields();
    }

    /// <summary>
    /// Goes through CloseWindow, so blockClose also stops the back button.
    /// </summary>
    void OnBackButton()
    {
        CloseWindow();
    }

    private void InitToggles()
    {
        // Without includeInactive, toggles on inactive objects are skipped, so a toggle activated
        // later gets no listener.
        Toggle[] toggles = GetComponentsInChildren<Toggle>();

        foreach (Toggle toggle in toggles)
        {
            // The name is copied into a local before the lambda, so each listener reports the name
            // its own toggle had at wiring time.
            string name = toggle.gameObject.name;
            toggle.onValueChanged.AddListener(delegate (bool changedValue)
            {
                ToggleChanged(name, changedValue);
            });
        }
    }

    private void InitTextFields()
    {
        TMPro.TMP_InputField[] textFields = GetComponentsInChildren<TMPro.TMP_InputField>();
        foreach (var textField in textFields)
        {
            string name = textField.gameObject.name;
            textField.onValueChanged.AddListener(delegate (string changedValue)
            {
                InputTextChanged(name, changedValue);
            });
        }
    }

    private void InitButtons()
    {
        // The buttons are collected before CreateBlockerForPopUp adds the blocker, so the blocker
        // is wired only to OnBlockerPressed and never to OnClick.
        Button[] buttons = GetComponentsInChildren<Button>();
        foreach (Button button in buttons)
        {
            string name = button.gameObject.name;
            button.onClick.AddListener(delegate () { OnClick(name); });
        }

        // An exception from the blocker setup is caught and only its stack trace logged, so
        // toggles and text fields are still wired.
        try
        {
            CreateBlockerForPopUp();
        }
        catch (Exception ex)
        {
            Debug.Log(ex.StackTrace);
        }
    }

    public virtual void HandleArguments(List<object> arguments)
    {

    }

    /// <summary>
    /// Parents a new 'Blocker' object with Button and Image under the 'Content' child. Taking the
    /// sibling index of 'UIPanel' moves the panel one step later, so the panel draws above the
    /// blocker and only taps outside the panel reach the blocker.
    /// </summary>
    protected virtual void CreateBlockerForPopUp()
    {
        RectTransform rt_wnd = GetComponent<RectTransform>();
        RectTransform rt_wnd_content = GetComponentInChildren<RectTransform>();

        Transform content_window = null;

        if (rt_wnd!=null)
        {
            content_window = rt_wnd.Find("Content");
        }
        else if(rt_wnd_content != null)
        {
            content_window = rt_wnd_content.Find("Content");
        }

        if (content_window == null)
        {

            content_window = rt_wnd.FindChildrenWithName("Content", true).FirstOrDefault();
        }

            GameObject blocker = new GameObject("Blocker");
        blocker.transform.SetParent(content_window);

        RectTransform rt = blocker.AddComponent<RectTransform>();

        m_blocker = blocker.AddComponent<Button>();
        m_blocker.onClick.AddListener(() => OnBlockerPressed());
        m_blocker.transition = Selectable.Transition.None;

        // The Image gives the button a graphic to receive raycasts; Transition.None keeps it from
        // tinting on press.
        m_blocker.targetGraphic = blocker.AddComponent<Image>();

        if (content_window!=null)
        {
            Transform panel_window = content_window.Find("UIPanel");

            if (panel_window)
            {
                var windowConentIndex = panel_window.transform.GetSiblingIndex();
                blocker.transform.SetSiblingIndex(windowConentIndex);
            }
        }


        // Layout values are set after parenting so they are relative to Content; anchors 0..1 with
        // zero sizeDelta stretch the blocker over the whole parent.
        rt.localPosition = Vector2.zero;
        rt.localScale = Vector2.one;

        rt.anchorMin = Vector2.zero;
        rt.anchorMax = Vector2.one;
        rt.pivot = new Vector2(0.5f, 0.5f);

        rt.sizeDelta = Vector2.zero;
    }

    /// <summary>
    /// With no asset name, the callback fires at once and ShowWindow is not called here. Otherwise
    /// loading runs through BundleStorage, and OnAssetsTextLoaded finishes the work.
    /// </summary>
    protected virtual void ExtractAdditionalAssets()
    {
        if (string.IsNullOrEmpty(m_additionalContentJson))
        {
            Debug.Log("Additional content name is empty");
            finishedLoadingCallback?.Invoke();
        }
        else
        {
            BundleStorage.instance.GetUnityObject<TextAsset>(m_additionalContentJson, OnAssetsTextLoaded);
        }
    }

    /// <summary>
    /// ShowWindow runs only when the load succeeded and the text is non-empty. Every other path
    /// just logs, and all paths still invoke finishedLoadingCallback so the manager's loading flag
    /// clears.
    /// </summary>
    protected virtual void OnAssetsTextLoaded(bool isSuccess, TextAsset assetLoaded, CYDAVIK.Assets.V2.AssetBundleRequest request)
    {
        if (isSuccess)
        {
            if (assetLoaded != null && string.IsNullOrEmpty(assetLoaded.text) == false)
            {
                m_popUpContent = JsonConvert.DeserializeObject<PopUpContent>(assetLoaded.text);
                ShowWindow();
            }
            else
            {
                Debug.LogError("No additional content json found!");
            }            
        }
        else
        {
            Debug.LogError("Error to load Additional text asset: " + request.assetName);
        }

        finishedLoadingCallback?.Invoke();
    }

    /// <summary>
    /// The external callback runs before the hook, and the default hook closes the window, so the
    /// handler sees the window still open.
    /// </summary>
    public void OnClick(string name)
    {
        if (externalCallBack != null)
        {
            externalCallBack.Invoke(name);
        }

        OnWindowButtonPressed(name);
    }

    private void ToggleChanged(string toggleName, bool changedValue)
    {
        if (externalCallBack != null)
        {
            externalCallBack.Invoke(this.name);
        }

        OnWindowToggleChanged(toggleName, changedValue);
    }

    private void InputTextChanged(string inputTextname, string changedValue)
    {
        if (externalCallBack != null)
        {
            externalCallBack.Invoke(this.name);
        }
        OnWindowInputTextChanged(inputTextname, changedValue);
    }

    /// <summary>
    /// Index i maps to child "image_i": the third texture goes to "image_2". Null entries are
    /// skipped but still use up their index.
    /// </summary>
    private void InitImages(List<Texture2D> images, string windowsStyle)
    {
        for (int i = 0; i < images.Count; ++i)
        {
            Texture2D tex = images[i];

            if (tex != null)
            {
                ReplaceImageInChild(tex, "image_" + i, windowsStyle);
            }
        }
    }

    /// <summary>
    /// Null or empty labels are skipped and keep the prefab text of "label_i", but later labels
    /// keep their own indices.
    /// </summary>
    private void InitLabels(List<string> lables, string windowsStyle)
    {
        for (int i = 0; i < lables.Count; ++i)
        {
            string label = lables[i];

            if (string.IsNullOrEmpty(label) == false)
            {
                ReplaceTextInChild(label, "label_" + i, windowsStyle);
            }
        }
    }

    /// <summary>
    /// Ignores m_blockClose and destroys the object at once instead of at the end of the frame; the
    /// owner is notified first.
    /// </summary>
    public virtual void CloseWindowImediately()
    {
        if (windowsManagerCallBack != null)
        {
            windowsManagerCallBack.Invoke(this);
        }

        DestroyImmediate(gameObject);
    }

    /// <summary>
    /// When closing is blocked, it returns before notifying the owner, so the window stays in the
    /// manager's open list. Destroy is deferred to the end of the frame, so the object is still
    /// usable by code running after this call.
    /// </summary>
    public virtual void CloseWindow(bool witHideEffect = true)
    {
        if (m_blockClose)
        {
            return;
        }
        
        if (windowsManagerCallBack != null)
        {
            windowsManagerCallBack.Invoke(this);
        }

        if (!witHideEffect)
        {

            Destroy(gameObject);
            return;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Activates the GameObject only if it is inactive.
    /// </summary>
    public virtual void ShowWindow(bool witOpenEffect = true)
    {
        if (!witOpenEffect)
        {
            if (gameObject.activeSelf == false)
            {
                gameObject.SetActive(true);
            }
        }
        else
        {
            if (gameObject.activeSelf == false)
            {
                gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// finishedLoadingCallback must be assigned before this call, because ExtractAdditionalAssets
    /// may invoke it before returning.
    /// </summary>
    public virtual void InitAndShowWidow(string title, string message, string windowsStyle, Action<string> externalCallBack, Action<Window> windowsManagerCallBack, List<string> lables, List<Texture2D> images, bool blockClose = false)
    {
        InitWindow(title, message, windowsStyle, externalCallBack, windowsManagerCallBack, lables, images,blockClose);
        ExtractAdditionalAssets();
    }

    private bool IsButtonOnTopLayer()
    {
        return true;
    }

    public virtual void OnWindowToggleChanged(string toggleName, bool toggleValue)
    {

        Debug.Log("Override this function if you want do derived class from windows or assing external callback");
    }

    public virtual void OnWindowInputTextChanged(string inputTextname, string inputTextChanged)
    {
        Debug.Log("Override this function if you want do derived class from windows or assing external callback");
    }

    /// <summary>
    /// By default any button closes the window unless blockClose is set; override this to keep the
    /// window open.
    /// </summary>
    public virtual void OnWindowButtonPressed(string buttonName)
    {
        CloseWindow();
        Debug.Log("Override this function if you want do derived class from windows or assing external callback");
    }

    /// <summary>
    /// The blocker covers the area outside UIPanel, so a tap outside the panel closes the window
    /// unless blockClose is set.
    /// </summary>
    public virtual void OnBlockerPressed()
    {
        CloseWindow();
        Debug.Log("Override this function if you want do derived class from windows or assing external callback");
    }
}
