// Stand-in for the app's backend web services (not its code): a plain HttpListener on 127.0.0.1. It answers
// the resource enumerate request (the endpoint and domain maps of this server, the action, store and layout
// of resource_enumerate.json), the endpoint calls posted to /api/v{version}/{endpoint} with form fields and the
// purchase page (Purchases.cs), and serves the files under DIR/cdn and the web pages DIR/html5/PATH.html (with
// {site} read as this server's address). Replies are the JSON the app reads: {"success", "payload", ...}.
// Each request is printed as a line: method, path and the endpoint it calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

[assembly: InternalsVisibleTo("Tests")]

namespace Server
{
    public partial class Backend : IDisposable
    {
        public const int DefaultPort = 8765;
        const string SessionCookie = "session";

        static readonly string[] Endpoints =
        {
            "member_login", "member_revalidate", "member_get_valid_login", "member_migrate_login", "user_change",
            "user_reset_account_password", "constellation_app_enumerate_apps", "constellation_app_get_app_info", "unity_get_assets",
            "unity_get_bundles", "animal_enumerate_farm_animals", "animal_enumerate_zoo_animals", "animal_get_info",
            "process_event", "popup_response"
        };

        readonly string m_dir;
        readonly object m_lock = new object();
        HttpListener m_listener;
        public Accounts Accounts { get; private set; }
        public Uri Uri { get; private set; }

        /// <summary>Works on the data files in the folder; missing ones are copied from the program's Data folder.</summary>
        public Backend(string dataDir)
        {
            m_dir = dataDir;
            Seed(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data"), dataDir);
            Accounts = new Accounts(dataDir);
        }

        static void Seed(string from, string to)
        {
            Directory.CreateDirectory(to);
            if (Path.GetFullPath(from).TrimEnd('/') == Path.GetFullPath(to).TrimEnd('/') || !Directory.Exists(from)) return;
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(to, file.Substring(from.Length).TrimStart('/', '\\'));
                if (File.Exists(target)) continue;
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
        }

        /// <summary>Listens on the port (0: a free one) and returns the server's address.</summary>
        public Uri Start(int port = 0)
        {
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Uri = new Uri("http://127.0.0.1:" + port);
            m_listener = new HttpListener();
            m_listener.Prefixes.Add(Uri + "");
            m_listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
            return Uri;
        }

        public void Dispose()
        {
            if (m_listener != null) m_listener.Close();
            m_listener = null;
        }

        void Serve()
        {
            HttpListener listener = m_listener;
            while (listener != null && listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                try { lock (m_lock) Answer(context); }
                catch (ObjectDisposedException) { }
                catch (Exception e)
                {
                    Console.WriteLine("Server: " + e);
                    try { Send(context, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message)); } catch (Exception) { }
                }
            }
        }

        void Answer(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            Dictionary<string, string> fields = Fields(context.Request);
            Match api = Regex.Match(path, @"^/api/v\d+/(\w+)$");
            Console.WriteLine("Server: " + context.Request.HttpMethod + " " + path + (api.Success ? " " + api.Groups[1].Value : ""));
            if (path.EndsWith("/resource_enumerate")) Json(context, ResourceEnumerate());
            else if (path.StartsWith("/html5/") && File.Exists(DataFile(path + ".html")))
                Send(context, 200, "text/html", Encoding.UTF8.GetBytes(File.ReadAllText(DataFile(path + ".html")).Replace("{site}", Uri.ToString().TrimEnd('/'))));
            else if (AnswerContent(context, path, fields)) { }
            else if (path == PurchasePage) Json(context, ProcessPurchase(fields));
            else if (api.Success && Endpoints.Contains(api.Groups[1].Value)) Json(context, Call(api.Groups[1].Value, fields, context));
            else if (path.StartsWith("/cdn/") && File.Exists(CdnFile(path))) Send(context, 200, "application/octet-stream", File.ReadAllBytes(CdnFile(path)));
            else Send(context, 404, "text/plain", Encoding.UTF8.GetBytes("not found: " + path));
        }

        string CdnFile(string path)
        {
            string file = DataFile(path);
            return file.StartsWith(Path.GetFullPath(Path.Combine(m_dir, "cdn"))) ? file : "";
        }

        /// <summary>The file of the data folder at the request's path ("" outside the folder).</summary>
        string DataFile(string path)
        {
            string file = Path.GetFullPath(Path.Combine(m_dir, Uri.UnescapeDataString(path).TrimStart('/')));
            return file.StartsWith(Path.GetFullPath(m_dir)) ? file : "";
        }

        static Dictionary<string, string> Fields(HttpListenerRequest request)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            foreach (string pair in body.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                fields[key] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
            return fields;
        }

        static void Json(HttpListenerContext context, JObject reply)
        {
            Send(context, 200, "application/json", Encoding.UTF8.GetBytes(reply.ToString(Formatting.None)));
        }

        static void Send(HttpListenerContext context, int status, string type, byte[] body)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = type;
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        JObject ResourceEnumerate()
        {
            JObject data = JObject.Parse(File.ReadAllText(Path.Combine(m_dir, "resource_enumerate.json")));
            string root = Uri.ToString().TrimEnd('/');
            JObject payload = new JObject
            {
                ["server_timestamp"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                ["api_endpoints"] = new JObject(Endpoints.Select(e => new JProperty(e, "/" + e))),
                ["api_domains"] = new JObject
                {
                    ["api_root_url"] = root + "/api",
                    ["site_root_url"] = root,
                    ["cdn_content_root_url"] = root + "/cdn",
                    ["real_cdn_root_url"] = root + "/cdn/"
                },
                ["action"] = data["action"],
                ["store"] = data["store"],
                ["tracker_cookie"] = new JObject { ["name"] = "track", ["value"] = Guid.NewGuid().ToString("N"), ["path"] = "/", ["domain"] = Uri.Host }
            };
            return new JObject { ["success"] = true, ["payload"] = payload, ["layout"] = data["layout"] };
        }

        static JObject Fail(int code, string message)
        {
            return new JObject { ["success"] = false, ["payload"] = new JObject { ["error"] = new JObject { ["code"] = code, ["message"] = message } } };
        }

        static JObject Ok(JToken payload) { return new JObject { ["success"] = true, ["payload"] = payload }; }

        static JArray Arguments(Dictionary<string, string> fields)
        {
            string args;
            return fields.TryGetValue("arguments", out args) && args.TrimStart().StartsWith("[") ? JArray.Parse(args) : new JArray();
        }

        /// <summary>The session named by the token field, or else by the session cookie.</summary>
        Session SessionOf(Dictionary<string, string> fields, HttpListenerContext context)
        {
            string token;
            if (!fields.TryGetValue("token", out token) || string.IsNullOrEmpty(token))
            {
                Cookie cookie = context.Request.Cookies[SessionCookie];
                token = cookie != null ? cookie.Value : null;
            }
            return Accounts.SessionFor(token);
        }

        JObject Call(string endpoint, Dictionary<string, string> fields, HttpListenerContext context)
        {
            JArray args = Arguments(fields);
            string field;
            switch (endpoint)
            {
                case "member_login":
                {
                    Account account = Accounts.Find((string)args.ElementAtOrDefault(0));
                    if (account == null || account.Password != (string)args.ElementAtOrDefault(1)) return Fail(1, "The email address or password is incorrect.");
                    if (!fields.TryGetValue("content_token", out field) || Accounts.Hash(field) != fields["content_hash"]) return Fail(2, "This device could not be recognised.");
                    return SignedIn(Accounts.Open(account), context);
                }
                case "member_revalidate":
                {
                    Session session = Accounts.SessionFor(fields.TryGetValue("token", out field) ? field : null);
                    string device, hash;
                    fields.TryGetValue("content_token", out device);
                    if (session == null || !fields.TryGetValue("content_hash", out hash) || Accounts.Hash(session.ContentHash + device) != hash)
                        return new JObject { ["success"] = false };
                    JObject reply = SignedIn(session, context);
                    reply["token"] = session.Token;
                    return reply;
                }
                case "member_get_valid_login":
                {
                    JToken tokens = args.ElementAtOrDefault(0);
                    string valid = (tokens as JArray ?? new JArray()).Select(t => (string)t).FirstOrDefault(t => Accounts.SessionFor(t) != null);
                    return valid == null ? Fail(4, "No valid login.") : Ok(new JObject { ["token"] = valid });
                }
                case "member_migrate_login":
                {
                    Session old = Accounts.SessionFor((string)args.ElementAtOrDefault(0));
                    if (old == null) return Fail(4, "No valid login.");
                    Session session = Accounts.Open(Accounts.ById(old.AccountId));
                    return Ok(new JObject { ["success"] = true, ["login_info"] = new JObject { ["token"] = session.Token, ["content_hash"] = session.ContentHash } });
                }
                case "user_change":
                {
                    Session session = SessionOf(fields, context);
                    string id = (string)args.ElementAtOrDefault(0);
                    if (session == null) return Fail(5, "Not signed in.");
                    Account account = Accounts.ById(session.AccountId);
                    if (id != account.Id && !account.Children.Exists(c => c.Id == id)) return Fail(6, "No such user.");
                    session.UserId = id;
                    Accounts.SaveSessions();
                    return Ok(UserData(session));
                }
                case "user_reset_account_password":
                {
                    Account account = Accounts.Find((string)args.ElementAtOrDefault(0));
                    if (account == null) return Fail(1, "No account has this email address.");
                    File.AppendAllText(Path.Combine(m_dir, "password_resets.txt"), DateTime.UtcNow.ToString("o") + " " + account.Email + "\n");
                    return Ok(new JObject());
                }
                case "process_event":
                    return ProcessEvent(args, SessionOf(fields, context));
                case "popup_response":
                    return PopupResponse(args);
                case "unity_get_assets":
                    return Ok(new JObject { ["asset_info"] = AssetInfo(args) });
                case "animal_enumerate_farm_animals":
                case "animal_enumerate_zoo_animals":
                {
                    string section = endpoint == "animal_enumerate_farm_animals" ? "farm" : "zoo";
                    return Ok(new JObject { ["animal_info"] = new JArray(Animals().Properties().Where(a => (string)a.Value["section"] == section).Select(a => a.Name)) });
                }
                case "animal_get_info":
                {
                    JObject animals = Animals();
                    JArray names = args.ElementAtOrDefault(0) as JArray ?? new JArray();
                    return Ok(new JObject { ["animal_info"] = new JObject(animals.Properties().Where(a => names.Any(n => (string)n == a.Name))) });
                }
                default:
                    return Ok(new JObject { ["apps"] = Apps((string)args.ElementAtOrDefault(0), endpoint == "constellation_app_enumerate_apps") });
            }
        }

        /// <summary>The animals of the farm and zoo pages by name, each with its section and facts (animals.json).</summary>
        JObject Animals()
        {
            return JObject.Parse(File.ReadAllText(Path.Combine(m_dir, "animals.json")));
        }

        /// <summary>The other apps with their store page in the store asked for; all of them, or only those in that store.</summary>
        JArray Apps(string store, bool onlyInStore)
        {
            JArray apps = new JArray();
            foreach (JObject app in JObject.Parse(File.ReadAllText(Path.Combine(m_dir, "apps.json")))["apps"])
            {
                JToken url = app["store_url"][store ?? ""];
                if (url == null && onlyInStore) continue;
                JObject copy = (JObject)app.DeepClone();
                copy["store_url"] = url ?? "";
                apps.Add(copy);
            }
            return apps;
        }

        JObject SignedIn(Session session, HttpListenerContext context)
        {
            context.Response.Cookies.Add(new Cookie(SessionCookie, session.Token, "/"));
            return Ok(UserData(session));
        }

        /// <summary>The signed-in user's data: the account's go_to is the subscription page while it is unpaid.</summary>
        JObject UserData(Session session)
        {
            Account account = Accounts.ById(session.AccountId);
            Child child = account.Children.FirstOrDefault(c => c.Id == session.UserId);
            return new JObject
            {
                ["id"] = session.UserId,
                ["token"] = session.Token,
                ["content_hash"] = session.ContentHash,
                ["go_to"] = account.Paid ? "LOCATION_PARENT_HOME" : "LOCATION_RENEW_SUBSCRIPTION",
                ["master_account_member_id"] = account.Id,
                ["master_account_account_type_group"] = account.Type,
                ["subscription_info"] = new JObject { ["is_subscribed"] = account.Paid },
                ["user_info"] = child != null ? User(child) : new JObject
                {
                    ["id"] = account.Id, ["username"] = account.Email, ["firstname"] = account.FirstName,
                    ["lastname"] = account.LastName, ["type_of_user"] = account.Type
                },
                ["users"] = new JArray(account.Children.Select(User)),
                ["cookies"] = new JArray(new JObject { ["name"] = "plog", ["value"] = session.Token }, new JObject { ["name"] = "ulog", ["value"] = session.UserId })
            };
        }

        static JObject User(Child child)
        {
            return new JObject
            {
                ["id"] = child.Id, ["firstname"] = child.FirstName, ["gender"] = child.Gender,
                ["points"] = child.Tickets, ["type_of_user"] = "child"
            };
        }
    }
}
