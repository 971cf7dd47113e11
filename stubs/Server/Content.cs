// Stand-in for the app's backend (not its code), its asset side: unity_get_bundles (the manifest and CDN path
// of each bundle asked for, from the bundle folders under DIR/cdn/bundles/PLATFORM), the error reports the app
// sends to /error_report (kept one a line in DIR/error_reports.txt), the site's /streamingassets/ files (under
// DIR/streamingassets) and the CDN files under DIR/cdn. A folder named like a file (Fonts.unity3d, configs.zip)
// goes out as a zip of its contents, as a built bundle or package would; an AssetBundles.json that is not
// there is the index of the bundle folders below its own folder; every file names itself in a
// Content-Disposition header, and only GET fetches them.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Ionic.Zip;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    public partial class Backend
    {
        bool AnswerContent(HttpListenerContext context, string path, Dictionary<string, string> fields)
        {
            if (path == "/error_report") ErrorReport(context);
            else if (Regex.IsMatch(path, @"^/api/v\d+/unity_get_bundles$")) Json(context, Ok(BundlePaths(Arguments(fields))));
            else if (path.StartsWith("/cdn/")) return SendFile(context, CdnFile(path));
            else if (path.StartsWith("/streamingassets/")) return SendFile(context, Under("streamingassets", path.Substring(17)));
            else return false;
            return true;
        }

        string Under(string folder, string relative)
        {
            string root = Path.GetFullPath(Path.Combine(m_dir, folder));
            string file = Path.GetFullPath(Path.Combine(root, System.Uri.UnescapeDataString(relative)));
            return file.StartsWith(root) ? file : "";
        }

        bool SendFile(HttpListenerContext context, string file)
        {
            if (context.Request.HttpMethod != "GET")
            {
                Send(context, 405, "text/plain", Encoding.UTF8.GetBytes("files are only got"));
                return true;
            }
            byte[] body;
            if (Directory.Exists(file)) body = Zip(file);
            else if (File.Exists(file)) body = File.ReadAllBytes(file);
            else if (Path.GetFileName(file) == "AssetBundles.json" && Directory.Exists(Path.GetDirectoryName(file))) body = Encoding.UTF8.GetBytes(Index(Path.GetDirectoryName(file)));
            else return false;
            context.Response.AddHeader("Content-Disposition", "attachment; filename=\"" + Path.GetFileName(file) + "\"");
            Send(context, 200, "application/octet-stream", body);
            return true;
        }

        static byte[] Zip(string folder)
        {
            using (ZipFile zip = new ZipFile())
            using (MemoryStream ms = new MemoryStream())
            {
                zip.AddDirectory(folder, "");
                zip.Save(ms);
                return ms.ToArray();
            }
        }

        /// <summary>CRC32 of the files of a bundle folder, in path order.</summary>
        static uint Crc(string folder)
        {
            Ionic.Crc.CRC32 crc = new Ionic.Crc.CRC32();
            foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories).OrderBy(f => f))
                using (FileStream s = File.OpenRead(file)) crc.GetCrc32AndCopy(s, Stream.Null);
            return (uint)crc.Crc32Result;
        }

        static IEnumerable<string> BundleFolders(string root)
        {
            foreach (string dir in Directory.GetDirectories(root).OrderBy(d => d))
            {
                if (Path.GetFileName(dir).Contains(".")) yield return dir;
                else foreach (string inner in BundleFolders(dir)) yield return inner;
            }
        }

        /// <summary>The bundle index: each bundle folder's path from the index's folder, its crc and labels.</summary>
        static string Index(string root)
        {
            JArray index = new JArray();
            foreach (string dir in BundleFolders(root))
                index.Add(new JObject
                {
                    ["pathToBundle"] = "./" + dir.Substring(root.Length).TrimStart('/', '\\').Replace('\\', '/'),
                    ["crc"] = Crc(dir),
                    ["labels"] = new JArray()
                });
            return index.ToString(Formatting.None);
        }

        /// <summary>unity_get_bundles: arguments [[{bundle_key, variant, platform}, ...], version].</summary>
        JObject BundlePaths(JArray args)
        {
            JObject paths = new JObject(), info = new JObject();
            foreach (JObject asked in (args.ElementAtOrDefault(0) as JArray ?? new JArray()).OfType<JObject>())
            {
                string key = (string)asked["bundle_key"], platform = ((string)asked["platform"] ?? "").ToLowerInvariant();
                string relative = "bundles/" + platform + "/" + key + ".unity3d";
                string folder = CdnFile("/cdn/" + relative);
                if (key == null || !Directory.Exists(folder)) continue;
                paths[key] = relative;
                info[key] = new JObject
                {
                    ["manifest"] = new JObject
                    {
                        ["Name"] = Path.GetFileName(folder), ["Key"] = key, ["Url"] = relative, ["IsRequired"] = true,
                        ["Crc"] = Crc(folder), ["Version"] = (int?)args.ElementAtOrDefault(1) ?? 1, ["PackageType"] = "TEMPORARY",
                        ["labels"] = new JArray(), ["variance"] = asked["variant"]
                    }
                };
            }
            return new JObject { ["bundle_paths"] = paths, ["bundle_info"] = info };
        }

        void ErrorReport(HttpListenerContext context)
        {
            var query = context.Request.QueryString;
            JObject report = new JObject(query.AllKeys.Where(k => k != null).Select(k => new JProperty(k, query[k])));
            File.AppendAllText(Path.Combine(m_dir, "error_reports.txt"), report.ToString(Formatting.None) + "\n");
            System.Console.WriteLine("Server: error report " + query["p3"] + " " + query["p4"] + " " + query["p5"]);
            Send(context, 200, "text/plain", Encoding.UTF8.GetBytes("ok"));
        }
    }
}
