/*
 * Adds per-sound queries and controls to UnityAudioPlayerController. Each helper looks up a
 * Sound2D by unique id and, when the controller has no sound for that id, does nothing or returns
 * a neutral value: false, or -1 for time queries. Mute and Unmute work as a pair through one
 * static dictionary that remembers each sound's volume from before muting, so Unmute can restore
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CYDAVIK.UnityAudio.V1
{
    public static class UnityAudioPlayerExtensions
    {
        /// <summary>
        /// Volume each sound had before its first Mute, keyed by unique id; static, so it is shared
        /// by every controller, and entries stay until Unmute removes them.
        /// </summary>
        private static readonly Dictionary<string, float> s_volumeBeforeMute = new Dictionary<string, float>();
        public static bool HasTag( this UnityAudioPlayerController uapc, string uniqueId, string tag )
        {
            Sound2D sound = uapc.GetSound2D( uniqueId );

            if( sound != null )
            {
                return sound.HasTag( tag );
            }

            return false;
        }

        public static float GetTimeDuration( this UnityAudioPlayerController uapc, string uniqueId )
        {
            Sound2D sound = uapc.GetSound2D( uniqueId );

            if( sound != null )
                return sound.duration;

            // -1 signals that the controller has no sound for this id, so callers can tell it
            // apart from a real duration.
            return -1;
        }

        public static float GetTimeAsSamples( this UnityAudioPlayerController uapc, string uniqueId )
        {
            Sound2D sound = uapc.GetSound2D( uniqueId );

            if( sound != null )
                return sound.timeAsSample;

            return -1;
        }

        public static float GetTimeAsSeconds( this UnityAudioPlayerController uapc, string uniqueId )
        {
            Sound2D sound = uapc.GetSound2D( uniqueId );

            if( sound != null )
                return sound.timeAsSeconds;

            return -1;
        }

        public static void SetTimeAsSeconds( this UnityAudioPlayerController uapc, string uniqueId, float time, bool forcePlay = false )
        {
            Sound2D sound = uapc.GetSound2D( uniqueId );

            if( sound != null )
                sound.SetCurrentPosition( time, forcePlay );
        }

        public static void SetTimeAsSamples( this UnityAudioPlayerController uapc, string uniqueId, int samples, bool forcePlay = false )
        {
            Sound2D sound = uapc.GetSound2D( uniqueId );

            if( sound != null )
                sound.SetCurrentPositionAsSamples( samples, forcePlay );
        }

        public static void Mute( this UnityAudioPlayerController uapc, string uniqueId )
        {
            Sound2D sound = uapc.GetSound2D( uniqueId );

            if( sound != null )
            {
                Debug.Log( "Muting for " + uniqueId );
                // Only the first mute records a volume, so muting twice does not overwrite the
                // saved level with 0; e.g. volume 0.7, Mute, Mute, Unmute restores 0.7.
                if( !s_volumeBeforeMute.ContainsKey( uniqueId ) )
                    s_volumeBeforeMute[uniqueId] = sound.volume;
                sound.volume = 0;
            }
        }

        public static void Unmute( this UnityAudioPlayerController uapc, string uniqueId )
        {
            Sound2D sound = uapc.GetSound2D( uniqueId );

            if( sound != null )
            {
                Debug.Log( "Unmuting for " + uniqueId );
                float previousVolume;
                // Removing the entry lets a later Mute record the volume afresh; a sound with no
                // saved entry, such as one never muted here, is set to full volume 1 instead.
                if( s_volumeBeforeMute.TryGetValue( uniqueId, out previousVolume ) )
                {
                    s_volumeBeforeMute.Remove( uniqueId );
                    sound.volume = previousVolume;
                }
                else
                {
                    sound.volume = 1;
                }
            }
        }

        public static bool IsMute( this UnityAudioPlayerController uapc, string uniqueId )
        {
            Sound2D sound = uapc.GetSound2D( uniqueId );

            // Reads the sound's own isMute state rather than s_volumeBeforeMute.
            if( sound != null )
                return sound.isMute;

            return false;
        }

        public static bool IsPlaying( this UnityAudioPlayerController uapc, string uniqueId )
        {
            Sound2D sound = uapc.GetSound2D( uniqueId );

            if( sound != null )
                return sound.isPlaying;

            return false;
        }

        public static bool IsPaused( this UnityAudioPlayerController uapc, string uniqueId )
        {
            Sound2D sound = uapc.GetSound2D( uniqueId );

            if( sound != null )
                return sound.isPaused;

            return false;
        }

        public static bool IsSoundReady( this UnityAudioPlayerController uapc, string uniqueId )
        {
            Sound2D sound = uapc.GetSound2D( uniqueId );

            // A sound counts as ready as soon as the controller returns one for the id; its load
            // or playback state is not checked.
            if( sound != null )
                return true;

            return false;
        }

        public static bool GetChannelAudioState( this UnityAudioPlayerController uapc, AudioGroupType audioGroup )
        {
            // Reads the controller's m_soundOn entry for the group directly, without the per-id
            // sound lookup the other helpers use.
            return uapc.m_soundOn[audioGroup];
        }
    }
}
