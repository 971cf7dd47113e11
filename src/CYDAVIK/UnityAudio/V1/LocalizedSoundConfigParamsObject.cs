/*
 * The playback settings of a localized sound: what UnityAudioPlayerLocalized copies into the
 * SoundConfigParamObject it builds once the sound's key is resolved to a url.
 */
namespace CYDAVIK.UnityAudio.V1
{
    public struct LocalizedSoundConfigParamsObject
    {
        public bool m_isStreamed;
        public bool m_isLooped;
        public bool m_isPlayOnAwake;
        public bool m_destroyAfterPlaying;
        public bool m_isKeepAlive;
        public bool m_isPlayedThroughSceneLoad;
        public bool m_isPlayOnLoad;
        public AudioGroupType m_groupType;
        public float m_volume;
        public float m_pitch;
        public Sound2D.SoundFinishedPlaying m_soundFinished;
        public Sound2D.SoundStoppedPlaying m_soundStopped;
    }
}
