/*
 * The loading part of UnityAudioPlayerController: the coroutine that each download request runs. It takes
 * the clip from the cache, or waits for the request already fetching it, or loads it from a Resources path
 * or through WWW (http://, https://, file://); then it creates the Sound2D under this persistent object and
 * reports success or failure with the sound's unique id.
 */
using System;
using System.Collections;
using UnityEngine;

namespace CYDAVIK.UnityAudio.V1
{
	public partial class UnityAudioPlayerController
	{
		private IEnumerator Preload(SoundConfigParamObject config, Action<bool, string> done)
		{
			if (config.m_uniqueId == null)
			{
				CreateSoundName(config);
			}
			string uniqueId = config.m_uniqueId;
			string path = config.m_pathToClip;
			int clipKey = path.GetHashCode();
			m_soundsBeingDownloaded[uniqueId] = config;

			// the same clip is being fetched by another request: share it once it arrives
			while (m_clipsBeingDownloaded.Contains(clipKey) && !m_clips.ContainsKey(clipKey))
			{
				yield return null;
			}

			AudioClip clip;
			if (!m_clips.TryGetValue(clipKey, out clip))
			{
				m_clipsBeingDownloaded.Add(clipKey);
				if (path.Contains("://"))
				{
					WWW www = new WWW(path);
					yield return www;
					if (string.IsNullOrEmpty(www.error))
					{
						clip = www.GetAudioClip(false);
					}
					else
					{
						Debug.LogError("Could not download " + path + ": " + www.error);
					}
				}
				else
				{
					ResourceRequest request = Resources.LoadAsync<AudioClip>(path);
					yield return request;
					clip = request.asset as AudioClip;
				}
				m_clipsBeingDownloaded.Remove(clipKey);
				if (clip != null && clip.loadState != AudioDataLoadState.Failed)
				{
					m_clips[clipKey] = clip;
				}
				else
				{
					clip = null;
				}
			}
			m_soundsBeingDownloaded.Remove(uniqueId);

			if (m_sounds.ContainsKey(uniqueId))
			{
				done(true, uniqueId);
				yield break;
			}
			Sound2D sound = null;
			if (clip != null)
			{
				config.m_clip = clip;
				sound = Sound2D.Create(config);
			}
			if (sound == null)
			{
				Debug.LogError("Could not load the sound " + uniqueId + " from " + path);
				done(false, uniqueId);
				yield break;
			}
			sound.transform.SetParent(transform, false);
			m_sounds[uniqueId] = sound;
			m_soundConfigs[uniqueId] = config;
			done(true, uniqueId);
		}
	}
}
