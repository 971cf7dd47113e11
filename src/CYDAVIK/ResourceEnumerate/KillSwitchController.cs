/*
 * Shows the kill-switch prompts of the resource enumerate reply that are meant for this app: the
 * device (AppData's platform) and the app version range must match. An informative prompt can be
 * closed, and shows at most display_max times (when set) and not again within repeat_freq hours;
 * it waits for the app's next scene change, which closes the messages open before it, and shows
 * on the page the app goes on to. A restrictive one cannot be closed, so the app goes no further.
 * A button opens the prompt's action address when it has one, such as the store page of a newer
 * version.
 */
using System;
using System.Collections.Generic;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.Core.V1.AppData;
using CYDAVIK.Core.V1.Scenes;
using UnityEngine;

namespace CYDAVIK.ResourceEnumerate
{
    public class KillSwitchController : MonoBehaviour, ISynapseListener<KillSwitchSC>, ISynapseListener<HideAllMessageWindowsSC>
    {
        private const string SHOWN_PLAYER_PREFS = "kill_switch_shown_";

        private List<ShowMessageSC> m_informativePrompts = new List<ShowMessageSC>();

        public void HandleSC(KillSwitchSC command)
        {
            if (command.m_killSwitchData == null)
            {
                return;
            }
            Show(command.m_killSwitchData.restrictive, true);
            Show(command.m_killSwitchData.informative, false);
        }

        private void Show(KillSwitchPromptData[] prompts, bool restrictive)
        {
            if (prompts == null)
            {
                return;
            }
            foreach (KillSwitchPromptData prompt in prompts)
            {
                if (!AppliesToThisApp(prompt) || (!restrictive && !IsDue(prompt)))
                {
                    continue;
                }
                string action = prompt.m_action;
                ShowMessageSC message = new ShowMessageSC
                {
                    title = prompt.m_title,
                    message = prompt.m_message,
                    blockClose = restrictive,
                    callbackAction = button =>
                    {
                        if (!string.IsNullOrEmpty(action))
                        {
                            Application.OpenURL(action);
                        }
                    }
                };
                if (restrictive)
                {
                    Transmitter.instance.Send(message);
                    // nothing navigates any more, so no scene change closes the prompt
                    SceneLoader.instance.enabled = false;
                }
                else
                {
                    m_informativePrompts.Add(message);
                }
            }
        }

        /// <summary>
        /// The scene change has closed the lingering messages: the informative prompts show now,
        /// once its loading has ended.
        /// </summary>
        public void HandleSC(HideAllMessageWindowsSC command)
        {
            foreach (ShowMessageSC message in m_informativePrompts)
            {
                Transmitter.instance.Send(message);
            }
            m_informativePrompts.Clear();
        }

        private static bool AppliesToThisApp(KillSwitchPromptData prompt)
        {
            if (!string.IsNullOrEmpty(prompt.m_device) && !string.Equals(prompt.m_device, AppData.Platform, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            Version app = ParseVersion(AppData.AppVersion);
            return (string.IsNullOrEmpty(prompt.m_appVersionMin) || app >= ParseVersion(prompt.m_appVersionMin)) &&
                   (string.IsNullOrEmpty(prompt.m_appVersionMax) || app <= ParseVersion(prompt.m_appVersionMax));
        }

        private static Version ParseVersion(string version)
        {
            Version parsed;
            return Version.TryParse(version, out parsed) ? parsed : new Version(0, 0);
        }

        /// <summary>
        /// Counts the showing when the prompt may show again now.
        /// </summary>
        private static bool IsDue(KillSwitchPromptData prompt)
        {
            string key = SHOWN_PLAYER_PREFS + prompt.m_identifier;
            string[] shown = PlayerPrefs.GetString(key, "0|0").Split('|');
            int count = int.Parse(shown[0]);
            long last = long.Parse(shown[1]);
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            if ((prompt.m_displayMax > 0 && count >= prompt.m_displayMax) || (count > 0 && now - last < prompt.m_repeatFrequency * 3600))
            {
                return false;
            }
            PlayerPrefs.SetString(key, (count + 1) + "|" + now);
            return true;
        }
    }
}
