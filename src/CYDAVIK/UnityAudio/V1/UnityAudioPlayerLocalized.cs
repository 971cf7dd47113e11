/*
 * Resolves localized audio keys to CDN content urls and hands the resulting sound configs to
 * UnityAudioPlayerController. A single kept-alive instance, on a ResourceEnumerateSC command,
 * reads a JSON resource listing contexts per language and fetches all their key-to-url maps in one
 * web request, which replaces the cache. Play and preload calls look the key up in the map for
 * context plus current language, then in the en-US map, fetching and caching any map that is
 * missing. The resolved sound gets the id audioKey_context_language, and the id-based calls
 * (PlaySoundByUid, StopSound, PauseSound) rebuild that id from cached maps only, without fetching.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Newtonsoft.Json;

using Core.Localization.LinguaFranca.Runtime;
using CYDAVIK.WebServices.V1;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.ResourceEnumerate;

namespace CYDAVIK.UnityAudio.V1
{
    /// <summary>Resolves localized audio keys to content urls and forwards playback requests to the audio player controller.</summary>
    public class UnityAudioPlayerLocalized : MonoBehaviour, ISynapseListener<ResourceEnumerateSC>
    {
        #region Constants
        /// <summary>constant for request endpoint</summary>
        private const string  ENDPOINT = "unity_get_assets";
        /// <summary>
        /// Language used when the current language has no mapping, or when the current language's
        /// map lacks a key or could not be obtained.
        /// </summary>
        private const string FALLBACK_LANGUAGE = "en-US";
        #endregion

        #region fields
        [SerializeField]
        private string m_initKeyToUrlConfigFilename = "LocalizedAudioConfig";
        /// <summary>
        /// Cache keyed by context_language, e.g. context "intro" with "en-US" gives "intro_en-US";
        /// each inner map goes from audio key to a partial url that ConcatenateFullUrl prefixes.
        /// The init response replaces it wholesale, while single-key requests only add keys not yet
        /// present.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> m_keyToUrlMaps = new Dictionary<string, Dictionary<string, string>>();
        #endregion

        #region static initialization
        private static UnityAudioPlayerLocalized m_instance = null;
        /// <summary>Accessor for static instance.</summary>
        public static UnityAudioPlayerLocalized instance
        {
            get{ return m_instance;}
        }

        private void Awake()
        {
            // A later instance destroys its whole GameObject so the first one stays the singleton;
            // the survivor is kept across scene loads.
            if( m_instance != null )
            {
                GameObject.Destroy(this.gameObject);
                return;
            }
            else
            {
                m_instance = this;
                GameObject.DontDestroyOnLoad(this.gameObject);
            }
        }
        #endregion

        #region synapse interface
        /// <summary>Starts loading the initial key to url maps.</summary>
        public void HandleSC(ResourceEnumerateSC command)
        {
            // Each command starts a new load, so repeated commands send repeated init requests and
            // each response replaces the cache.
            StartCoroutine(LoadInitRequestData());
        }
        #endregion

        #region public api
        /// <summary>
        /// Returns defaults of master group, volume and pitch 1, every flag off and no callbacks;
        /// the local struct needs each field assigned before it can be returned.
        /// </summary>
        public static LocalizedSoundConfigParamsObject InstantiateConfig()
        {
            LocalizedSoundConfigParamsObject asset;
            asset.m_isStreamed = false;
            asset.m_isLooped = false;
            asset.m_isPlayOnAwake = false;
            asset.m_destroyAfterPlaying = false;
            asset.m_isKeepAlive = false;
            asset.m_isPlayedThroughSceneLoad = false;
            asset.m_isPlayOnLoad = false;
            asset.m_groupType = AudioGroupType.MASTER;
            asset.m_volume = 1;
            asset.m_pitch = 1;
            asset.m_soundFinished = null;
            asset.m_soundStopped = null;

            return asset;
        }

        public void PreloadSound(string audioKey, string localizationContext, LocalizedSoundConfigParamsObject config, Action<bool, string> wasItLoadedCallback)
        {
            // An empty key or context fails at once with a null id, before any cache lookup or
            // network request.
            if(string.IsNullOrEmpty(audioKey) || string.IsNullOrEmpty(localizationContext))
            {
                wasItLoadedCallback?.Invoke(false, null);
                return;
            }

            Action<string, bool> callback = new Action<string, bool>((url, fallbackUsed) =>
            {
                // The id uses the language that actually supplied the url, so a fallback hit gets
                // an en-US id; e.g. key "hello", context "intro" and fallback give
                // "hello_intro_en-US".
                string localizedUid = CombineFullAudioKey(audioKey, localizationContext, GetLanguage(fallbackUsed));

                if(!string.IsNullOrEmpty(url))
                {
                    SoundConfigParamObject soundConfig = GenerateSoundConfig(config, localizedUid, url);
                    UnityAudioPlayerController.instance.PreloadSound(soundConfig, wasItLoadedCallback);
                }
                else
                {
                    // Neither language had the key: failure is reported with the id the sound
                    // would have had.
                    wasItLoadedCallback?.Invoke(false, localizedUid);
                }
            });

            GetUrl(audioKey, localizationContext, callback);
        }

        public void PlaySound(string audioKey, string localizationContext, LocalizedSoundConfigParamsObject config, Sound2D.SoundStartedPlaying startCallback = null, Action<bool, string> requestCallback = null )
        {
            if(string.IsNullOrEmpty(audioKey) || string.IsNullOrEmpty(localizationContext))
            {
                requestCallback?.Invoke(false, null);
                return;
            }

            Action<string, bool> callback = new Action<string, bool>((url, fallbackUsed) =>
            {
                string localizedUid = CombineFullAudioKey(audioKey, localizationContext, GetLanguage(fallbackUsed));

                if(!string.IsNullOrEmpty(url))
                {
                    SoundConfigParamObject soundConfig = GenerateSoundConfig(config, localizedUid, url);
                    UnityAudioPlayerController.instance.PlaySound(soundConfig, startCallback, requestCallback);
                }
                else
                {
                    requestCallback?.Invoke(false, localizedUid);
                }
            });

            GetUrl(audioKey, localizationContext, callback);

        }

        /// <summary>
        /// Plays a sound the controller already holds; the id comes only from cached maps, so
        /// nothing is fetched and a key absent from them fails with a null id.
        /// </summary>
        public void PlaySoundByUid(string audioKey, string localizationContext, Sound2D.SoundStartedPlaying startCallback = null, Action<bool, string> requestCallback = null)
        {
            string localizedUid;

            if(TryGetFullAudioKey(out localizedUid, audioKey, localizationContext))
            {
                UnityAudioPlayerController.instance.PlaySoundById(localizedUid, startCallback, requestCallback);
            }
            else
            {
                requestCallback?.Invoke(false, null);
            }
        }

        public void PlayPlaylist(string[] audioKeys, string[] localizationContexts, LocalizedSoundConfigParamsObject[] configs, Action<bool> finishedCallback = null)
        {
            if(audioKeys == null || localizationContexts == null || configs == null)
            {
                finishedCallback?.Invoke(false);
                return;
            }

            if(audioKeys.Length == 0 || audioKeys.Length != localizationContexts.Length || audioKeys.Length != configs.Length)
            {
                finishedCallback?.Invoke(false);
                return;
            }

            // completions and completedConfigs are captured by every callback, so the playlist
            // starts only when the last lookup returns, in whatever order they finish.
            int completions = 0;
            int numKeys = audioKeys.Length;
            SoundConfigParamObject[] completedConfigs = new SoundConfigParamObject[numKeys];

            for(int i = 0; i < numKeys; i++)
            {
                // Copying i gives each callback its own index; the for loop variable is one
                // variable shared by all iterations.
                int index = i;
                string key = audioKeys[i];
                string context = localizationContexts[i];
                LocalizedSoundConfigParamsObject config = configs[i];

                Action<string, bool> callback = new Action<string, bool>((url, fallbackUsed) =>
                {
                    if(!string.IsNullOrEmpty(url))
                    {
                        string localizedUid = CombineFullAudioKey(key, context, GetLanguage(fallbackUsed));
                        SoundConfigParamObject soundConfig = GenerateSoundConfig(config, localizedUid, url);
                        completedConfigs[index] = soundConfig;
                    }

                    // Counted even when the lookup failed, so a missing key does not stall the
                    // playlist.
                    completions++;

                    if(completions == numKeys)
                    {
                        List<SoundConfigParamObject> configList = new List<SoundConfigParamObject>();

                        // Failed keys leave null slots that are skipped while the rest keep their
                        // order; e.g. keys A, B, C with B missing play A then C, and if all fail
                        // the controller gets an empty list.
                        for(int j = 0; j < completedConfigs.Length; j++)
                        {
                            if(completedConfigs[j] != null)
                                configList.Add(completedConfigs[j]);
                        }

                        UnityAudioPlayerController.instance.PlayPlaylist(configList, finishedCallback);
                    }
                });

                GetUrl(key, context, callback);
            }
        }

        public void StopSound(string audioKey, string localizationContext)
        {
            string localizedUid;

            // A key absent from the cached maps makes this a silent no-op.
            if(TryGetFullAudioKey(out localizedUid, audioKey, localizationContext))
            {
                UnityAudioPlayerController.instance.StopSound(localizedUid);
            }
        }

        public void PauseSound(string audioKey, string localizationContext)
        {
            string localizedUid;

            if(TryGetFullAudioKey(out localizedUid, audioKey, localizationContext))
            {
                UnityAudioPlayerController.instance.PauseSound(localizedUid);
            }
        }
        #endregion

        #region helpers
        /// <summary>
        /// Tries the map for the current language first and turns to the en-US map only if that map
        /// could not be obtained or lacks the key; the bool passed to callback says whether the
        /// en-US map supplied the result.
        /// </summary>
        private void GetUrl( string audioKey, string localizationContext, Action<string, bool> callback)
        {
            Action<Dictionary<string, string>> fallbackCallback = new Action<Dictionary<string, string>>((map) =>
            {
                string url;

                if (map != null && map.TryGetValue(audioKey, out url))
                {
                    if (callback != null)
                    {
                        url = ConcatenateFullUrl(url);
                        callback(url, true);
                    }
                }
                else
                {
                    if (callback != null)
                        callback(null, true);
                }
            });

            Action<Dictionary<string, string>> primaryCallback = new Action<Dictionary<string, string>>((map) =>
            {
                string url;

                if(map != null && map.TryGetValue(audioKey, out url))
                {
                    if(callback != null)
                    {
                        url = ConcatenateFullUrl(url);
                        callback(url, false);
                    }
                }
                else
                {
                    // The current language failed, so the same key is looked up in the en-US map
                    // and the outcome goes through fallbackCallback.
                    GetKeyToUrlMap(localizationContext, GetLanguage(true), fallbackCallback);
                }
            });

            GetKeyToUrlMap(localizationContext, GetLanguage(false), primaryCallback);
        }

        private string ConcatenateFullUrl(string partialUrl)
        {
            // Prefixes the partial path with the domain WebServicesWrapper holds under
            // cdn_content_root_url.
            return (WebServicesWrapper.instance.GetDomainWithKey("cdn_content_root_url") + partialUrl);
        }

        private void GetKeyToUrlMap(string localizationContext, string language, Action<Dictionary<string, string>> callback)
        {
            string key = CombineContextAndLanguage(localizationContext, language);
            Dictionary<string, string> map;

            // Cached maps answer synchronously, before this method returns; uncached ones answer
            // only when the web request completes.
            if(m_keyToUrlMaps != null && m_keyToUrlMaps.TryGetValue(key, out map))
            {
                callback?.Invoke(map);
            }
            else
            {
                ApiRequestKeyToUrlMap(key, callback);
            }
        }

        private void ApiRequestKeyToUrlMap(string key, Action<Dictionary<string, string>> callback)
        {
            // The endpoint takes a JSON array wrapping an array of map keys, here a single one,
            // e.g. [["intro_en-US"]].
            Dictionary<string, string> args = new Dictionary<string, string>(){{"arguments", string.Format("[[\"{0}\"]]", key)}};

            Action<CYDAVIKWebServicesResponse<AssetPathPayload>> success = new Action<CYDAVIKWebServicesResponse<AssetPathPayload>>((response) =>
            {
                Dictionary<string, string> urlMap;

                // The response maps each requested key to its key-to-url map; only this request's
                // key is read from it.
                if(response != null && response.m_success && response.m_payload != null && response.m_payload.assetInfo != null && response.m_payload.assetInfo.TryGetValue(key, out urlMap) && urlMap != null)
                {
                    // Another request may have cached this key meanwhile; the existing entry is
                    // kept, but this caller still receives the freshly fetched map.
                    if(!m_keyToUrlMaps.ContainsKey(key))
                    {
                        m_keyToUrlMaps.Add(key, urlMap);
                    }
                    callback(urlMap);
                }
                else
                {
                    callback(null);
                }
            });

            // Passed to the wrapper in both failure slots, so any failure reports null and GetUrl
            // moves on to its fallback.
            Action failure = new Action(() =>
            {
                callback(null);
            });

            WebServicesWrapper.instance.ApiRequestWithEndpoint<CYDAVIKWebServicesResponse<AssetPathPayload>>(ENDPOINT, args, success, failure, failure, webserviceVersion : 2);
        }

        private IEnumerator LoadInitRequestData()
        {
            ResourceRequest loadAsync = Resources.LoadAsync<TextAsset>(m_initKeyToUrlConfigFilename);

            // Waits for the asynchronous Resources load to finish before the asset is read.
            yield return loadAsync;
            
            if(loadAsync.isDone && loadAsync.asset != null)
            {
                TextAsset jsonConfig = loadAsync.asset as TextAsset;

                if(jsonConfig != null && !string.IsNullOrEmpty(jsonConfig.text))
                {
                    Dictionary <string, string[]> data = null;
                    // Malformed JSON is logged and ends the load; no init request is sent.
                    try
                    {
                        data = JsonConvert.DeserializeObject<Dictionary<string, string[]>>(jsonConfig.text);
                    }
                    catch(Exception e)
                    {
                        data = null;
                        Debug.LogException(e);
                    }
                    
                    if(data != null)
                    {
                        ApiRequestInitKeyToUrlMaps(data);
                    }
                }
            }
        }

        private void ApiRequestInitKeyToUrlMaps(Dictionary<string, string[]> languagesWithContexts)
        {
            // Flattens language-to-contexts into context_language keys; e.g. {"en-US": ["intro",
            // "menu"]} yields intro_en-US and menu_en-US, skipping null arrays and empty contexts.
            List<string> keys = new List<string>();

            foreach(KeyValuePair<string, string[]> languageWithContexts in languagesWithContexts)
            {
                if(languageWithContexts.Value != null)
                {
                    for(int i = 0; i < languageWithContexts.Value.Length; i++)
                    {
                        if(!string.IsNullOrEmpty(languageWithContexts.Value[i]))
                        {
                            string key = CombineContextAndLanguage(languageWithContexts.Value[i], languageWithContexts.Key);
                            keys.Add(key);
                        }
                    }
                }
            }

            // Without this return, removing the trailing comma from an empty builder would throw.
            if(keys.Count == 0)
                return;

            StringBuilder argBuilder = new StringBuilder();

            for(int i = 0; i < keys.Count; i++)
            {
                argBuilder.AppendFormat("\"{0}\",", keys[i]);
            }

            // Drops the trailing comma, then wraps the list, so intro_en-US and menu_en-US become
            // [["intro_en-US","menu_en-US"]].
            argBuilder.Remove(argBuilder.Length - 1, 1);
            argBuilder.Insert(0, "[[");
            argBuilder.Append("]]");

            Dictionary<string, string> args = new Dictionary<string, string>(){{"arguments", argBuilder.ToString()}};

            WebServicesWrapper.instance.ApiRequestWithEndpoint<CYDAVIKWebServicesResponse<AssetPathPayload>>(ENDPOINT, args, OnInitRequestSuccess, OnInitRequestFailure, webserviceVersion : 2);
        }

        private void OnInitRequestSuccess( CYDAVIKWebServicesResponse<AssetPathPayload> response)
        {
            if(response != null && response.m_success && response.m_payload != null && response.m_payload.assetInfo != null)
            {
                // Replaces the whole cache, dropping any maps fetched one by one before this
                // response arrived.
                m_keyToUrlMaps = response.m_payload.assetInfo;
            }
            else
            {
                Debug.LogError("UnityAudioPlayerLocalized.OnInitRequestSuccess error");
            }
        }

        private void OnInitRequestFailure()
        {
            Debug.LogError("UnityAudioPlayerLocalized.OnInitRequestFailure");
        }

        private static SoundConfigParamObject GenerateSoundConfig(LocalizedSoundConfigParamsObject toCopy, string uid, string url)
        {
            // A fresh object per call, so sounds built from the same config struct never share a
            // target.
            SoundConfigParamObject sound = new SoundConfigParamObject();
            CopyTo(toCopy, ref sound);
            sound.m_uniqueId = uid;
            sound.m_pathToClip = url;
            return sound;
        }

        private static void CopyTo(LocalizedSoundConfigParamsObject config, ref SoundConfigParamObject target)
        {
            if(target == null)
                return;

            target.m_isStreamed = config.m_isStreamed;
            target.m_isLooped = config.m_isLooped;
            target.m_isPlayOnAwake = config.m_isPlayOnAwake;
            target.m_destroyAfterPlaying = config.m_destroyAfterPlaying;
            target.m_isKeepAlive = config.m_isKeepAlive;
            target.m_isPlayedThroughSceneLoad = config.m_isPlayedThroughSceneLoad;
            target.m_isPlayOnLoad = config.m_isPlayOnLoad;
            target.m_groupType = config.m_groupType;
            target.m_volume = config.m_volume;
            target.m_pitch = config.m_pitch;
            target.m_finishedPlayingCallback = config.m_soundFinished;
            target.m_stoppedPlayingCallback = config.m_soundStopped;
        }

        private static string CombineContextAndLanguage(string context, string language)
        {
            return string.Format("{0}_{1}", context, language);
        }

        private static string CombineFullAudioKey(string audioId, string context, string language)
        {
            // Builds audioId_context_language; the controller finds sounds by this id, so it must
            // match between the fetch callbacks and TryGetFullAudioKey.
            return string.Format("{0}_{1}", audioId, CombineContextAndLanguage(context, language));
        }

        private string GetLanguage(bool useFallback)
        {
            if(useFallback)
            {
                return FALLBACK_LANGUAGE;
            }

            string sysLanguage;
            // The translation manager's current language is turned into a language code through
            // LanguageToString; a language without a code falls back to en-US rather than failing.
            if(LanguageToString.languageToString.TryGetValue(TranslationManager.instance.currentLanguage, out sysLanguage))
            {
                return sysLanguage;
            }

            return FALLBACK_LANGUAGE;
       }

        /// <summary>
        /// Follows GetUrl's order over cached maps only, current language then en-US, and returns
        /// the id for whichever map holds the key, which matches the id an earlier play or preload
        /// built.
        /// </summary>
        private bool TryGetFullAudioKey(out string result, string audioId, string context)
        {
            string key = CombineContextAndLanguage(context, GetLanguage(false));
            Dictionary<string, string> map = null;

            if(m_keyToUrlMaps != null && m_keyToUrlMaps.TryGetValue(key, out map) && map.ContainsKey(audioId))
            {
                result = CombineFullAudioKey(audioId, context, GetLanguage(false));
                return true;
            }

            key = CombineContextAndLanguage(context, GetLanguage(true));
            map = null;

            if(m_keyToUrlMaps != null && m_keyToUrlMaps.TryGetValue(key, out map) && map.ContainsKey(audioId))
            {
                result = CombineFullAudioKey(audioId, context, GetLanguage(true));
                return true;
            }

            result = null;
            return false;
        }
        #endregion
    }
}
