/*
 * The audio channels a Sound2D plays on. Lower-cased, each name is the name of a group of the
 * AudioMixer in Resources, and "<name>Volume" is that group's exposed volume parameter.
 */
namespace CYDAVIK.UnityAudio.V1
{
    public enum AudioGroupType
    {
        MASTER,
        BACKGROUND_AUDIO,
        CONTENT_AUDIO,
        ROLLOVER_AUDIO,
        EFFECT_AUDIO,
        VIDEO_AUDIO,
        BGM
    }
}
