/*
 * Watches managed memory and frees it by unloading unused Unity assets and forcing garbage
 * collection. At startup it records the Mono heap size and loads a JSON table of per-device
 * thresholds. Once a threshold is known, a coroutine polls every few seconds and broadcasts a
 * release command when headroom runs low. Cleanups also run on a long timer, right after each
 * scene load, and on ReleaseMemorySC commands. Those commands' flags are merged into shared
 * pending flags that the cleanup coroutine consumes and clears.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.Assets.V2;

namespace CYDAVIK.Memory.V1
{
    public class MemoryManager : MonoBehaviour, ISynapseListener<ReleaseMemorySC>
    {
        /// <summary>
        /// Seconds between routine cleanups; Update resets the countdown to this after each one.
        /// </summary>
        private const float CLEANUP_TIMER_MAX = 600.0f;
        /// <summary>
        /// A deferred request pulls the countdown down to this floor, so non-immediate requests run
        /// within this many seconds.
        /// </summary>
        private const float CLEANUP_TIMER_MIN = 10.0f;
        private const float SECONDS_TO_COMPARE = 5.0f;

        /// <summary>
        /// Pending-work flags, set by HandleSC or the timer and cleared by CleanAssets as it
        /// performs each step.
        /// </summary>
        private bool m_resourceUnload = false;
        private bool m_garbageCollect = false;
        /// <summary>
        /// Mono heap size, taken once in Start; the headroom check measures against it.
        /// </summary>
        private uint m_maxHeap;
        private uint m_currentHeap;
        private uint m_diffHeap;
        /// <summary>
        /// Headroom in bytes at or below which a release is triggered; zero disables the check.
        /// </summary>
        private uint m_memoryThreshold;
        private float m_timer = CLEANUP_TIMER_MAX;
        private string m_deviceName;
        private MemoryManagerData m_memoryContent;
     

        private void Awake()
        {
           SceneManager.sceneLoaded += OnLevelLoaded;

        }

        void Start()
        {
            Profiler.enabled = true;

            m_deviceName = SystemInfo.deviceName;
            m_maxHeap = Profiler.GetMonoHeapSize();

             // The threshold table ships in Resources, and heap monitoring starts only once this
             // callback succeeds.
             BundleStorage.instance.GetUnityObject<TextAsset>("MemoryManager/MemoryManagerDevices", OnAssetsTextLoaded, AssetSourceType.RESOURCES_ALWAYS_IN_BUILD);
   
        }

        protected void OnAssetsTextLoaded(bool isSuccess, TextAsset assetLoaded, CYDAVIK.Assets.V2.AssetBundleRequest request)
        {
            if (isSuccess)
            {
               
                if (assetLoaded != null && string.IsNullOrEmpty(assetLoaded.text) == false)
                {

                    // If deserialization yields null, no error is logged and the heap coroutine is
                    // not started.
                    m_memoryContent = Newtonsoft.Json.JsonConvert.DeserializeObject<MemoryManagerData>(assetLoaded.text);
                    
                    if (m_memoryContent != null)
                    {
                        // The first entry is the default, and any entry whose device_type equals
                        // SystemInfo.deviceName replaces it, with the last match winning.
                        m_memoryThreshold = m_memoryContent.devices[0].memory_threshhold;
                        
                        foreach (var device in m_memoryContent.devices)
                        {
                            
                            if (device.device_type == m_deviceName)
                            {
                                m_memoryThreshold = device.memory_threshhold;
                            }
                        }

                        // The coroutine keeps polling for as long as m_memoryContent stays
                        // non-null.
                        StartCoroutine("VerifyHeapThreshold");
                    }

                   
                }
                else
                {
                    Debug.LogError("Couldn't deserialize object");
                }

            }
            else
            {
                Debug.LogError("Couldn't find JSON");
            }
        }

        void Update()
        {
            m_timer -= Time.deltaTime;

            // Setting m_resourceUnload means every timed cleanup unloads assets; collection also
            // runs only if an earlier request left m_garbageCollect set.
            if (m_timer <= 0.0f)
            {
                m_resourceUnload = true;
                CleanUp();
                m_timer = CLEANUP_TIMER_MAX;
            }
        }

        IEnumerator VerifyHeapThreshold()
        {
            while (m_memoryContent != null)
            {
                yield return new WaitForSeconds(SECONDS_TO_COMPARE);
                // GC.GetTotalMemory(false) reads the current managed allocation without forcing a
                // collection first.
                m_currentHeap = (uint)GC.GetTotalMemory(false);

                if (CompareWithThreshold(m_maxHeap, m_currentHeap) == true)
                {
                    // Sent with immediate set, so a HandleSC receiving it cleans up at once
                    // instead of waiting on the timer.
                    ReleaseMemorySC releaseMemoryCommand = new ReleaseMemorySC(resourceUnload: true, garbageCollect: true, immediate: true);
                    Transmitter.instance.Send(releaseMemoryCommand);
                }
            }
        }

        void OnLevelLoaded(Scene Scene, LoadSceneMode mode)
        {
            // Zeroing the countdown makes the next Update run a cleanup after every scene load.
            m_timer = 0.0f;
        }

        /// <summary>
        /// Returns true when free headroom (max minus current, clamped at zero) is at or below the
        /// threshold. For example, max 100 MB, current 90 MB and threshold 16 MB give a diff of 10
        /// MB, so the result is true; with current at 80 MB the diff is 20 MB, so it is false. A
        /// threshold of zero always gives false.
        /// </summary>
        bool CompareWithThreshold(uint max, uint current)
        {

            m_diffHeap = current >= max ? 0 : max - current;

            if (m_memoryThreshold != 0)
            {
                if (m_diffHeap <= m_memoryThreshold)
                {

                    return true;
                }
                else
                {
                    return false;
                }

               
            }

            return false;

          
        }

        public void HandleSC(ReleaseMemorySC command)
        {
            // OR-merging keeps flags from earlier requests that are still waiting for the timer,
            // so a later request never cancels work already asked for.
            m_resourceUnload |= command.m_resourceUnload;
            m_garbageCollect |= command.m_garbageCollect;

            // Immediate requests clean up now. Others only shorten the countdown to
            // CLEANUP_TIMER_MIN and leave an already shorter countdown alone.
            if (command.m_immediate == true)
            {
                CleanUp();
            }
            else if (m_timer > CLEANUP_TIMER_MIN)
            {
                m_timer = CLEANUP_TIMER_MIN;
            }
        }

        private void CleanUp()
        {
            StartCoroutine(CleanAssets());
        }

        /// <summary>
        /// When both steps are pending, collection runs after the asset unload; when only
        /// collection is asked for, it runs alone in the first block. Either way, each step runs at
        /// most once per pass. Each flag is cleared before its step, so a collection request
        /// arriving while the unload is awaited is picked up by the final block.
        /// </summary>
        private IEnumerator CleanAssets()
        {
            if (m_garbageCollect == true && m_resourceUnload == false)
            {
                m_garbageCollect = false;
                GC.Collect();
            }

            if (m_resourceUnload == true)
            {
                m_resourceUnload = false;
                yield return Resources.UnloadUnusedAssets();
            }

            if (m_garbageCollect == true)
            {
                m_garbageCollect = false;
                GC.Collect();
            }

            yield break;
        }
    }

    /// <summary>
    /// One row of the threshold table: a device name matched against SystemInfo.deviceName, and its
    /// headroom threshold in bytes.
    /// </summary>
    public class Device
    {
        [Newtonsoft.Json.JsonProperty("device_type")]
        public string device_type;

        [Newtonsoft.Json.JsonProperty("memory_threshhold")]
        public uint memory_threshhold;

    }
    /// <summary>
    /// Root of the JSON threshold file, holding a "devices" array.
    /// </summary>
    public class MemoryManagerData
    {
       
        [Newtonsoft.Json.JsonProperty("devices")]
        public IList<Device> devices;

    }
}
