/*
 * Parses a JSON list of bundle descriptions and indexes them by bundle path for existence checks
 * and lookups. The constructor keeps the raw text, deserializes it, rewrites each path into the
 * platform folder with its suffix split off, then builds the dictionary. Empty input, a parse
 * failure or a null list leave bundleMapDescription null, and the query methods then log an error
 * and return false or null.
 */
using System;
using System.Collections.Generic;
using CYDAVIK.Bundles.V2;
using Newtonsoft.Json;
using UnityEngine;

namespace CYDAVIK.Assets.V2 {
    public class AssetInfoStorage {

        private List<BundleDescription> bundleDescriptions { get; set; }
        public Dictionary<string, BundleDescription> bundleMapDescription { get; set; }
        public string content { get; set; }

        public AssetInfoStorage(string fileContentWithBundlefileName)
        {
            content = fileContentWithBundlefileName;

            if (string.IsNullOrEmpty(fileContentWithBundlefileName))
            {
                Debug.LogWarning("Can not parse bundle info");
                return;
            }

            ParseJson(fileContentWithBundlefileName);

            bundleMapDescription = ListToMap(bundleDescriptions);

            if (bundleMapDescription == null)
            {
                Debug.LogError("Info about bundles is null");
            }
            else
            {
                Debug.Log("Grab info about " + bundleMapDescription.Count + " bundles");
            }
        }

        private void ParseJson(string fileContentWithBundlefileName)
        {
            try
            {
                bundleDescriptions  = JsonConvert.DeserializeObject<List<BundleDescription>>(fileContentWithBundlefileName);
                foreach (var item in bundleDescriptions)
                {
                    // Each "./" becomes the platform folder, then the first dot splits path from
                    // suffix: "./ui/shop.abc" gives pathToBundle "Android/ui/shop" and keyTemp
                    // "abc". Text after a second dot is dropped, and a path with no dot throws,
                    // which the catch below logs.
                    item.pathToBundle = item.pathToBundle.Replace("./", AssetPathConfig.instance.plafformFolderName + "/");   
                    string[] resPairurls = item.pathToBundle.Split('.');
                    item.pathToBundle =  resPairurls[0] ;
                    item.keyTemp = resPairurls[1];
                }                
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                Debug.LogError(string.Empty);
            }
        }

        private Dictionary<string,BundleDescription> ListToMap (List<BundleDescription> list)
        {
            if ( list == null )
            {
                return null;
            }

            Dictionary<string, BundleDescription> map = new Dictionary<string, BundleDescription>();

            foreach ( BundleDescription item in list )
            {
                // Dictionary.Add throws ArgumentException on a duplicate pathToBundle, and nothing
                // in the constructor catches it.
                map.Add( item.pathToBundle, item );
            }

            return map;
        }

        public bool IsFileExist ( string fileName )
        {
            if ( bundleMapDescription == null )
            {
                Debug.LogError ( "Can not check exist file or not because bundel bundleMapDescription is empty" );            
                return false;
            }
            // Keys are the rewritten paths, so callers must pass the platform-prefixed path
            // without its suffix.
            return bundleMapDescription.ContainsKey(fileName);
        }

        public BundleDescription GetDescritption ( string fileName )
        {
            if ( bundleMapDescription == null )
            {
                Debug.LogError ( "Can not check exist file or not because bundel bundleMapDescription is empty" );            
                return null;
            }

            if ( fileName == null )
            {
                Debug.LogError ( "file name can not be null" );  
                return null;
            }

            BundleDescription targetDescription = null;
            // A missing key leaves targetDescription null, so an unknown name returns null without
            // a log entry.
            bundleMapDescription.TryGetValue(fileName, out targetDescription);
            return targetDescription;
        }
    }
}
