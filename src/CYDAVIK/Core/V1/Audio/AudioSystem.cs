/*
 * Declares input commands for adding, pausing, playing and stopping audio, plus the Sound record
 * that describes one clip. The pause, play and stop commands store the unique id of the sound they
 * target, and AddAudioIC is built from a Sound. Each command's Execute returns a new, empty list
 * of output commands. Sound exposes its id, url, type, autostart and looping settings read-only,
 * with a settable clip and a callback that receives the id.
 */
using System;
using System.Collections.Generic;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using CYDAVIK.WebServices.V1;
using UnityEngine;

namespace CYDAVIK.Core.V1.Audio
{
    public class AddAudioIC: InputCommand {
        public AddAudioIC(Sound sound) 
        {

        }

        protected override List<OutputCommand> Execute(Model model) 
        {
            List<OutputCommand> outputs = new List<OutputCommand>();
            return outputs;
        }   
    }

    public class PauseAudioIC: InputCommand {
        /// <summary>
        /// Id of the sound this command targets, set once by the constructor.
        /// </summary>
        string m_uniqueId;
        public PauseAudioIC(string uniqueId) 
        {
            m_uniqueId = uniqueId;
        }

        protected override List<OutputCommand> Execute(Model model) 
        {
            List<OutputCommand> outputs = new List<OutputCommand>();
            return outputs;
        }   
    }

    public class PlayAudioIC: InputCommand {
        string m_uniqueId;
        public PlayAudioIC(string uniqueId) 
        {
            m_uniqueId = uniqueId;
        }

        protected override List<OutputCommand> Execute(Model model) 
        {
            List<OutputCommand> outputs = new List<OutputCommand>();
            return outputs;
        }   
    }

    public class StopAudioIC: InputCommand {
        string m_uniqueId;
        public StopAudioIC(string uniqueId) 
        {
            m_uniqueId = uniqueId;
        }

        protected override List<OutputCommand> Execute(Model model) 
        {
            List<OutputCommand> outputs = new List<OutputCommand>();
            return outputs;
        }   
    }

    public class Sound 
    {
        private string m_uniqueId;
        private string m_url;
        private string m_type;
        private bool m_autostart;
        private bool m_looping;

        [NoSerialization]
        public AudioClip clip {get;set;}
        public PlaySoundDelegate m_playSound;
        
        public Sound(PlaySoundDelegate onPlaySound, string url, string type, bool autostart = false, bool looping = false)
        {
            m_playSound = onPlaySound;
            // Random id from 0 to 999999998, because Random.Range with int arguments excludes the
            // maximum; "D9" zero-pads it to nine digits, so 42 becomes "000000042".
            m_uniqueId = UnityEngine.Random.Range(0, 999999999).ToString("D9");
            m_url = url;
            m_type = type;
            m_autostart = autostart;
            m_looping = looping;
        }

        /// <summary>
        /// Same as the constructor above, but takes an id chosen by the caller instead of a random
        /// one.
        /// </summary>
        public Sound(PlaySoundDelegate onPlaySound, string uniqueId, string url, string type, bool autostart = false, bool looping = false)
        {
            m_playSound = onPlaySound;
            m_uniqueId = uniqueId;
            m_url = url;
            m_type = type;
            m_autostart = autostart;
            m_looping = looping;
        }

        /// <summary>
        /// Callback type stored in m_playSound; it receives the sound's unique id.
        /// </summary>
        public delegate void PlaySoundDelegate(string uniqueId);

        public string uniqueId
        {
            get { return m_uniqueId; }
        }

        public string url
        {
            get { return m_url; }
        }

        public string type
        {
            get { return m_type; }
        }        

        public bool autostart
        {
            get { return m_autostart; }
        }

        public bool looping
        {
            get { return m_looping; }
        }
    }
}
