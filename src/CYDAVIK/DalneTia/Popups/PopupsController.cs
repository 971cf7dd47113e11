/*
 * Opens the popup an OpenPopupSC names: its title, message and button labels come from
 * Resources/Config/Popups, and it goes to WindowsManager as a ShowMessageSC. A key with no entry
 * there (a navigation target that named nothing) is only logged.
 */
using System.Collections.Generic;
using CYDAVIK.Core.Synapse.V1;
using Newtonsoft.Json;
using UnityEngine;

namespace CYDAVIK.DalneTia.Popups
{
    public class PopupsController : MonoBehaviour, ISynapseListener<OpenPopupSC>
    {
        private const string POPUPS_PATH = "Config/Popups";

        public class PopupInfo
        {
            [JsonProperty("title")]
            public string m_title;
            [JsonProperty("message")]
            public string m_message;
            [JsonProperty("buttons")]
            public List<string> m_buttons;
        }

        private Dictionary<string, PopupInfo> m_popups = new Dictionary<string, PopupInfo>();

        private void Awake()
        {
            TextAsset popups = Resources.Load<TextAsset>(POPUPS_PATH);
            if (popups != null)
            {
                m_popups = JsonConvert.DeserializeObject<Dictionary<string, PopupInfo>>(popups.text);
            }
        }

        public void HandleSC(OpenPopupSC command)
        {
            PopupInfo popup;
            if (command.m_popupKey == null || !m_popups.TryGetValue(command.m_popupKey, out popup))
            {
                Debug.LogError("PopupsController: no popup named " + command.m_popupKey);
                return;
            }
            Transmitter.instance.Send(new ShowMessageSC { title = popup.m_title, message = popup.m_message, lables = popup.m_buttons });
        }
    }
}
