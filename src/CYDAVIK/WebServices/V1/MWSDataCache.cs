/*
 * Caches web-service data about animals and holds static tables that turn server go-to keys and
 * activity names into destinations. When the webview-validated command arrives, it queries every
 * animal enumerate endpoint. Each reply appends names. Once all replies are in and at least one
 * name exists, it sends one animal_get_info request for the whole list. That reply replaces the
 * info dictionary read by GetAnimalInfo and GetAnimalEnumerate. A resource-enumerate command can
 * override or add entries in the go-to map and the permission table from JSON in its layout. These
 * tables are static, so overrides outlive any one instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYDAVIK.AppSession.V1;
using CYDAVIK.Classroom.V1;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.DalneTia.Models.UserDataPayload;
using CYDAVIK.ResourceEnumerate;
using Newtonsoft.Json;
using UnityEngine;

namespace CYDAVIK.WebServices.V1
{
    public class MWSDataCache : MonoBehaviour, ISynapseListener<ResourceEnumerateSC>, ISynapseListener<UnityWebviewValidatedSC>
    {
        private const string k_animal_info_endpoint = "animal_get_info";

        public static MWSDataCache instance { get; private set; }        

        private List<string> m_animalsList = new List<string>();
        private Dictionary<string, AnimalInfo> m_animalInfo = new Dictionary<string, AnimalInfo>();
        /// <summary>
        /// Counts replies, successful or not, so the info request waits for one reply per enumerate
        /// endpoint.
        /// </summary>
        private int m_animalEnumerateResponses = 0;

        //==============================================================================
        public static Dictionary<string, string> m_locationMap = new Dictionary<string, string>
        {
            { "LOCATION_CLASS_LOGIN", "TeacherLanding" },
            { "LOCATION_TEACHER_REGPATH", "POPUP_ACCOUNT_UNAVAILABLE"},
            { "LOCATION_TEACHER_HOME", "TeacherHomepage" },
            { "LOCATION_PARENT_HOME", "StudentHomepageMain" },
            { "LOCATION_STUDENT_HOME", "StudentHomepageMain" },
            { "LOCATION_PARENT_REGPATH", "/html5/reg_path/survey" },
            { "LOCATION_LIBRARY_REGPATH", "POPUP_ACCOUNT_UNAVAILABLE" },
            { "LOCATION_LIMITED_PARENT", "ClassroomLinkedHomepage" },
            { "LOCATION_LIMITED_PARENT_REGPATH", "POPUP_ACCOUNT_UNAVAILABLE" },
            { "LOCATION_RENEW_SUBSCRIPTION", "SubscriptionPage" },
            { "LOCATION_DISABLED", "LocationDisabled" },
            { "LOCATION_LIBRARY_HOME", "/html5/librarian/patron_welcome?pop=0" },
            { "LOCATION_UNHANDLED", "" },
            { "LOCATION_ASSESSMENT_CENTER", "AssessmentsMain" },
            { "LOCATION_UNSUB_ASSESSMENT_CENTER", "AssessmentsMain" },
            { "LOCATION_UPDATER_AFTER_LOGIN", "InitAfterLogin" },
        };

        // Request permissions for the goto destinations you would like to access on the native client. 
        // Disregard unneccessary Goto special terms...ESPECIALLY paths that are restrictive, using these will not work.
        public static Dictionary<string, bool> m_goto_permissions = new Dictionary<string, bool>
        {
            { "StudentHomepageMain", true },
        };

        /// <summary>
        /// Maps activity type keys to destination names. Unlike the two go-to tables, nothing in
        /// this class changes it.
        /// </summary>
        public static readonly Dictionary<string, string> m_activityMap = new Dictionary<string, string>
        {
            { "jigsaw", "JigsawMain" },
            { "cutout", "CutoutMain" },
            { "dot2dot", "DotToDotMain" },
            { "pbn", "PaintByMain" },
            { "art", "ColoringPagesMain" },
            { "find_its", "HiddenPicturesMain" }
        };

        // This dictionary contains a list of video URL that were in the First Flash build, mapped to its destination in the updated game.
        // The URL comes from the content hash
        public static Dictionary<string, string> m_videoMap = new Dictionary<string, string>
        {
            { "/com/home_page/video/wia_lena_and_rosa.mp4", "what_is_abc_mouse.mp4" },
            { "/home/homepage/video/wia_html5_shell_classroom_end_20160212.mp4", "what_is_abc_mouse.mp4" }
        };

        /// <summary>
        /// Endpoints queried on webview validation. Their count sets how many enumerate replies
        /// must arrive before the info request is sent.
        /// </summary>
        private static readonly List<string> ANIMALS_ENUMERATE_ENDPOINTS = new List<string>
        {
            "animal_enumerate_farm_animals", 
            "animal_enumerate_zoo_animals"
        };

        private void Awake()
        {
            instance = this;
        }       

        public void HandleSC(UnityWebviewValidatedSC command)
        {
            foreach (string endpoint in ANIMALS_ENUMERATE_ENDPOINTS)
            {
                // Every endpoint gets an empty arguments value and the same callback. The callback
                // counts replies rather than tracking which endpoint answered.
                WebServicesWrapper.instance.ApiRequestWithEndpoint<CYDAVIKWebServicesResponse<AnimalEnumeratePayload>>(endpoint, new Dictionary<string, string> {{"arguments", string.Empty}}, OnAnimalEnumeratePayloadReceived);
            }
        }

        public void HandleSC(ResourceEnumerateSC command)
        {
            // Layout entries are optional. A missing or null GOTO_KEY_MAPS leaves the built-in map
            // as it is.
            if (command.resourceLayout != null && command.resourceLayout.ContainsKey("GOTO_KEY_MAPS"))
            {
                if (command.resourceLayout["GOTO_KEY_MAPS"] != null)
                {
                    // The entry's ToString text is parsed as a JSON object of string pairs, for
                    // example {"LOCATION_STUDENT_HOME":"StudentHomepageMain"}.
                    var goto_map_string = command.resourceLayout["GOTO_KEY_MAPS"].ToString();

                    Dictionary<string, string> goto_map_overrides = new Dictionary<string, string>();

                    try
                    {
                        goto_map_overrides = JsonConvert.DeserializeObject<Dictionary<string, string>>(goto_map_string);
                    } catch(Exception e)
                    {
                        Debug.LogError("MWSDataCache: Error deserializing GOTO_KEY_MAPS.");
                        // On a parse error, nothing is merged.
                        goto_map_overrides = null;
                    }

                    if(goto_map_overrides != null)
                    {
                        foreach (var kvp in goto_map_overrides)
                        {
                            // Indexer assignment overwrites existing keys and adds new ones, so a
                            // server entry replaces the built-in mapping for that key.
                            m_locationMap[kvp.Key] = kvp.Value;
                        }
                    }
                }
            }

            // Same merge for GOTO_KEY_PERMISSIONS, but with boolean values.
            if (command.resourceLayout != null && command.resourceLayout.ContainsKey("GOTO_KEY_PERMISSIONS"))
            {
                if (command.resourceLayout["GOTO_KEY_PERMISSIONS"] != null)
                {
                    var goto_permissions_string = command.resourceLayout["GOTO_KEY_PERMISSIONS"].ToString();

                    Dictionary<string, bool> goto_permission_overrides = new Dictionary<string, bool>();

                    try
                    {
                        goto_permission_overrides = JsonConvert.DeserializeObject<Dictionary<string, bool>>(goto_permissions_string);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("MWSDataCache: Error deserializing GOTO_KEY_PERMISSIONS.");
                        goto_permission_overrides = null;
                    }

                    if (goto_permission_overrides != null)
                    {
                        foreach (var kvp in goto_permission_overrides)
                        {
                            m_goto_permissions[kvp.Key] = kvp.Value;
                        }
                    }
                }
            }
        }

        private void OnAnimalEnumeratePayloadReceived(CYDAVIKWebServicesResponse<AnimalEnumeratePayload> payload)
        {
            // Counted before the success check, so failed replies still count toward completion.
            m_animalEnumerateResponses++;

            if (payload != null && payload.m_success && payload.m_payload != null && payload.m_payload.m_assets != null)
            {
                m_animalsList.AddRange(payload.m_payload.m_assets);
            }
            else
            {
                Debug.LogError("Animal enumerate request failed.");
            }

            // Example with two endpoints: after the first reply the count is 1 and it returns.
            // After the second reply it goes on only if some reply added names. If both failed or
            // were empty, no info request is sent.
            if (m_animalEnumerateResponses < ANIMALS_ENUMERATE_ENDPOINTS.Count || m_animalsList.Count == 0)
            {
                return;
            }

            // The names are sent as a JSON array that holds one array, for example
            // [["cow","lion"]], as the arguments value.
            Dictionary<string, string> arguments = new Dictionary<string, string> {{"arguments", JsonConvert.SerializeObject(new object[] {m_animalsList.ToArray()})}};

            WebServicesWrapper.instance.ApiRequestWithEndpoint<CYDAVIKWebServicesResponse<GetAnimalInfoPayload>>(k_animal_info_endpoint, arguments, OnAnimalInfoPayloadReceived);
        }

        private void OnAnimalInfoPayloadReceived(CYDAVIKWebServicesResponse<GetAnimalInfoPayload> payload)
        {
            if(!payload.m_success)
            {
                Debug.LogError("Animal info request failed.");
                return;
            }
            
            // Replaces the whole dictionary with the reply's map.
            m_animalInfo = payload.m_payload.m_assets;
            
        }

        /// <summary>
        /// Logs and returns null for unknown names, including any lookup made before the info reply
        /// arrives.
        /// </summary>
        public AnimalInfo GetAnimalInfo(string animal)
        {
            if (m_animalInfo.ContainsKey(animal))
            {
                return m_animalInfo[animal];
            }

            Debug.LogError(animal+ " not found in animals info list");
            return null;
        }

        /// <summary>
        /// Filters the cached info by section "farm" or "zoo" and returns the names. Returns null,
        /// not an empty list, when none match, such as before the info reply arrives.
        /// </summary>
        public List<string> GetAnimalEnumerate(bool isFarm)
        {
            Dictionary<string, AnimalInfo> getFarmList;
            if (isFarm)
            {
                getFarmList = m_animalInfo.Where(animal => animal.Value.m_section == "farm").ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
            } else
            {
                getFarmList = m_animalInfo.Where(animal => animal.Value.m_section == "zoo").ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
            }

            if (getFarmList.Count == 0)
            {
                Debug.LogError("No animals to enumerate. Check animal pages requests.");
                return null;
            }

            return getFarmList.Keys.ToList();
        }
    }
}
