// Stand-in for Unity's AudioClip and AudioDataLoadState (not Unity's code): a named clip with its length, sample
// count, rate and channels, read from a WAV header or an MP3 stream (NLayer); no sound is kept or played.
using System;
using System.IO;

namespace UnityEngine
{
    public enum AudioDataLoadState { Loaded, Failed }

    public sealed class AudioClip : Object
    {
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }
        public int samples { get; private set; }
        public int frequency { get; private set; }
        public int channels { get; private set; }
        public AudioDataLoadState loadState { get; private set; } = AudioDataLoadState.Loaded;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }

        internal static AudioClip FromFile(string path) { return FromBytes(Path.GetFileNameWithoutExtension(path), File.ReadAllBytes(path)); }

        /// <summary>A clip from WAV or MP3 bytes; other data gives an empty clip whose loadState is Failed.</summary>
        internal static AudioClip FromBytes(string name, byte[] data)
        {
            AudioClip clip = new AudioClip { name = name ?? "" };
            try
            {
                if (data.Length >= 12 && Tag(data, 0) == "RIFF" && Tag(data, 8) == "WAVE") clip.ReadWav(data);
                else clip.ReadMp3(data);
            }
            catch (Exception) { clip.loadState = AudioDataLoadState.Failed; }
            if (clip.frequency <= 0) clip.loadState = AudioDataLoadState.Failed;
            return clip;
        }

        static string Tag(byte[] d, int at) { return System.Text.Encoding.ASCII.GetString(d, at, 4); }

        // Walks the RIFF chunks: "fmt " gives channels, rate and block size, "data" the sample bytes.
        void ReadWav(byte[] d)
        {
            int blockAlign = 0;
            for (int at = 12; at + 8 <= d.Length;)
            {
                string id = Tag(d, at);
                int size = BitConverter.ToInt32(d, at + 4);
                if (id == "fmt ")
                {
                    channels = BitConverter.ToInt16(d, at + 10);
                    frequency = BitConverter.ToInt32(d, at + 12);
                    blockAlign = BitConverter.ToInt16(d, at + 20);
                }
                else if (id == "data" && blockAlign > 0)
                {
                    samples = Math.Min(size, d.Length - at - 8) / blockAlign;
                    return;
                }
                at += 8 + size + (size & 1);
            }
        }

        void ReadMp3(byte[] d)
        {
            using (var mp3 = new NLayer.MpegFile(new MemoryStream(d)))
            {
                frequency = mp3.SampleRate;
                channels = mp3.Channels;
                samples = (int)Math.Round(mp3.Duration.TotalSeconds * frequency);
            }
        }
    }
}
