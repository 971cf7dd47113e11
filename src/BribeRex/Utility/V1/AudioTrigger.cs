/*
 * Plays the AudioSource m_delay seconds after the object is enabled, then reschedules itself
 * m_loopCount more times. With m_once set, a clip already played by any trigger, tracked in a
 * static list by the clip's ToString text, is skipped, though the skipped play still uses up a
 * loop.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BribeRex.Utility.V1
{
	public class AudioTrigger : MonoBehaviour
	{
		public float m_delay;
		public float m_loopCount;
		public AudioSource m_audioSource;
		public bool m_once;

		static List<string> m_oneTimeSounds = new List<string>();

		Coroutine m_coroutine;
		float m_loopsLeft;

		void OnEnable() 
		{
			if(m_audioSource == null)
			{
				m_audioSource = GetComponent<AudioSource>();
			}

			m_loopsLeft = m_loopCount;
			PlaySoundDelayed();
		}

		public void StopTimer()
		{
			if(m_coroutine != null)
			{
				StopCoroutine(m_coroutine);
				m_coroutine = null;
			}
		}

		public void RestartTimer()
		{
			if(m_coroutine != null)
			{
				StopCoroutine(m_coroutine);
				m_coroutine = null;
			}

			PlaySoundDelayed();
		}

		void PlaySoundDelayed()
		{
			m_coroutine = StartCoroutine(QueueSound());
		}

		System.Collections.IEnumerator QueueSound()
		{
			yield return new WaitForSeconds(m_delay);
			m_coroutine = null;

			bool play = true;
			if(m_once)
			{
				string id = m_audioSource.clip.ToString();
				if(m_oneTimeSounds.Contains(id))
				{
					play = false;
				}
				else
				{
					m_oneTimeSounds.Add(id);
				}
			}

			if(play)
			{
				m_audioSource.Play();
			}

			// A negative m_loopCount never reaches zero by decrementing, so playback repeats until
			// StopTimer is called.
			if(m_loopsLeft != 0)
			{
				m_loopsLeft--;
				PlaySoundDelayed();
			}
		}
	}
}
