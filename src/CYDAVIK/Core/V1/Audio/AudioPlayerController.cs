/*
 * Runs audio for the app as a persistent scene controller that sets a static instance and
 * registers a sceneLoaded handler in Awake. Queued Sounds go through MonoFacade input commands,
 * keyed by uniqueId, with play and completion callbacks kept in dictionaries until they fire.
 * Editor sounds are keyed by url and reach the single required AudioSource through soundToPlay,
 * which FixedUpdate consumes. Pools of independent and dependent AudioSources are grown on demand,
 * and only the dependent pool is stopped on scene loads or a LoadSceneSC. Web sounds are
 * registered by key and loaded as soon as they are added.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CYDAVIK.Assets.V2;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using UnityEngine;

namespace CYDAVIK.Core.V1.Audio
{
	[RequireComponent(typeof(AudioSource))]
	public class AudioPlayerController : SceneController, ISynapseListener< LoadSceneSC >
	{
		public static AudioPlayerController instance { get; private set; }
		public delegate void AudioCompleteDelegate(string uniqueId);

		/// <summary>
		/// Fetched lazily in FixedUpdate; RequireComponent ensures the GameObject has one.
		/// </summary>
		private AudioSource audioSource;
		/// <summary>
		/// Handoff slot: the next FixedUpdate plays it and clears it, so a second request before
		/// then replaces the first.
		/// </summary>
		private Sound soundToPlay;

		/// <summary>
		/// Each entry is removed after its play event fires or on RemoveFromQueue, so each queued
		/// sound fires at most once.
		/// </summary>
		private Dictionary<string, Sound> m_audioQueue = new Dictionary<string, Sound>();
		private Dictionary<string, AudioCompleteDelegate> m_audioCompleteQueue = new Dictionary<string, AudioCompleteDelegate>();


        public void PlayOrLoadAndPlay( string audioPath )
		{
			var s = new Sound( null, audioPath, "CONTENT", true, false );
			AddAudio( s );
		}

		public void HandleSC( LoadSceneSC command )
		{
			StopAllDependantSources();
		}

		// editorSound playing is missed up with addAudio and regular web sound play. 
		private Dictionary<string, Sound> m_editorSoundMap = new Dictionary<string, Sound>();

		public void AddToEditorSoundMap( Sound sound )
		{
			// A second sound with the same url is ignored and the first one stays mapped.
			if( m_editorSoundMap.ContainsKey( sound.url ) )
			{
				Debug.Log( "!!!You load this sound twice uniqueId = " + sound.url );
				return;
			}
			else
			{
				m_editorSoundMap.Add( sound.url, sound );
			}
		}

		public void PlayFromEditorSoundMap( string url )
		{
			if( !m_editorSoundMap.ContainsKey( url ) )
			{
				Debug.Log( "!!!You need load this sound before play uniqueId = " + url );
				return;
			}
			soundToPlay = m_editorSoundMap[ url ];
		}

		//moved because some unity throw error about this runs on different threads   
		void FixedUpdate()
		{
			if( audioSource == null )
			{
				audioSource = GetComponent< AudioSource >();
			}

			if( soundToPlay != null )
			{
				// A clip that is not loaded is still assigned and played; only a log line marks
				// it.
				if( soundToPlay.clip.loadState != AudioDataLoadState.Loaded )
					Debug.Log( "SOUND NOT READY TO PLAY = " + soundToPlay.url );

				audioSource.clip = soundToPlay.clip;
				audioSource.loop = soundToPlay.looping;
				audioSource.Play();
				soundToPlay = null;
			}
		}

		public void PauseFromEditorSoundMap( string url )
		{
			if( !m_editorSoundMap.ContainsKey( url ) )
			{
				Debug.LogError( "!!!You need load this sound berore play uniqueId = " + url );
				return;
			}
			// Pauses whatever clip the shared AudioSource holds; the url only gates the call.
			if( audioSource != null )
			{
				audioSource.Pause();
			}
		}

		public void StopFromEditorSoundMap( string m_uniqueId )
		{
			if( audioSource != null )
			{
				audioSource.Stop();
			}
		}

		// editorSound END

		private void Awake()
		{
            instance = this;

			MonoFacade.Create();
			MonoFacade.instance.CurrentModel = AudioPlayerModel.Test_Create();

            // The object outlives scene loads, so OnDestroy must remove the sceneLoaded handler to
            // stop calls on a destroyed object.
            DontDestroyOnLoad( this);
			UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnLevelLoaded;
		}

		private void OnDestroy()
		{
			UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnLevelLoaded;
		}

		/// <summary>
		/// Runs after Awake, so the plain Model set here replaces the AudioPlayerModel that Awake
		/// installed before CreateNewDocumentIC is issued.
		/// </summary>
		void Start()
		{
			MonoFacade.instance.CurrentModel = new Model();
			MonoFacade.instance.EvaluateInputCommand( new CreateNewDocumentIC() );
		}

		private void OnLevelLoaded( UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode )
		{
			StopAllDependantSources();
		}

		private void StopAllDependantSources()
		{
			// Independent sources are left playing across scene changes.
			foreach( var src in dependantSources )
			{
				src.Stop();
			}
		}

		public void RemoveFromQueue( string uniqueId )
		{
			if( m_audioQueue.ContainsKey( uniqueId ) )
			{
				m_audioQueue.Remove( uniqueId );
				return;
			}
		}

		public void ExecuteSoundEvent( string uniqueId )
		{
			if( m_audioQueue.ContainsKey( uniqueId ) )
			{
				if( m_audioQueue[ uniqueId ].m_playSound != null )
				{
					// The callback is optional, but the entry is removed either way.
					m_audioQueue[ uniqueId ].m_playSound( uniqueId );
				}
				m_audioQueue.Remove( uniqueId );
			}        
		}

		public void ExecuteSoundCompleteEvent( string uniqueId )
		{
			if( m_audioCompleteQueue.ContainsKey( uniqueId ) )
			{
				m_audioCompleteQueue[ uniqueId ]( uniqueId );
				m_audioCompleteQueue.Remove( uniqueId );
			}
		}

		#region == AUDIO METHODS =====================================================================

		public void AddAudio( Sound sound )
		{
			// A duplicate uniqueId keeps the first Sound in the queue, yet the AddAudioIC command
			// is still issued for the new one.
			if( !m_audioQueue.ContainsKey( sound.uniqueId ) )
			{
				m_audioQueue.Add( sound.uniqueId, sound );
			}
			MonoFacade.instance.EvaluateInputCommand( new AddAudioIC( sound ) );
		}

		public void AddAudioComplete( string uniqueId, AudioCompleteDelegate audioComplete )
		{
			// A second callback for the same uniqueId is silently dropped.
			if( !m_audioCompleteQueue.ContainsKey( uniqueId ) )
			{
				m_audioCompleteQueue.Add( uniqueId, audioComplete );
			}
		}

		public void PlayAudio( string uniqueId )
		{
			MonoFacade.instance.EvaluateInputCommand( new PlayAudioIC( uniqueId ) );
		}

		public void PauseAudio( string uniqueId )
		{
			MonoFacade.instance.EvaluateInputCommand( new PauseAudioIC( uniqueId ) );
		}

		public void StopAudio( string uniqueId )
		{
			MonoFacade.instance.EvaluateInputCommand( new StopAudioIC( uniqueId ) );
		}

		[SerializeField] private List< AudioSource > independantSources = new  List< AudioSource >();
		[SerializeField] private List< AudioSource > dependantSources = new  List< AudioSource >();

		/// <summary>
		/// Does nothing if the clip is already playing on a pooled source. It reuses an idle source
		/// that last held this clip, or else adds an AudioSource to this GameObject and the pool.
		/// As a result, the pool grows for each clip that no idle source already holds.
		/// </summary>
		public void PlayIndependantSound( AudioClip clip, System.Action OnPlayFinished = null )
		{
			for( int i = 0; i < independantSources.Count; i++ )
			{
				if( independantSources[ i ].isPlaying && independantSources[ i ].clip == clip )
					return;
			}

			AudioSource availableSource = null;

			for( int i = 0; i < independantSources.Count; i++ )
			{
				if( !independantSources[ i ].isPlaying && independantSources[ i ].clip == clip )
				{
					availableSource = independantSources[ i ];
					break;
				}
			}

			if( availableSource == null )
			{
				availableSource = this.gameObject.AddComponent< AudioSource >();
				independantSources.Add( availableSource );
			}

			availableSource.clip = clip;
			availableSource.Play ();

			if( OnPlayFinished != null )
				StartCoroutine( WaitForFinish( availableSource, OnPlayFinished ) );
		}

		/// <summary>
		/// Checks once per frame; pausing the source also clears isPlaying and ends the wait.
		/// </summary>
		private IEnumerator WaitForFinish( AudioSource source, System.Action OnPlayFinished )
		{
			while( source.isPlaying )
				yield return null;

			OnPlayFinished();
		}

		/// <summary>
		/// Pools like PlayIndependantSound, but these sources are the ones stopped on scene load
		/// and on LoadSceneSC.
		/// </summary>
		public void PlayDependantSound( AudioClip clip, System.Action OnPlayFinished = null )
		{
			for( int i = 0; i < dependantSources.Count; i++ )
			{
				if( dependantSources[ i ].isPlaying && dependantSources[ i ].clip == clip )
					return;
			}

			AudioSource availableSource = null;

			for( int i = 0; i < dependantSources.Count; i++ )
			{
				if( !dependantSources[ i ].isPlaying && dependantSources[ i ].clip == clip )
				{
					availableSource = dependantSources[ i ];
					break;
				}
			}

			if( availableSource == null )
			{
				availableSource = this.gameObject.AddComponent< AudioSource >();
				dependantSources.Add( availableSource );
			}

			availableSource.clip = clip;
			availableSource.Play ();

			if( OnPlayFinished != null )
				StartCoroutine( WaitForFinish( availableSource, OnPlayFinished ) );
		}

        /// <summary>
        /// Maps key to relative link and serves as the duplicate guard for AddSound.
        /// </summary>
        protected  Dictionary<string, string> defaultButtonWebSoundMap = new Dictionary<string, string>();

		/// <summary>
		/// Rejects duplicate keys with an error. With playOnLoad set, playback is attempted right
		/// after loading starts and only succeeds if CanPlaySound is already true.
		/// </summary>
		public void AddSound( string key, string relativeLink, bool loadOnAwake = true, bool playOnLoad = false, bool isIndependant = false, Action< WebSound > OnPlayStarted = null, Action< WebSound > OnLoaded = null, Action< WebSound > OnLoadFailed = null, Action OnPlayFinished = null )
		{
			if( defaultButtonWebSoundMap.ContainsKey( key ) )
			{
				Debug.LogError( "Trying to add duplicate key: " + key );
				return;
			}
			AddWebSound( relativeLink, key, loadOnAwake, playOnLoad, isIndependant, OnPlayStarted, OnLoaded, OnLoadFailed, OnPlayFinished );
			if( playOnLoad )
			{
				PlayWebMapSound(key);
			}
		}

		public void PlayWebMapSound( string key )
		{
			// An unknown key, or a sound that cannot play yet, is ignored without a log.
			if( webSounds.ContainsKey( key ) && webSounds[ key ].CanPlaySound() ) webSounds[ key ].PlaySound( null );
		}

		Dictionary<string, WebSound> webSounds = new Dictionary<string, WebSound>();

		private void AddWebSound( string relativeAudioLink, string key, bool loadOnAwake = true, bool playOnLoad = true, bool isIndependant = false, Action< WebSound > OnPlayStarted = null, Action< WebSound > OnLoaded = null, Action< WebSound > OnLoadFailed = null, Action OnPlayFinished = null )
		{
			// Both dictionaries are keyed by key; AddSound's duplicate check keeps these Add calls
			// from throwing.
			defaultButtonWebSoundMap.Add( key, relativeAudioLink );
			var defaultButtonSound = new WebSound();
			defaultButtonSound.SetInfo( relativeAudioLink, loadOnAwake, playOnLoad, isIndependant, OnPlayStarted, OnLoaded, OnLoadFailed, OnPlayFinished );
			defaultButtonSound.LoadSound();
			webSounds.Add( key, defaultButtonSound );
		}

		#endregion
	}
}
