// Stand-in for Unity's WWW and WWWForm (not Unity's code): real HTTP (HttpWebRequest) on a pool thread, finished on
// the main thread at the next frame; a file:// url (or an absolute path) is read at once. HTTP statuses of 400 and
// above give the error "404 Not Found" and the like; a failed connection gives Unity's error texts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using UnityStandIn;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly string m_url;
        bool m_done;
        byte[] m_bytes = new byte[0];
        string m_error;
        Dictionary<string, string> m_headers = new Dictionary<string, string>();
        AssetBundle m_bundle;

        public WWW(string url) : this(url, (byte[])null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            m_url = url;
            string path = LocalPath(url);
            if (path != null) ReadFile(path);
            else Send(postData, headers ?? new Dictionary<string, string>());
        }

        /// <summary>No cache here: always downloads.</summary>
        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc = 0) { return new WWW(url); }

        public string url { get { return m_url; } }
        public bool isDone { get { return m_done; } }
        public override bool keepWaiting { get { return !m_done; } }
        /// <summary>
        /// For a network request this stays 0 until the whole response has arrived, because the
        /// worker hands over the body only when it is done; Unity's WWW reports bytes as they come
        /// in.
        /// </summary>
        public int bytesDownloaded { get { return m_bytes.Length; } }
        public string error { get { return m_error; } }
        public byte[] bytes { get { return m_bytes; } }

        public string text
        {
            get
            {
                int skip = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_bytes, skip, m_bytes.Length - skip);
            }
        }

        /// <summary>A new texture from the downloaded image each time, as in Unity.</summary>
        public Texture2D texture
        {
            get
            {
                Texture2D tex = new Texture2D(2, 2);
                LoadImageIntoTexture(tex);
                return tex;
            }
        }

        public void LoadImageIntoTexture(Texture2D texture) { texture.LoadImage(m_bytes); }

        public AudioClip audioClip { get { return GetAudioClip(); } }
        public AudioClip GetAudioClip(bool threeD = false) { return AudioClip.FromBytes(Path.GetFileNameWithoutExtension(m_url.Split('?')[0]), m_bytes); }

        public AssetBundle assetBundle
        {
            get
            {
                if (m_bundle == null && m_done && m_error == null && (m_bundle = AssetBundle.LoadFromMemory(m_bytes)) != null)
                    m_bundle.name = Path.GetFileName(m_url.Split('?')[0]);
                return m_bundle;
            }
        }

        /// <summary>
        /// This does nothing here, whereas in Unity disposing a WWW aborts its request. A pending
        /// request still runs to the end and then fills this object on the main thread.
        /// </summary>
        public void Dispose() { }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }
        public static string UnEscapeURL(string s) { return s == null ? null : Uri.UnescapeDataString(s.Replace('+', ' ')); }

        static string LocalPath(string url)
        {
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) return new Uri(url).LocalPath;
            return url.StartsWith("/") ? url : null;
        }

        void ReadFile(string path)
        {
            if (File.Exists(path)) m_bytes = File.ReadAllBytes(path);
            else m_error = "Cannot connect to destination host";
            m_done = true;
        }

        void Send(byte[] postData, Dictionary<string, string> headers)
        {
            Host.IoStarted();
            ThreadPool.QueueUserWorkItem(_ =>
            {
                byte[] body = new byte[0];
                string error = null;
                var received = new Dictionary<string, string>();
                try
                {
                    HttpWebRequest req = (HttpWebRequest)WebRequest.Create(m_url);
                    req.Method = postData != null ? "POST" : "GET";
                    req.ServicePoint.Expect100Continue = false;
                    if (req.RequestUri.IsLoopback) req.Proxy = null;
                    foreach (var h in headers) Http.SetHeader(req, h.Key, h.Value);
                    if (postData != null)
                    {
                        if (req.ContentType == null) req.ContentType = "application/x-www-form-urlencoded";
                        using (Stream s = req.GetRequestStream()) s.Write(postData, 0, postData.Length);
                    }
                    HttpWebResponse resp;
                    try { resp = (HttpWebResponse)req.GetResponse(); }
                    catch (WebException e) when (e.Response is HttpWebResponse) { resp = (HttpWebResponse)e.Response; }
                    using (resp)
                    {
                        using (var ms = new MemoryStream()) { resp.GetResponseStream().CopyTo(ms); body = ms.ToArray(); }
                        received["STATUS"] = "HTTP/" + resp.ProtocolVersion + " " + (int)resp.StatusCode + " " + resp.StatusDescription;
                        foreach (string k in resp.Headers.AllKeys) received[k.ToUpperInvariant()] = resp.Headers[k];
                        if ((int)resp.StatusCode >= 400) error = (int)resp.StatusCode + " " + resp.StatusDescription;
                    }
                }
                catch (WebException e)
                {
                    error = e.Status == WebExceptionStatus.NameResolutionFailure ? "Cannot resolve destination host"
                        : e.Status == WebExceptionStatus.Timeout ? "Request timeout" : "Cannot connect to destination host";
                }
                catch (Exception) { error = "Cannot connect to destination host"; }
                finally
                {
                    Host.RunOnMainThread(() => { m_bytes = body; m_error = error; m_headers = received; m_done = true; });
                    Host.IoEnded();
                }
            });
        }
    }

    public class WWWForm
    {
        readonly List<KeyValuePair<string, byte[]>> m_fields = new List<KeyValuePair<string, byte[]>>();

        public void AddField(string fieldName, string value) { m_fields.Add(new KeyValuePair<string, byte[]>(fieldName, Encoding.UTF8.GetBytes(value ?? ""))); }

        /// <summary>A new dictionary each time, holding the Content-Type of the data.</summary>
        public Dictionary<string, string> headers
        {
            get
            {
                return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };
            }
        }

        /// <summary>The url-encoded fields.</summary>
        public byte[] data
        {
            get
            {
                return Encoding.UTF8.GetBytes(string.Join("&", m_fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(Encoding.UTF8.GetString(f.Value)))));
            }
        }
    }
}

namespace UnityStandIn
{
    /// <summary>Stand-in side, shared by the stand-ins that do real HTTP (WWW, the plug-ins).</summary>
    public static class Http
    {
        /// <summary>Sets a request header; the ones .NET keeps as properties go there, and those it sets
        /// itself (length, host, connection) are left to it.</summary>
        public static void SetHeader(HttpWebRequest req, string name, string value)
        {
            switch (name.ToLowerInvariant())
            {
                case "content-type": req.ContentType = value; break;
                case "user-agent": req.UserAgent = value; break;
                case "accept": req.Accept = value; break;
                case "referer": req.Referer = value; break;
                case "content-length": case "host": case "connection": break;
                default: req.Headers[name] = value; break;
            }
        }
    }
}
