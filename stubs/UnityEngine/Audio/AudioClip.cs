// Stand-in for Unity's AudioClip (not Unity's code): a named clip with a length; WAV files are read for
// their length.
using System.IO;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }
        public int samples { get; internal set; }
        public int frequency { get; internal set; } = 44100;
        public int channels { get; internal set; } = 1;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = (float)lengthSamples / frequency };
        }

        /// <summary>Loads a clip from a file: its name and length.</summary>
        internal static AudioClip FromFile(string path)
        {
            AudioClip clip = new AudioClip { name = Path.GetFileNameWithoutExtension(path) };
            byte[] data = File.ReadAllBytes(path);
            if (data.Length > 44 && data[0] == 'R' && data[1] == 'I' && data[2] == 'F' && data[3] == 'F')
            {
                clip.channels = System.BitConverter.ToInt16(data, 22);
                clip.frequency = System.BitConverter.ToInt32(data, 24);
                int byteRate = System.BitConverter.ToInt32(data, 28);
                clip.length = byteRate > 0 ? (float)(data.Length - 44) / byteRate : 0f;
                clip.samples = (int)(clip.length * clip.frequency);
            }
            return clip;
        }
    }
}
