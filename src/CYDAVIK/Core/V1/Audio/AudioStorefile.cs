/*
 * Defines a serializable list of string key/value pairs; both classes carry [Serializable], so
 * Unity's serializer can persist them.
 */
using System;
using System.Collections.Generic;

namespace CYDAVIK.Core.V1.Audio
{
    [Serializable]
    public class AudioStorefile
    {
        [Serializable]
        public class AudioEntry
        {
            public string key;
            public string value;
        }

        public List<AudioEntry> m_audioEntries = new List<AudioEntry>();  
    }
}
