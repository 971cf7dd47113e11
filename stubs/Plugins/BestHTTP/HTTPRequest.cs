// Stand-in for the BestHTTP plug-in (not its code): real HTTP through System.Net on a background thread.
// Fields go as application/x-www-form-urlencoded, or multipart/form-data once binary data is added. The
// response and State are set on the background thread (so code that waits on them works); the callback
// follows on the main thread at the next frame. Any HTTP answer, 4xx/5xx included, finishes as Finished.
// Cookies the server sets are kept and sent back, as the plug-in's cookie jar does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using UnityStandIn;

namespace BestHTTP
{
    /// <summary>
    /// This stub offers only Get, Post, Put and Patch; BestHTTP's HTTPMethods also has Head, Delete
    /// and others.
    /// </summary>
    public enum HTTPMethods { Get, Post, Put, Patch }
    /// <summary>
    /// Unlike BestHTTP, there is no Queued state here; a request goes from Initial straight to
    /// Processing when Send is called.
    /// </summary>
    public enum HTTPRequestStates { Initial, Processing, Finished, Error, Aborted, ConnectionTimedOut, TimedOut }
    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public class HTTPRequest : IDisposable
    {
        class Binary { public string Field, FileName; public byte[] Data; }

        readonly HTTPMethods m_method;
        readonly OnRequestFinishedDelegate m_callback;
        readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
        readonly List<KeyValuePair<string, string>> m_headers = new List<KeyValuePair<string, string>>();
        readonly List<Binary> m_binaries = new List<Binary>();

        public Uri Uri { get; private set; }
        public HTTPRequestStates State { get; private set; }
        public HTTPResponse Response { get; private set; }

        public HTTPRequest(Uri uri) : this(uri, HTTPMethods.Get, null) { }
        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
        {
            Uri = uri;
            m_method = methodType;
            m_callback = callback;
        }

        public void AddField(string fieldName, string value) { m_fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddHeader(string name, string value) { m_headers.Add(new KeyValuePair<string, string>(name, value)); }
        public void AddBinaryData(string fieldName, byte[] content, string fileName)
        {
            m_binaries.Add(new Binary { Field = fieldName, FileName = fileName ?? fieldName, Data = content });
        }

        public HTTPRequest Send()
        {
            State = HTTPRequestStates.Processing;
            Host.IoStarted();
            new Thread(Run) { IsBackground = true }.Start();
            return this;
        }

        public void Dispose() { }

        void Run()
        {
            HTTPRequestStates state = HTTPRequestStates.Finished;
            try
            {
                var req = (HttpWebRequest)WebRequest.Create(Uri);
                req.Method = m_method.ToString().ToUpperInvariant();
                req.Timeout = req.ReadWriteTimeout = 60000;
                req.CookieContainer = Cookies.CookieJar.s_container;
                foreach (KeyValuePair<string, string> h in m_headers) Http.SetHeader(req, h.Key, h.Value);
                byte[] body = Body(req);
                if (body != null)
                {
                    req.ContentLength = body.Length;
                    using (Stream s = req.GetRequestStream()) s.Write(body, 0, body.Length);
                }
                HttpWebResponse resp;
                try { resp = (HttpWebResponse)req.GetResponse(); }
                catch (WebException e) when (e.Response != null) { resp = (HttpWebResponse)e.Response; }
                using (resp) Response = new HTTPResponse(this, resp);
            }
            catch (WebException e) { state = e.Status == WebExceptionStatus.Timeout ? HTTPRequestStates.TimedOut : HTTPRequestStates.Error; }
            catch (Exception) { state = HTTPRequestStates.Error; }
            State = state;
            Host.RunOnMainThread(() => { if (m_callback != null) m_callback(this, Response); });
            Host.IoEnded();
        }

        byte[] Body(HttpWebRequest req)
        {
            if (m_binaries.Count > 0)
            {
                string boundary = "BestHTTPStandIn" + Guid.NewGuid().ToString("N");
                req.ContentType = "multipart/form-data; boundary=" + boundary;
                var ms = new MemoryStream();
                Action<string> write = t => { byte[] b = Encoding.UTF8.GetBytes(t); ms.Write(b, 0, b.Length); };
                foreach (KeyValuePair<string, string> f in m_fields)
                    write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\n\r\n" + f.Value + "\r\n");
                foreach (Binary b in m_binaries)
                {
                    write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + b.Field + "\"; filename=\"" + b.FileName + "\"\r\nContent-Type: application/octet-stream\r\n\r\n");
                    ms.Write(b.Data, 0, b.Data.Length);
                    write("\r\n");
                }
                write("--" + boundary + "--\r\n");
                return ms.ToArray();
            }
            if (m_fields.Count > 0)
            {
                req.ContentType = "application/x-www-form-urlencoded";
                return Encoding.UTF8.GetBytes(string.Join("&", m_fields.Select(f => WebUtility.UrlEncode(f.Key) + "=" + WebUtility.UrlEncode(f.Value))));
            }
            return m_method == HTTPMethods.Post || m_method == HTTPMethods.Put || m_method == HTTPMethods.Patch ? new byte[0] : null;
        }
    }

    public class HTTPResponse
    {
        string m_text;

        public HTTPRequest baseRequest { get; private set; }
        public int StatusCode { get; private set; }
        public string Message { get; private set; }
        public byte[] Data { get; private set; }
        /// <summary>Header names in lower case, as the plug-in keeps them.</summary>
        public Dictionary<string, List<string>> Headers { get; private set; }
        public bool IsSuccess { get { return (StatusCode >= 200 && StatusCode < 300) || StatusCode == 304; } }
        public string DataAsText { get { return m_text ?? (m_text = Data == null ? null : Encoding.UTF8.GetString(Data)); } }

        internal HTTPResponse(HTTPRequest request, HttpWebResponse resp)
        {
            baseRequest = request;
            StatusCode = (int)resp.StatusCode;
            Message = resp.StatusDescription;
            Headers = new Dictionary<string, List<string>>();
            // WebHeaderCollection joins repeated headers with commas, so each list holds a single
            // string, whereas BestHTTP keeps one entry per received header line.
            foreach (string key in resp.Headers.AllKeys) Headers[key.ToLowerInvariant()] = new List<string> { resp.Headers[key] };
            var ms = new MemoryStream();
            using (Stream s = resp.GetResponseStream()) s.CopyTo(ms);
            Data = ms.ToArray();
        }
    }
}

namespace BestHTTP.Cookies
{
    /// <summary>The cookies every request sends and keeps, as the plug-in's cookie jar does.</summary>
    public static class CookieJar
    {
        internal static CookieContainer s_container = new CookieContainer();
        static CookieJar() { Host.OnReset(Clear); }
        public static void Clear() { s_container = new CookieContainer(); }
    }
}
