// Stand-in for UniWebView's native bridge (not its code) with this app's native additions: the cookie store
// that every webview shares, the app's list of watched urls (kept, not acted on) and the loading check.
// A cookie's domain is reduced to a host ("http://a.b:80/x" and ".a.b" both become "a.b") and matches a host
// equal to it or ending in "." + it (either way round), so the app's own domain strings find its cookies.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using UnityStandIn;

public static class UniWebViewPlugin
{
    class Entry { public string Name, Value, Domain; }

    static readonly List<Entry> s_cookies = new List<Entry>();
    /// <summary>The urls the app handed to the native side with InitList/AddToList.</summary>
    public static readonly List<string> WatchedUrls = new List<string>();

    static UniWebViewPlugin() { Host.OnReset(() => { s_cookies.Clear(); WatchedUrls.Clear(); }); }

    /// <summary>Sets a cookie given as "name=value; domain=D; path=/; ..." (no domain: the url's host).</summary>
    public static void SetCookie(string url, string cookie)
    {
        string[] parts = cookie.Split(';');
        int eq = parts[0].IndexOf('=');
        if (eq <= 0) return;
        string domain = url;
        foreach (string p in parts.Skip(1))
            if (p.Trim().StartsWith("domain=", StringComparison.OrdinalIgnoreCase)) domain = p.Trim().Substring(7);
        Store(parts[0].Substring(0, eq).Trim(), parts[0].Substring(eq + 1).Trim(), HostOf(domain));
    }

    /// <summary>The cookies for the url or domain as "name=value; name2=value2" ("" when none).</summary>
    public static string GetCookie(string url)
    {
        return string.Join("; ", CookiesFor(HostOf(url)).Select(kv => kv.Key + "=" + kv.Value));
    }

    public static void InitList() { WatchedUrls.Clear(); }
    public static void AddToList(string url) { WatchedUrls.Add(url); }

    public static bool IsLoading(string gameObjectName)
    {
        return UniWebView.s_live.Exists(w => w != null && w.name == gameObjectName && w.m_loading);
    }

    internal static void CleanCookie(string key)
    {
        s_cookies.RemoveAll(c => key == null || c.Name == key);
    }

    internal static List<KeyValuePair<string, string>> CookiesFor(string host)
    {
        host = HostOf(host);
        return s_cookies.Where(c => Matches(host, c.Domain)).Select(c => new KeyValuePair<string, string>(c.Name, c.Value)).ToList();
    }

    /// <summary>Keeps the cookies a page response left in its container.</summary>
    internal static void Keep(CookieCollection cookies)
    {
        foreach (Cookie c in cookies) Store(c.Name, c.Value, HostOf(c.Domain));
    }

    static void Store(string name, string value, string domain)
    {
        Entry e = s_cookies.FirstOrDefault(c => c.Name == name && Matches(domain, c.Domain));
        if (e == null) s_cookies.Add(new Entry { Name = name, Value = value, Domain = domain });
        else e.Value = value;
    }

    static string HostOf(string s)
    {
        s = (s ?? "").Trim();
        int i = s.IndexOf("://", StringComparison.Ordinal);
        if (i >= 0) s = s.Substring(i + 3);
        s = s.TrimStart('.');
        int end = s.IndexOfAny(new[] { ':', '/', '?' });
        return (end >= 0 ? s.Substring(0, end) : s).ToLowerInvariant();
    }

    static bool Matches(string a, string b)
    {
        return a == b || a.EndsWith("." + b, StringComparison.Ordinal) || b.EndsWith("." + a, StringComparison.Ordinal);
    }
}
