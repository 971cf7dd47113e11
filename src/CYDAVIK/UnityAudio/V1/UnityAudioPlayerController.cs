// A class to play unity sounds more freely.

using System;
using System.Collections;
using System.Collections.Generic;
using CYDAVIK.Core.Synapse.V1;
using UnityEngine;

namespace CYDAVIK.UnityAudio.V1
{
	/// <summary>
	/// This is a componentless class that handles the loading, preloading and playing of AudioClips
	/// </summary>
	public partial class UnityAudioPlayerController : MonoBehaviour, ISynapseListener<LoadSceneSC>, 
		ISynapseListener<ReleaseMemorySC>, ISynapseListener<ChangeAudioRulesSC>
	{
		/// <summary>Represents a request to download one of the wanted sounds.</summary>
		private class DownloadRequest : IComparable<DownloadRequest>
		{
			public int m_priority;
			public Coroutine m_coroutine;
			public SoundConfigParamObject m_config;
			public Action<bool, string> m_resultCallback;

			public int CompareTo(DownloadRequest other)
			{
				return other.m_priority.CompareTo(m_priority);
			}
		}

		private const int MAX_NUMBER_OF_CONCURRENT_DOWNLOADS = 5;

		private static UnityAudioPlayerController m_instance;
		private bool m_useAudioRules = true;
		private int m_currentSoundNameId;
		private int m_currentPlaylistNameId;
		private BaseAudioRules m_soundRules;

		/// <summary>Contains all the Sound2D queried and loaded (so you don't have to worry about them).</summary>
		private Dictionary<string, Sound2D> m_sounds;
		/// <summary>Contains the configs used to load the sounds.</summary>
		private Dictionary<string, SoundConfigParamObject> m_soundConfigs;
		/// <summary>Contains the configs of the sounds being downloaded.</summary>
		private Dictionary<string, SoundConfigParamObject> m_soundsBeingDownloaded;
		/// <summary>List of active coroutines used to download the sounds.</summary>
		private List<DownloadRequest> m_activeCoroutines;
		/// <summary>Contains all the AudioClips retrieved (so you only create one instance of each).</summary>
		private Dictionary<int, AudioClip> m_clips;
		private List<int> m_clipsBeingDownloaded;
		/// <summary>Sorted list of requests to download a sound.</summary>
		private List<DownloadRequest> m_downloadRequestsQueue;
		private List<Sound2D> m_soundsCurrentlyPlaying;

		/// <summary>Simple flag used to mute unity sounds.</summary>
		internal Dictionary<AudioGroupType, bool> m_soundOn;

		public static UnityAudioPlayerController instance { get { return m_instance; } }

		public bool useAudioRules
		{
			set { m_useAudioRules = value; }
			get { return m_useAudioRules; }
		}
#region Lifecycle
		private void Awake()
		{
			if(instance != null)
			{
				Destroy(gameObject);
				return;
			}

			m_soundRules = new DefaultAudioRules();

			DontDestroyOnLoad(gameObject);
			m_instance = this;
			m_sounds = new Dictionary<string, Sound2D>();
			m_clips = new Dictionary<int, AudioClip>();
			m_soundConfigs = new Dictionary<string, SoundConfigParamObject>();
			m_soundsBeingDownloaded = new Dictionary<string, SoundConfigParamObject>();
			m_activeCoroutines = new List<DownloadRequest>();
			m_clipsBeingDownloaded = new List<int>();
			m_downloadRequestsQueue = new List<DownloadRequest>();
			m_soundsCurrentlyPlaying = new List<Sound2D>();
			m_soundOn = new Dictionary<AudioGroupType, bool>();

			foreach (AudioGroupType group in System.Enum.GetValues(typeof(AudioGroupType)))
			{
				m_soundOn[group] = true;
			}

			Sound2D.OnSoundDestroying += OnSoundDestroying;
		}

		private void Start()
		{
			CheckAudioListener();
			StartCoroutine(ProcessDownloadQueue());
		}

		private void OnApplicationPause(bool pauseStatus)
		{
			if(pauseStatus)
			{
				PauseAllSounds(pauseStatus);
			}
			else
			{
				ResumeAllSounds();
			}
		}

		private void OnDestroy()
		{
			Sound2D.OnSoundDestroying -= OnSoundDestroying;
		}
#endregion

		#region UtilMethods
		internal Sound2D GetSound2D(string uniqueId)
		{
			if (ValidateUniqueId(uniqueId))
			{
				if (m_sounds.ContainsKey(uniqueId))
				{
					return m_sounds[uniqueId];
				}
				else
				{
					Debug.LogWarning("Sound " + uniqueId + " was not found.");
				}
			}
			return null;
		}

		internal bool ValidateUniqueId(string uniqueId)
		{
			if (string.IsNullOrEmpty(uniqueId))
			{
				Debug.LogError("Unique identifier cannot be null or empty when querying for a Sound2D.");
				return false;
			}
			return true;
		}

		private void OnSoundDestroying(Sound2D sender)
		{
			m_sounds.Remove(sender.soundName);
			m_soundsCurrentlyPlaying.Remove(sender);
		}

		/// <summary>
		/// Unity Audio only works correctly when there is an AudioListener somewhere on the scene. This method creates
		/// one if none exist.
		/// </summary>
		private void CheckAudioListener()
		{
			AudioListener[] listeners = FindObjectsOfType<AudioListener>();
			if (listeners.Length == 0)
			{
				GameObject go = new GameObject("AudioListenerHolder");
				go.AddComponent<AudioListener>();
				go.transform.parent = gameObject.transform;
			}
		}

		/// <summary>
		/// Assigns a unique identifier to the created sound.
		/// </summary>
		private void CreateSoundName(SoundConfigParamObject config)
		{
			string newUniqueIdentifier = null;
			do
			{
				newUniqueIdentifier = (m_currentSoundNameId++).ToString();
			} while (m_sounds.ContainsKey(newUniqueIdentifier));
			config.m_uniqueId = newUniqueIdentifier;
		}

		/// <summary>
		/// Starts a coroutine, and keeps track of it.
		/// </summary>
		private void StartDownloadRequest(DownloadRequest request)
		{
			m_activeCoroutines.Add(request);
			Action<bool, string> wasLoadSuccesfulCopy = (success, uniqueId) =>
			{
				if (m_activeCoroutines.Contains(request))
				{
					m_activeCoroutines.Remove(request);
				}
				if (request.m_resultCallback != null)
				{
					request.m_resultCallback(success, uniqueId);
				}
			};
			request.m_coroutine = StartCoroutine(Preload(request.m_config, wasLoadSuccesfulCopy));
		}


		/// <summary>
		/// This coroutine continuously calculates a number from the maximum allowed of concurrent downloads, grabs the needed requests (the ones
		/// with the highest priority) and gives them to a method that starts the actual download.
		/// </summary>
		private IEnumerator ProcessDownloadQueue()
		{
			while (true)
			{
				int numberOfDownloads = MAX_NUMBER_OF_CONCURRENT_DOWNLOADS - m_clipsBeingDownloaded.Count;
				m_downloadRequestsQueue.Sort();
				for (int i = 0; i < numberOfDownloads && m_downloadRequestsQueue.Count > 0; i++)
				{
					var request = m_downloadRequestsQueue[0];
					m_downloadRequestsQueue.RemoveAt(0);
					StartDownloadRequest(request);
				}
				yield return null;
			}
		}

		#endregion UtilMethods

		#region LoadUnload

		/// <summary>
		/// Used to manually add the config of a sound to the dictionary of sounds of this entity.
		/// </summary>
		/// <param name="newConfig">New config.</param>
		public void AddConfig(SoundConfigParamObject newConfig)
		{
			if (!string.IsNullOrEmpty(newConfig.m_uniqueId))
			{
				m_soundConfigs.Add(newConfig.m_uniqueId, newConfig);
			}
			else
			{
				Debug.LogError("No UniqueID assigned.");
			}
		}

		/// <summary>
		/// Gets the config with the specified unique identifier.
		/// </summary>
		/// <returns>The config with the uniqueId.</returns>
		/// <param name="uniqueId">Unique identifier.</param>
		public SoundConfigParamObject GetConfig(string uniqueId)
		{
			if (m_soundConfigs.ContainsKey(uniqueId))
			{
				return m_soundConfigs[uniqueId];
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Spawns and plays the first sound in the configs list, and calls itself recursively with the rest of the list and a referenced simple counter.
		/// </summary>
		/// <param name="configs">A simple list of sound configurations.</param>
		/// <param name="finishedPlayingPlaylistCallback">Action representing the sound that finished playing.</param>
		private void PlaylistPlayer(List<SoundConfigParamObject> configs, Action<bool> finishedPlayingPlaylistCallback = null)
		{
			if (configs.Count == 0)
			{
				if (finishedPlayingPlaylistCallback != null)
				{
					finishedPlayingPlaylistCallback(true);
				}
			}
			else
			{
				SoundConfigParamObject currentConfig = configs[0];
				configs.RemoveAt(0);
				PlaySound(currentConfig, null, (success, uniqueId) =>
				{
					if (!success)
					{
						Debug.LogError("Error when playing sound config " + currentConfig.m_pathToClip);
						if (finishedPlayingPlaylistCallback != null)
						{
							finishedPlayingPlaylistCallback(false);
						}
					}
				});
				if (configs.Count > 0)
				{
					var next = configs[0];
					PreloadSound(next);
				}
			}
		}

		/// <summary>
		/// Stops a force a coroutine to stop. Should be used with sounds that have never been loaded themselves, so the gameobject has not yet been created.
		/// </summary>
		/// <param name="uniqueId">Unique identifier.</param>
		private void StopDownload(string uniqueId)
		{
			for (int i = 0; i < m_activeCoroutines.Count; i++)
			{
				if (m_activeCoroutines[i].m_config.m_uniqueId.Equals(uniqueId))
				{
					StopCoroutine(m_activeCoroutines[i].m_coroutine);
					m_activeCoroutines.RemoveAt(i);
					break;
				}
			}
		}

		/// <summary>
		/// Helper method used in case a WebView is opened. It stops any download in progress, and remembers only the
		/// ones considered to be keepalive.
		/// </summary>
		private void StopDownloads()
		{
			var coroutines = m_activeCoroutines;
			m_activeCoroutines = new List<DownloadRequest>();

			m_soundsBeingDownloaded = new Dictionary<string, SoundConfigParamObject>();
			m_clipsBeingDownloaded = new List<int>();

			m_downloadRequestsQueue = new List<DownloadRequest>();

			foreach (var request in coroutines)
			{
				if (request.m_config.m_isKeepAlive)
				{
					m_activeCoroutines.Add(request);
					if (!string.IsNullOrEmpty(request.m_config.m_uniqueId))
					{
						m_soundsBeingDownloaded.Add(request.m_config.m_uniqueId, request.m_config);
					}
					m_clipsBeingDownloaded.Add(request.m_config.m_pathToClip.GetHashCode());
				}
				else
				{
					StopCoroutine(request.m_coroutine);
				}
			}
		}

		/// <summary>
		/// Releases from memory all sounds that have the specified tag.
		/// </summary>
		/// <param name="tag">Tag.</param>
		public void ReleaseByTag(string tag)
		{
			List<SoundConfigParamObject> temp = new List<SoundConfigParamObject>();
			foreach (var config in m_soundConfigs)
			{
				SoundConfigParamObject configObj = config.Value;
				if (configObj.m_tag == tag)
				{
					temp.Add(configObj);
				}
			}
			foreach (var config in temp)
			{
				ReleaseSound(config);
			}
		}

		/// <summary>
		/// Releases the sounds that do not have the specified tag.
		/// </summary>
		/// <param name="tag">Tag.</param>
		public void ReleaseExceptTag(string tag)
		{
			List<SoundConfigParamObject> temp = new List<SoundConfigParamObject>();
			foreach (var config in m_soundConfigs)
			{
				SoundConfigParamObject configObj = config.Value;
				if (configObj.m_tag != tag)
				{
					temp.Add(configObj);
				}
			}

			foreach (var config in temp)
			{
				ReleaseSound(config);
			}
		}

		/// <summary>
		/// Releases the sound specified.
		/// </summary>
		/// <param name="id">The unique identifier of the sound we wish to release.</param>
		public void ReleaseById(string id)
		{
			if (m_sounds.ContainsKey(id))
			{
				var sound2D = m_sounds[id];
				if (sound2D != null && ShouldReleaseSound(sound2D))
				{
					Destroy(sound2D.gameObject);
					m_sounds.Remove(id);
					if (m_soundConfigs.ContainsKey(id))
					{
						ReleaseClip(m_soundConfigs[id].m_pathToClip.GetHashCode());
					}
					m_soundConfigs.Remove(id);
				}
			}
		}

		/// <summary>
		/// Releases the sound specified.
		/// </summary>
		/// <param name="config">The sound config use to create the sound we wish to release.</param>
		private void ReleaseSound(SoundConfigParamObject config)
		{
			if (m_sounds.ContainsKey(config.m_uniqueId))
			{
				var sound2D = m_sounds[config.m_uniqueId];
				if (sound2D != null && ShouldReleaseSound(sound2D))
				{
					Destroy(sound2D.gameObject);
					m_sounds.Remove(config.m_uniqueId);
					ReleaseClip(config.m_pathToClip.GetHashCode());
					m_soundConfigs.Remove(config.m_uniqueId);
				}
			}
		}

		/// <summary>
		/// Removes a clip from the cache once no remaining sound plays it.
		/// </summary>
		private void ReleaseClip(int clipKey)
		{
			foreach (var sound in m_sounds)
			{
				if (sound.Value != null && sound.Value.clipKey == clipKey)
				{
					return;
				}
			}
			m_clips.Remove(clipKey);
		}

		/// <summary>
		/// Determines if the sound should be released or not. Should always be called before releasing a sound.
		/// </summary>
		/// <returns> <c>true</c>, if the sound can be released, <c>false</c> otherwise.</returns>
		/// <param name="sound2D">The Sound2D to be released.</param>
		private bool ShouldReleaseSound(Sound2D sound2D)
		{
			return !sound2D.isPlaying && !sound2D.isKeptAlive;
		}

		/// <summary>
		/// Destroys all sounds in memory that should be released, and cleans the dictionaries.
		/// </summary>
		private void ReleaseAllMemory()
		{
			// copy the memory itens
			var tempSounds = m_sounds;
			var tempClips = m_clips;
			var tempConfigs = m_soundConfigs;

			// and then clear it
			m_sounds = new Dictionary<string, Sound2D>();
			m_clips = new Dictionary<int, AudioClip>();
			m_soundConfigs = new Dictionary<string, SoundConfigParamObject>();

			foreach (var sound in tempSounds)
			{
				AudioClip clip = null;
				var sound2D = sound.Value;

				if (!tempClips.TryGetValue(sound2D.clipKey, out clip))
				{
					// should not happen
					Debug.LogWarning("Sound was created without an audio clip. This is inconsistent and should be fixed.");
					continue;
				}
				
				if (sound2D != null && ShouldReleaseSound(sound2D))
				{
					Destroy(sound2D.gameObject);
				}
				else
				{
					m_sounds.Add(sound.Key, sound.Value);
					if (tempConfigs.ContainsKey(sound.Key))
					{
						m_soundConfigs.Add(sound.Key, tempConfigs[sound.Key]);
					}
					if (!m_clips.ContainsKey(sound2D.clipKey))
					{
						m_clips.Add(sound2D.clipKey, clip);
					}
				}
			}
			Resources.UnloadUnusedAssets();
		}

		#endregion

		#region Play
		/// <summary>Method used to try to get a Download Request from the queue of requests waiting to be downloaded.</summary>
		/// <returns><c>true</c>, if a request for that unique id was found, <c>false</c> otherwise.</returns>
		/// <param name="elem">Return parameter representing the Donwload Request found (if any).</param>
		/// <param name="uniqueId">Unique identifier of the sound that was being downloaded.</param>
		private bool TryGetRequest(out DownloadRequest elem, string uniqueId)
		{
			bool result = false;
			elem = null;
			for (int i = 0; i < m_downloadRequestsQueue.Count; i++)
			{
				if (uniqueId.Equals(m_downloadRequestsQueue[i].m_config.m_uniqueId))
				{
					result = true;
					elem = m_downloadRequestsQueue[i];
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Determines if two conditions are met: the sound being downloaded must still be loading, and there needs to be a request to download that
		/// specific sound. In that case, returns the config object.
		/// </summary>
		/// <returns>The config object that was found.</returns>
		/// <param name="uniqueId">Unique identifier.</param>
		private SoundConfigParamObject GetDownloadingSoundConfig(string uniqueId)
		{
			SoundConfigParamObject config = null;

			// if the sound is not being loaded, it is no longer playing or it has never been played
			if (!m_soundsBeingDownloaded.TryGetValue(uniqueId, out config))
			{
				DownloadRequest request;
				if (TryGetRequest(out request, uniqueId))
				{
					config = request.m_config;
				}
			}
			return config;
		}

		/// <summary>Event subscription, used to remove sounds from the list of currently playing sounds.</summary>
		/// <param name="uniqueId">Unique identifier.</param>
		private void SoundNoLongerPlaying(string uniqueId)
		{
			Sound2D sound;
			if (m_sounds.TryGetValue(uniqueId, out sound))
			{
				sound.m_pausedPlayingCallback -= SoundNoLongerPlaying;
				sound.m_stoppedPlayingCallback -= SoundNoLongerPlaying;
				sound.m_finishedPlayingCallback -= SoundNoLongerPlaying;
				m_soundsCurrentlyPlaying.Remove(sound);
			}
		}

		/// <summary>
		/// Determines if the sound has reason to not play, like the master group being disabled or a highter priority sound
		/// preventing the sound from playing.
		/// </summary>
		/// <returns><c>true</c>, if the sound can play, <c>false</c> otherwise.</returns>
		/// <param name="sound">Sound.</param>
		private bool MayPlaySound(Sound2D sound)
		{
			if (!m_soundOn[AudioGroupType.MASTER])
			{
				return false;
			}
			bool mayPlay = true;
			List<AudioGroupType> priorityGroups;
			if (m_soundRules.GetPreventedBy(sound.audioGroupType, out priorityGroups))
			{
				for (int i = 0; i < m_soundsCurrentlyPlaying.Count; i++)
				{
					var internalSound = m_soundsCurrentlyPlaying[i];
					if (priorityGroups.Contains(internalSound.audioGroupType) || internalSound.name == sound.name)
					{
						if (!sound.ignoreDuplication)
						{
							mayPlay = false;
							break;
						}
					}
				}
			}
			return mayPlay && m_soundOn[sound.audioGroupType];
		}

		/// <summary>
		/// Invoked before a sound plays, to enforce audio rules when they are enabled: the rules are applied to this given sound.
		/// This method will determine if it is necessary to lower the volume of currently playing sounds,
		/// stop currently playing sounds, or take other actions.
		/// </summary>
		/// <param name="sound">The sound that is about to play.</param>
		private void ApplyAudioRulesBeforePlay(Sound2D sound)
		{
			if (m_useAudioRules)
			{
				List<AudioGroupType> groupsToStop = m_soundRules.GetStoppedGroups(sound.audioGroupType);
				List<AudioGroupType> playingGroups = new List<AudioGroupType>();

				for (int i = 0; i < m_soundsCurrentlyPlaying.Count; i++)
				{
					Sound2D internalSound = m_soundsCurrentlyPlaying[i];
					playingGroups.Add(internalSound.audioGroupType);
					if (groupsToStop != null)
					{
						for (int j = 0; j < groupsToStop.Count; j++)
						{
							if (internalSound.audioGroupType == groupsToStop[j])
							{
								internalSound.Stop();
							}
						}
					}
				}

				sound.volume = m_soundRules.GetVolumeReduction(playingGroups, sound.audioGroupType);
				sound.isLooped = m_soundRules.GetIsLooped(sound.audioGroupType);
				SoundConfigParamObject config;
				if (m_soundConfigs.TryGetValue(sound.soundName, out config))
				{
					sound.pitch = config.m_pitch * Time.timeScale;
				}
			}
		}

		/// <summary>
		/// Preloads the sound without playing it, so it can be played at a later moment.
		/// </summary>
		/// <param name="config">Config containing the path as last resource.</param>
		/// <param name="wasItLoadedCallback">Callback return value with loading result.</param>
		/// <param name="priority">Represent the importance of the action free slots for concurrent downloads will be allocated for.
		/// Lower value, lower importance</param>
		public void PreloadSound(SoundConfigParamObject config, Action<bool, string> wasItLoadedCallback = null, int priority = 0)
		{
			if (config == null || string.IsNullOrEmpty(config.m_pathToClip))
			{
				Debug.LogError("Cannot preload a sound with an empty path.");
				if (wasItLoadedCallback != null)
				{
					wasItLoadedCallback(false, null);
				}
				return;
			}
			if (config.m_uniqueId == null || !m_sounds.ContainsKey(config.m_uniqueId))
			{
				var request = new DownloadRequest() { m_config = config, m_priority = priority };
				if (config.m_groupType == AudioGroupType.BGM)
				{
					config.m_isStreamed = true;
				}

				Action<bool, string> wasLoadSuccesfulCopy = (success, uniqueId) =>
				{
					if (success)
					{
						Sound2D sound2D;
						if (m_sounds.TryGetValue(uniqueId, out sound2D))
						{
							if (sound2D.isPlayedOnAwake || sound2D.isPlayedOnLoad)
							{
								PlaySoundById(uniqueId, null);
							}
						}
						else
						{
							Debug.LogError("Sound was loaded but could not be found in sound map.");
						}
					}
					if (m_activeCoroutines.Contains(request))
					{
						m_activeCoroutines.Remove(request);
					}
					if (wasItLoadedCallback != null)
					{
						wasItLoadedCallback(success, uniqueId);
					}
				};
				request.m_resultCallback = wasLoadSuccesfulCopy;
				m_downloadRequestsQueue.Add(request);
			}
			else
			{
				if (wasItLoadedCallback != null)
				{
					wasItLoadedCallback(true, config.m_uniqueId);
				}
			}
		}

		/// <summary>
		/// Preloads the sound without playing it and returning a unique identifier, so it can be played at a later moment. This overload creates a config
		/// with the specified unique id.
		/// </summary>
		/// <param name="clipPath">Represents the path of the clip.</param>
		/// <param name="uniqueId">The unique identifier that should be assigned to the sound.</param>
		/// <param name="wasItLoadedCallback">Callback that will retrieve success information..</param>
		public void PreloadSound(string clipPath, string uniqueId = null, Action<bool, string> wasItLoadedCallback = null)
		{
			if (string.IsNullOrEmpty(clipPath))
			{
				Debug.LogError("Clip path must not be emtpy");
				return;
			}
			SoundConfigParamObject config = new SoundConfigParamObject()
			{
				m_pathToClip = clipPath,
				m_uniqueId = uniqueId
			};
			PreloadSound(config, wasItLoadedCallback);
		}

		/// <summary>
		/// Plays the sound passed in the parameters.
		/// </summary>
		/// <param name="config">The sound config to be played.</param>
		/// <param name="startedPlayingCallback">This is invoked when the sound actually starts playing.</param>
		/// <param name="requestCallback">This is invoked when the sound is downloaded and before it starts playing (if it is not a cached result).</param>
		public void PlaySound(SoundConfigParamObject config, Sound2D.SoundStartedPlaying startedPlayingCallback = null, Action<bool, string> requestCallback = null)
		{
			if (config == null)
			{
				Debug.LogError("Cannot play sound with an empty config object.");
				return;
			}
			bool wasTheSoundAlreadyPreloaded = false;

			// if we have a unique id, we should see if this id is being loaded, or being played
			if (!string.IsNullOrEmpty(config.m_uniqueId))
			{
				// the sound was already loaded, continue with the play
				if (m_sounds.ContainsKey(config.m_uniqueId))
				{
					Sound2D sound = m_sounds[config.m_uniqueId];
					if (MayPlaySound(sound))
					{
						if (config.m_playOneShot)
						{
							sound.PlayOneShot();
						}
						else
						{
							ApplyAudioRulesBeforePlay(sound);
							sound.m_stoppedPlayingCallback += SoundNoLongerPlaying;
							sound.m_pausedPlayingCallback += SoundNoLongerPlaying;
							sound.m_finishedPlayingCallback += SoundNoLongerPlaying;

							sound.Play((soundUniqueID) =>
							{
								m_soundsCurrentlyPlaying.Add(sound);
								if (startedPlayingCallback != null)
								{
									startedPlayingCallback(soundUniqueID);
								}
							});
						}
					}
					wasTheSoundAlreadyPreloaded = true;
				}
				// the sound is being downloaded or was prepared earlier
				else
				{
					SoundConfigParamObject downloadingConfig = GetDownloadingSoundConfig(config.m_uniqueId);
					if (downloadingConfig != null)
					{
						// downloading process will check this flag
						config = downloadingConfig;
					}
					// this config is prepared for reproduction, so we can just replace the member variable
					else if (m_soundConfigs.TryGetValue(config.m_uniqueId, out downloadingConfig))
					{
						config = downloadingConfig;
					}
				}
			}

			if (!wasTheSoundAlreadyPreloaded)
			{
				// preload has stopped? no problem, lets just keep playing it
				// preload should override anything that can happen while we are playing  on demand
				PreloadSound(config, (success, uniqueId) =>
				{
					// preload might have either called for previously loaded cache path, or called back the newly loaded path
					if (success)
					{
						config.m_uniqueId = uniqueId;
						if (!config.m_stoppedDuringDownload)
						{
							PlaySound(config, startedPlayingCallback);
						}

						config.m_stoppedDuringDownload = false;
						if (requestCallback != null)
						{
							requestCallback(true, config.m_uniqueId);
						}	
					}
					else
					{
						if (requestCallback != null)
						{
							requestCallback(false, null);
						}
					}
				}, 1);
			}
		}

		/// <summary>
		/// Plays the sound passed in the parameters. This overload exists when a cached version of the file might exist, or to handle
		/// on demand loading of unprepared configs.
		/// </summary>
		/// <param name="pathToClip">Sound path.</param>
		/// <param name="uniqueId">String representing a sound already preloaded or to be preloaded.</param>
		/// <param name="startedPlayingCallback">This is invoked when the sound actually starts playing.</param>
		/// <param name="requestCallback">This is invoked when the sound is downloaded and before it starts playing (if it is not a cached result).</param>
		public void PlaySound(string pathToClip, string uniqueId = null, Sound2D.SoundStartedPlaying startedPlayingCallback = null,
			Action<bool, string> requestCallback = null)
		{
			if (string.IsNullOrEmpty(pathToClip))
			{
				Debug.LogError("Cannot play sound with an empty path to clip.");
				return;
			}
			SoundConfigParamObject config = null;
			//see if there is an existing config with that unique id. this might happen if the sound already exists.
			if (!string.IsNullOrEmpty(uniqueId) && m_soundConfigs.ContainsKey(uniqueId))
			{
				config = m_soundConfigs[uniqueId];	
			}
			else
			{
				config = new SoundConfigParamObject();
				config.m_uniqueId = uniqueId;
				config.m_pathToClip = pathToClip;

			}
			PlaySound(config, startedPlayingCallback, requestCallback);
		}

		/// <summary>
		/// Plays the sound passed in the parameters.
		/// </summary>
		/// <param name="uniqueId">String representing a sound already preloaded or to be preloaded.</param>
		/// <param name="startedPlayingCallback">Callback to be called right after the AudioTurnedOn event occurs.</param>
		/// <param name="requestCallback">This is invoked when the sound is downloaded and before it starts playing (if it is not a cached result), or
		/// if it fails downloading.</param>
		/// <param name="playOneShot">If set to <c>true</c> plays the sound as a one shot.</param>
		public void PlaySoundById(string uniqueId, Sound2D.SoundStartedPlaying startedPlayingCallback = null,
			Action<bool, string> requestCallback = null, bool playOneShot = false)
		{
			if (string.IsNullOrEmpty(uniqueId))
			{
				Debug.LogError("Cannot play sound with an empty unique id.");
				return;
			}

			SoundConfigParamObject config = new SoundConfigParamObject();
			config.m_playOneShot = playOneShot;
			config.m_uniqueId = uniqueId;
			PlaySound(config, startedPlayingCallback, requestCallback);
		}

		/// <summary>
		/// Plays a list of sounds, based on given configs. This version exists in case you need to force download one by one 
		/// (otherwise the volume reduction might not work). Might slightly increase wait time for the playlist to start playing.
		/// </summary>
		/// <param name="configs">Playlist: list of configurations to be played.</param>
		/// <param name="finishedPlayingPlaylistCallback">Action to be performed after the playlist finishes playing.</param>
		public void PlayPlaylist(List<SoundConfigParamObject> configs, Action<bool> finishedPlayingPlaylistCallback = null,
			bool forcePreloadAll = true)
		{
			if (configs == null)
			{
				Debug.LogError("Playlist is a valid list of configurations.");
				return;
			}

			// first, we create a copy, so we don't mess with the given list
			List<SoundConfigParamObject> clonedConfigs = new List<SoundConfigParamObject>(configs);

			// secondly, we make the last item in the list call the given finish callback
			Sound2D.SoundFinishedPlaying playlistFinishedCallbackCopy = soundUniqueID =>
			{
				Sound2D sound2D;
				if (m_sounds.TryGetValue(soundUniqueID, out sound2D))
				{
					PlaylistPlayer(clonedConfigs, finishedPlayingPlaylistCallback);
				}
			};

			// setup all configs
			for (int i = 0; i < clonedConfigs.Count; i++)
			{
				if (clonedConfigs[i] == null)
				{
					Debug.LogError("Invalid sound config in playlist");
					return;
				}

				clonedConfigs[i].m_destroyAfterPlaying = true;
				clonedConfigs[i].m_uniqueId = string.Format("UAPC-Playlist{0}Sound{1}", m_currentPlaylistNameId, i);
				clonedConfigs[i].m_finishedPlayingCallback = playlistFinishedCallbackCopy;
			}
			m_currentPlaylistNameId++;
			if (forcePreloadAll)
			{
				int currentPreload = 0;
				int currentPreloadSuccess = 0;
				Action<bool, string> preloadCallback = (success, uniqueId) =>
				{
					currentPreload++;
					if (success)
					{
						currentPreloadSuccess++;
					}
					if (currentPreload == clonedConfigs.Count)
					{
						if (currentPreloadSuccess == currentPreload)
						{
							PlaylistPlayer(clonedConfigs, finishedPlayingPlaylistCallback);
						}
						else
						{
							Debug.LogError("Could not load all sounds, check paths on the playlist.");
							if (finishedPlayingPlaylistCallback != null)
							{
								finishedPlayingPlaylistCallback(false);
							}
						}
					}
				};
				for (int i = 0; i < clonedConfigs.Count; i++)
				{
					PreloadSound(clonedConfigs[i], preloadCallback);
				}
			}
			else
			{
				PlaylistPlayer(clonedConfigs, finishedPlayingPlaylistCallback);
			}

		}
		#endregion

		#region Stop
		/// <summary>
		/// Stops playing a sound and resets the clip. 
		/// </summary>
		/// <param name="config">The configuration of the sound we wish to stop.</param>
		/// <param name="isFromSceneLoad">True if this method is being called from the scene load.</param>
		public void StopSound(SoundConfigParamObject config, bool isFromSceneLoad = false)
		{
			if (config == null)
			{
				Debug.LogError("Cannot stop sound with an empty config object.");
				return;
			}
			// if sound is already in memory, we just stop it no problem
			if (!string.IsNullOrEmpty(config.m_uniqueId) && m_sounds.ContainsKey(config.m_uniqueId))
			{
				m_sounds[config.m_uniqueId].Stop();
			}
			else if(!isFromSceneLoad && !string.IsNullOrEmpty(config.m_uniqueId))
			{
				SoundConfigParamObject downloadingConfig = GetDownloadingSoundConfig(config.m_uniqueId);
				if (downloadingConfig != null)
				{
					downloadingConfig.m_isPlayOnAwake = downloadingConfig.m_isPlayOnLoad = false;
					downloadingConfig.m_stoppedDuringDownload = true;
				}
			}
		}

		/// <summary>
		/// Stops playing a sound and resets the clip. Use this override when you have the unique id of the sound.
		/// </summary>
		/// <param name="uniqueId">The unique identifier of the sound.</param>
		public void StopSound(string uniqueId)
		{
			if (string.IsNullOrEmpty(uniqueId))
			{
				Debug.LogError("Cannot stop a sound with an empty unique id.");
				return;
			}
			SoundConfigParamObject config = new SoundConfigParamObject() { m_uniqueId = uniqueId };
			StopSound(config);
		}

		/// <summary>
		/// Stops playing all sounds and resets the clips. 
		/// </summary>
		public void StopAllSounds(bool isFromSceneLoad = false)
		{
			foreach (var soundConfig in m_soundConfigs)
			{
				if (isFromSceneLoad && soundConfig.Value.m_isPlayedThroughSceneLoad)
				{
					continue;
				}
				StopSound(soundConfig.Value, isFromSceneLoad);	
			}
		}

		/// <summary>
		/// Stops playing all sounds inside the given audio group and resets the clips.
		/// </summary>
		/// <param name="audioGroup">The audio group to be stopped.</param>
		public void StopAllSounds(AudioGroupType audioGroup)
		{
			foreach (var soundConfig in m_soundConfigs)
			{
				if (audioGroup == soundConfig.Value.m_groupType)
				{
					StopSound(soundConfig.Value);
				}
			}
		}

#endregion

		#region Pause
		/// <summary>
		/// Pauses all sounds.
		/// </summary>
		/// <param name="isScenePause">If set to <c>true</c> is scene pause, keeps loop sounds playing.</param>
		public void PauseAllSounds(bool isScenePause = false)
		{
			foreach (var sound2D in m_sounds)
			{
				sound2D.Value.Pause(isScenePause);
			}
		}

		/// <summary>
		/// Resumes the all sounds after scene pause.
		/// </summary>
		public void ResumeAllSounds()
		{
			foreach (var sound2D in m_sounds)
			{
				sound2D.Value.ResumeAfterScenePause();
			}
		}

		/// <summary>
		/// Pauses playing a sound. 
		/// </summary>
		/// <param name="config">The configuration of the sound we wish to pause.</param>
		public void PauseSound(SoundConfigParamObject config)
		{
			if (config == null)
			{
				Debug.LogError("Cannot pause a sound with an empty config object.");
				return;
			}
			// if sound is already in memory, we just pause it no problem
			if (!string.IsNullOrEmpty(config.m_uniqueId))
			{
				Sound2D sound;
				if (m_sounds.TryGetValue(config.m_uniqueId, out sound))
				{
					m_sounds[config.m_uniqueId].Pause(false);
					m_soundsCurrentlyPlaying.Remove(m_sounds[config.m_uniqueId]);
				}
				else
				{
					SoundConfigParamObject downloadingConfig = GetDownloadingSoundConfig(config.m_uniqueId);
					if (downloadingConfig != null)
					{
						downloadingConfig.m_isPlayOnAwake = downloadingConfig.m_isPlayOnLoad = false;
						downloadingConfig.m_stoppedDuringDownload = true;
					}
				}
			}
		}

		/// <summary>
		/// Pauses playing a sound. Use this override when you have the unique id of the sound.
		/// </summary>
		/// <param name="uniqueId">The unique identifier of the sound.</param>
		public void PauseSound(string uniqueId)
		{
			if (string.IsNullOrEmpty(uniqueId))
			{
				Debug.LogError("Cannot pause a sound with an empty unique id.");
				return;
			}
			SoundConfigParamObject config = new SoundConfigParamObject() { m_uniqueId = uniqueId };
			PauseSound(config);
		}
		#endregion

		#region Toggle
		/// <summary>
		/// Allows the user to disable and enable determined audio channels: if, for example, FXs are disabled, they
		/// can't be heard and the sound controller will not play library FXs at all.
		/// </summary>
		/// <param name="audioGroup">Audio group.</param>
		public void ToggleChannelAudio(AudioGroupType audioGroup)
		{
			m_soundOn[audioGroup] = !m_soundOn[audioGroup];
			if (!m_soundOn[audioGroup])
			{
				if (audioGroup == AudioGroupType.MASTER)
				{
					StopAllSounds();
				}
				else
				{
					foreach (var sound2D in new List<Sound2D>(m_soundsCurrentlyPlaying))
					{
						if (sound2D.audioGroupType == audioGroup)
						{
							StopSound(sound2D.soundName);
						}
					}
				}
			}
		}
		#endregion

		#region AaplicationMemory
		public void WebviewReleaseAudioMemory()
		{
			StopDownloads();
			StopAllSounds();
			ReleaseAllMemory();
		}
		#endregion

        #region Synapse
		public void HandleSC(LoadSceneSC parameters)
		{
			m_soundRules = new DefaultAudioRules();
			StopDownloads();
			StopAllSounds(true);
			ReleaseExceptTag(parameters.m_scene);
			ReleaseAllMemory();
		}

		public void HandleSC(ChangeAudioRulesSC command)
		{
			if (command.m_rules != null && !m_soundRules.RulesNames.Equals(command.m_rules.RulesNames))
			{
				m_soundRules = command.m_rules;
				// reapply all rules for all playing sounds, since the rule set changed
				foreach (var sound in new List<Sound2D>(m_soundsCurrentlyPlaying))
				{
					if (MayPlaySound(sound))
					{// there are no problems with this sound, volume is being adjusted
						ApplyAudioRulesBeforePlay(sound);
					}
					else
					{// this sound should not have been playing
						StopSound(sound.soundName);
					}
				}
			}
		}

		public void HandleSC(ReleaseMemorySC command)
		{
			ReleaseAllMemory();
		}
        #endregion
    }
}
