/*
 * Test hooks for the localized audio player. Each public method sets TranslationManager's current
 * language and then runs the operation chosen by `type` for a fixed audio key. Calls in en_US and
 * zh_CN use the same key so the two languages can be compared. Every call uses the screen id
 * "ClassroomMain".
 */
using Core.Localization.LinguaFranca.Runtime;
using UnityEngine;

namespace CYDAVIK.UnityAudio.V1
{
    public class UnityAudioPlayerLocalizedTester : MonoBehaviour
    {
        public enum AudioFunctionType
        {
            PRELOAD,
            PLAY,
            PLAY_BY_ID,
            STOP,
            PAUSE
        }

        /// <summary>
        /// Chooses which player call Test makes. It defaults to PLAY.
        /// </summary>
        public AudioFunctionType type = AudioFunctionType.PLAY;

        public void SpeakEnglish_en_US()
        {
            // The language is set first, so the player call in Test runs with this language
            // current.
            TranslationManager.instance.currentLanguage = Language.en_US;
            Test("SpeakEnglish_CN2");
        }

        public void SpeakEnglish_zh_CN()
        {
            TranslationManager.instance.currentLanguage = Language.zh_CN;
            Test("SpeakEnglish_CN2");
        }

        public void November_en_US()
        {
            TranslationManager.instance.currentLanguage = Language.en_US;
            Test("month_november");
        }

        public void November_zh_CN()
        {
            TranslationManager.instance.currentLanguage = Language.zh_CN;
            Test("month_november");
        }

        public void PlayPlaylist_en_US()
        {

        }

        public void PlayPlaylist_zh_CN()
        {

        }

        private void Test(string audioKey)
        {
            string screenId = "ClassroomMain";
            // A new config is made on every call, but only PLAY and PRELOAD pass it to the player.
            LocalizedSoundConfigParamsObject soundConfig = UnityAudioPlayerLocalized.InstantiateConfig();
            // Each of the five enum values has its own case, and each call passes the same key and
            // screen id.
            switch (type)
            {
                case AudioFunctionType.PAUSE:
                    UnityAudioPlayerLocalized.instance.PauseSound(audioKey, screenId);
                    break;
                case AudioFunctionType.PLAY:
                    // PLAY and PRELOAD pass null as their final argument.
                    UnityAudioPlayerLocalized.instance.PlaySound(audioKey, screenId, soundConfig, null);
                    break;
                case AudioFunctionType.PLAY_BY_ID:
                    UnityAudioPlayerLocalized.instance.PlaySoundByUid(audioKey, screenId);
                    break;
                case AudioFunctionType.PRELOAD:
                    UnityAudioPlayerLocalized.instance.PreloadSound(audioKey, screenId, soundConfig, null);
                    break;
                case AudioFunctionType.STOP:
                    UnityAudioPlayerLocalized.instance.StopSound(audioKey, screenId);
                    break;
            }
        }




    }
}
