/*
 * Loads one font prefab from an asset bundle and indexes its fonts by name. PreloadFont asks
 * BundleStorage for the prefab and passes OnGetDictionary as the callback. On success,
 * OnGetDictionary reads the prefab's FontContainer and builds name-keyed dictionaries, which
 * fontsDict and fontAssetsDict expose. The three public flags record progress for callers that
 * check them. Both dictionaries stay null until a successful load finds a FontContainer.
 */
using System.Collections.Generic;
using UnityEngine;
using CYDAVIK.Assets.V2;

namespace CYDAVIK.Fonts.V1
{
    public class FontHolder
    {
        public string m_fontName;
        public string m_fontFolderName;
        
        public bool m_isLoading = false;
        public bool m_isFontLoaded = false;
        public bool m_isLoadingFailed = false;

        /// <summary>
        /// Stays null if loading fails or the prefab has no FontContainer, so readers of fontsDict
        /// must allow for null.
        /// </summary>
        private Dictionary<string, Font> m_fontsDict = null;
        private Dictionary<string, TMPro.TMP_FontAsset> m_fontAssetsDict = null;

        public FontHolder (string fontName, string fontFolder)
        {
            m_fontName = fontName;
            m_fontFolderName = fontFolder;
        }

        public Dictionary<string, Font> fontsDict
        {
            get
            {
                return m_fontsDict;
            }
        }

        public Dictionary<string, TMPro.TMP_FontAsset> fontAssetsDict
        {
            get
            {
                return m_fontAssetsDict;
            }
        }

        public void PreloadFont ()
        {
            // A call made while loading, or after a successful load, does nothing. After a failure
            // both flags are false again, so a later call retries the load.
            if (m_isLoading == false && m_isFontLoaded == false)
            {
                m_isLoading = true;
                m_isFontLoaded = false;
                m_isLoadingFailed = false;

                // m_isLoading stays true until OnGetDictionary runs and clears it.
                BundleStorage.instance.GetInstantiatedGameObject (
                    m_fontFolderName,
                    OnGetDictionary,
                    m_fontName,
                    this,
                    false,
                    false,
                    AssetSourceType.REGULAR);
            }
        }

        public void OnGetDictionary (bool isSuccess, GameObject obj, CYDAVIK.Assets.V2.AssetBundleRequest
        request)
        {
            if (isSuccess == true)
            {
                m_isFontLoaded = true;
                // m_isFontLoaded is already true here even when the prefab is null or lacks a
                // FontContainer; in that case both dictionaries remain null.
                CreateDictionaries (obj, ref m_fontsDict, ref m_fontAssetsDict);
            }
            else
            {
                m_isFontLoaded = false;
                m_isLoadingFailed = true;

                Debug.LogError ("ATTENTION! Prefab with fonts " +
                    m_fontName + " was not loaded!");
            }

            // Cleared in both branches, so that after a failure the guard in PreloadFont allows
            // another attempt.
            m_isLoading = false;
        }

        void CreateDictionaries (GameObject prefabWithFonts,
            ref Dictionary<string, Font> commonFonts,
            ref Dictionary<string, TMPro.TMP_FontAsset> textMeshProFonts)
        {
            if (prefabWithFonts != null)
            {
                FontContainer container = prefabWithFonts.GetComponent<FontContainer> ();
                if (container != null)
                {
                    commonFonts = CreateDictionary (container.m_fonts);
                    textMeshProFonts = CreateDictionary (container.m_fontAssets);
                }
            }
        }

        Dictionary<string, Font> CreateDictionary (List<Font> list)
        {
            Dictionary<string, Font> dict = new Dictionary<string, Font> ();
            foreach (Font font in list)
            {
                // With duplicate names, the first font in list order wins. For example, two fonts
                // named X at indices 0 and 2 map X to the font at index 0.
                if (dict.ContainsKey (font.name) == false)
                {
                    dict.Add (font.name, font);
                }
            }

            return dict;
        }

        Dictionary<string, TMPro.TMP_FontAsset> CreateDictionary (List<TMPro.TMP_FontAsset> list)
        {
            Dictionary<string, TMPro.TMP_FontAsset> dict = new Dictionary<string,
                TMPro.TMP_FontAsset> ();
            foreach (TMPro.TMP_FontAsset font in list)
            {
                if (dict.ContainsKey (font.name) == false)
                {
                    dict.Add (font.name, font);
                }
            }

            return dict;
        }    
    }
}
