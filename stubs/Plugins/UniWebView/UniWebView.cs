// Stand-in for the UniWebView 2 native webview (not its code), with this app's native additions. Nothing is
// drawn. It keeps the url, user agent, history, shown/hidden state and the cookies; Load raises OnLoadBegin on
// the next frame and OnLoadComplete on a later one: about:blank and other local pages succeed, a file:// page
// succeeds when the file exists, an http(s) page is really requested (user agent and cookies sent, cookies it
// sets kept) and fails with the error when the machine can't reach it or answers other than 2xx. The page's
// `uniwebview://...` links are the calls it offers: the Player's `page` line goes to the code (HostPageCall) only
// when the shown page offers that call, a link's empty JSON values being the form's fields the line fills in;
// tests hand any message to the code with HostDeliverMessage. A handler's exception is logged, as Unity does.
// The JavaScript the code evaluates is kept in JavaScript and logged as "JS <code>". Escape pressed while a
// webview is shown is reported as the Android back key (code 4). The screen print names the page a shown
// webview shows and the calls it offers ("webview=URL offers: ...").
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityStandIn;
using UnityStandIn.Plugins;

public enum UniWebViewTransitionEdge { None }

[Serializable]
public class UniWebViewEdgeInsets
{
    public int top, left, bottom, right;
}

public class UniWebView : MonoBehaviour, IHostShown
{
    public delegate void LoadBeginDelegate(UniWebView webView, string loadingUrl);
    public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
    public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);
    public delegate void ReceivedKeyCodeDelegate(UniWebView webView, int keyCode);

    public event LoadBeginDelegate OnLoadBegin;
    public event LoadCompleteDelegate OnLoadComplete;
    public event ReceivedMessageDelegate OnReceivedMessage;
    public event ReceivedKeyCodeDelegate OnReceivedKeyCode;

    /// <summary>Every piece of JavaScript the code evaluated in a page, oldest first.</summary>
    public static readonly List<string> JavaScript = new List<string>();
    internal static readonly List<UniWebView> s_live = new List<UniWebView>();

    public string url { get; set; }
    public string currentUrl { get; private set; } = "";
    public string userAgent { get; private set; } = "Mozilla/5.0 (Linux; Android 9; StandIn) AppleWebKit/537.36 (KHTML, like Gecko) Version/4.0 Chrome/74.0 Mobile Safari/537.36";
    public bool backButtonEnable = true;
    public UniWebViewEdgeInsets insets = new UniWebViewEdgeInsets();

    internal bool m_loading;
    bool m_hidden = true;
    int m_loadId;
    readonly List<string> m_history = new List<string>();
    /// <summary>The calls the shown page offers: its uniwebview:// links.</summary>
    public List<string> offeredCalls { get; private set; } = new List<string>();

    static UniWebView() { Host.OnReset(() => { s_live.Clear(); JavaScript.Clear(); }); }

    void Awake() { s_live.Add(this); }
    void OnDestroy() { s_live.Remove(this); m_loadId++; }

    void Update()
    {
        if (!m_hidden && Input.GetKeyDown(KeyCode.Escape) && OnReceivedKeyCode != null) OnReceivedKeyCode(this, 4);
    }

    /// <summary>Host side: a message from the web page ("scheme://path?key=value&...") to every live webview.</summary>
    public static void HostDeliverMessage(string raw)
    {
        foreach (UniWebView w in s_live.ToArray())
        {
            try { if (w != null && w.OnReceivedMessage != null) w.OnReceivedMessage(w, new UniWebViewMessage(raw)); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    /// <summary>Host side: the message goes to the code only when the shown page offers that call; false otherwise.</summary>
    public static bool HostPageCall(string raw)
    {
        UniWebView shown = s_live.LastOrDefault(w => w != null && !w.m_hidden);
        if (shown == null || !shown.offeredCalls.Exists(link => Offers(link, raw))) return false;
        HostDeliverMessage(raw);
        return true;
    }

    /// <summary>The same call: the same text, or the same JSON where the link's empty values are filled in.</summary>
    static bool Offers(string link, string raw)
    {
        if (link == raw) return true;
        JObject offered = Call(link), call = Call(raw);
        if (offered == null || call == null) return false;
        foreach (JProperty p in call.Properties())
            if (offered[p.Name] == null) return false;
        foreach (JProperty p in offered.Properties())
            if (!(p.Value.Type == JTokenType.String && (string)p.Value == "") && !JToken.DeepEquals(p.Value, call[p.Name])) return false;
        return true;
    }

    static JObject Call(string message)
    {
        int s = message.IndexOf("://{", StringComparison.Ordinal);
        try { return s < 0 ? null : JObject.Parse(message.Substring(s + 3)); }
        catch (Newtonsoft.Json.JsonException) { return null; }
    }

    public void Load(string aUrl) { url = aUrl; Load(); }
    public void Load() { StartLoad(string.IsNullOrEmpty(url) ? "about:blank" : url.Trim(), true); }
    public void Reload() { StartLoad(!string.IsNullOrEmpty(currentUrl) ? currentUrl : string.IsNullOrEmpty(url) ? "about:blank" : url, false); }
    public bool CanGoBack() { return m_history.Count > 1; }
    /// <summary>Empties the back list: the pages loaded after it are the first it can go back through.</summary>
    public void CleanHistory() { m_history.Clear(); }
    public void CleanCache() { }

    public void GoBack()
    {
        if (!CanGoBack()) return;
        m_history.RemoveAt(m_history.Count - 1);
        StartLoad(m_history[m_history.Count - 1], false);
    }

    public void Show(bool fade = false, UniWebViewTransitionEdge direction = UniWebViewTransitionEdge.None, float duration = 0.4f, Action finishAction = null)
    {
        m_hidden = false;
        if (finishAction != null) finishAction();
    }

    public void Hide(bool fade = false, UniWebViewTransitionEdge direction = UniWebViewTransitionEdge.None, float duration = 0.4f, Action finishAction = null)
    {
        m_hidden = true;
        if (finishAction != null) finishAction();
    }

    public bool IsHidden() { return m_hidden; }
    string IHostShown.Shown
    {
        get { return m_hidden ? "webview hidden" : "webview=" + currentUrl + (offeredCalls.Count == 0 ? "" : " offers:\n      " + string.Join("\n      ", offeredCalls)); }
    }

    public virtual void SetUserAgent(string value) { userAgent = value; }
    public virtual void CleanCookie(string key = null) { UniWebViewPlugin.CleanCookie(key); }

    public void EvaluatingJavaScript(string javaScript)
    {
        JavaScript.Add(javaScript);
        Debug.Log("JS " + javaScript);
    }

    void StartLoad(string target, bool push)
    {
        int id = ++m_loadId;
        m_loading = true;
        PluginHost.NextFrame(() => Begin(id, target, push));
    }

    void Begin(int id, string target, bool push)
    {
        if (id != m_loadId || this == null) return;
        currentUrl = target;
        offeredCalls = new List<string>();
        Debug.Log("UniWebView Load " + target);
        if (OnLoadBegin != null) OnLoadBegin(this, target);
        if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || target.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
        {
            Fetch(id, target, push);
            return;
        }
        string error = null, page = "";
        if (target.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
        {
            try
            {
                if (!File.Exists(new Uri(target).LocalPath)) error = "File not found: " + target;
                else page = File.ReadAllText(new Uri(target).LocalPath);
            }
            catch (UriFormatException e) { error = e.Message; }
        }
        PluginHost.NextFrame(() => Complete(id, target, push, error, page));
    }

    void Fetch(int id, string target, bool push)
    {
        Uri uri;
        if (!Uri.TryCreate(target, UriKind.Absolute, out uri))
        {
            PluginHost.NextFrame(() => Complete(id, target, push, "Invalid URL: " + target, ""));
            return;
        }
        var jar = new CookieContainer();
        foreach (KeyValuePair<string, string> c in UniWebViewPlugin.CookiesFor(uri.Host))
        {
            try { jar.Add(new Cookie(c.Key, c.Value, "/", uri.Host)); } catch (CookieException) { }
        }
        string agent = userAgent;
        Host.IoStarted();
        new Thread(() =>
        {
            string final = target, error = null, page = "";
            try
            {
                var req = (HttpWebRequest)WebRequest.Create(uri);
                req.UserAgent = agent;
                req.CookieContainer = jar;
                req.Timeout = 30000;
                try
                {
                    using (WebResponse resp = req.GetResponse())
                    using (var reader = new StreamReader(resp.GetResponseStream()))
                    {
                        final = resp.ResponseUri.ToString();
                        page = reader.ReadToEnd();
                    }
                }
                catch (WebException e) when (e.Response != null)
                {
                    final = e.Response.ResponseUri.ToString();
                    error = e.Message;
                    e.Response.Close();
                }
            }
            catch (Exception e) { error = e.Message; }
            Host.RunOnMainThread(() =>
            {
                UniWebViewPlugin.Keep(jar.GetCookies(new Uri(final)));
                Complete(id, final, push, error, page);
            });
            Host.IoEnded();
        }) { IsBackground = true }.Start();
    }

    void Complete(int id, string final, bool push, string error, string page)
    {
        if (id != m_loadId || this == null) return;
        m_loading = false;
        currentUrl = final;
        offeredCalls = Regex.Matches(page, @"href=(['""])(uniwebview://.*?)\1").Cast<Match>().Select(m => WebUtility.HtmlDecode(m.Groups[2].Value)).ToList();
        if (error == null && push && (m_history.Count == 0 || m_history[m_history.Count - 1] != final)) m_history.Add(final);
        if (OnLoadComplete != null) OnLoadComplete(this, error == null, error);
    }
}

/// <summary>A message from the page: "scheme://path?key=value&..." with URL-decoded path and arguments.</summary>
public class UniWebViewMessage
{
    public string rawMessage { get; private set; }
    public string scheme { get; private set; }
    public string path { get; private set; }
    public Dictionary<string, string> args { get; private set; }

    public UniWebViewMessage(string rawMessage)
    {
        this.rawMessage = rawMessage;
        args = new Dictionary<string, string>();
        int s = rawMessage.IndexOf("://", StringComparison.Ordinal);
        scheme = s < 0 ? "" : rawMessage.Substring(0, s);
        string rest = s < 0 ? rawMessage : rawMessage.Substring(s + 3);
        int q = rest.IndexOf('?');
        path = Uri.UnescapeDataString(q < 0 ? rest : rest.Substring(0, q));
        if (q < 0) return;
        foreach (string pair in rest.Substring(q + 1).Split('&'))
        {
            if (pair.Length == 0) continue;
            int e = pair.IndexOf('=');
            args[Uri.UnescapeDataString(e < 0 ? pair : pair.Substring(0, e))] = e < 0 ? "" : Uri.UnescapeDataString(pair.Substring(e + 1));
        }
    }
}

public static class UniWebViewHelper
{
    public static float screenScale { get { return Screen.dpi > 0f ? Screen.dpi / 160f : 1f; } }
    public static int screenWidth { get { return Mathf.RoundToInt(Screen.width / screenScale); } }
    public static int screenHeight { get { return Mathf.RoundToInt(Screen.height / screenScale); } }
}
