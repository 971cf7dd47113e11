// Stand-in for the app's backend web services (not its code): unity_get_assets, the asset maps the app asks for
// by key (the first argument's list), from Data/assets.json: key -> {asset name -> path under the content CDN}.
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
    public partial class Backend
    {
        /// <summary>The map of each asked key that assets.json has; unknown keys are left out.</summary>
        JObject AssetInfo(JArray args)
        {
            JObject all = JObject.Parse(File.ReadAllText(Path.Combine(m_dir, "assets.json")));
            JObject info = new JObject();
            foreach (JToken key in args.ElementAtOrDefault(0) as JArray ?? new JArray())
            {
                JToken map = all[(string)key];
                if (map != null) info[(string)key] = map;
            }
            return info;
        }
    }
}
