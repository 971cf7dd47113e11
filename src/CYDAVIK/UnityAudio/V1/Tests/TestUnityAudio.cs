/*
 * A manual test scene for the audio player. Awake makes sure a Transmitter exists, instantiates
 * the player prefab and then wires every button to a call on UnityAudioPlayerController.instance.
 * The buttons cover preloading, playing, streaming, playlists, playing by id, seeking, keep-alive
 * and destroy-after-play flags, stopping, pausing and releasing memory. The shared m_config links
 * several buttons. Its preload and play callbacks store the returned unique id in it, and the stop
 * and pause buttons act on it. The two public slider handlers change the volume of one audio group
 * through Sound2dChannelController and show the slider value in a label.
 */
using System.Collections.Generic;
using UnityEngine;
using CYDAVIK.Core.Synapse.V1;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace CYDAVIK.UnityAudio.V1.Tests
{
    public class TestUnityAudio : MonoBehaviour
    {
        [Tooltip("Resources folder, http://, file://.")]
        [SerializeField]
        string m_pathToAudio;
        [SerializeField]
        string m_pathToAudioStreamed;
        [SerializeField]
        List<SoundConfigParamObject> m_playlist;

        [SerializeField]
        Text m_sliderDecibels;
        [SerializeField]
        Text m_sliderZeroOne;

        [SerializeField]
        Button m_testFinishedPlayingCallback;
        [SerializeField]
        Button m_testWasLoadedCallback;
        [SerializeField]
        Button m_testClearMemory;
        [SerializeField]
        Button m_stopButton;
        [SerializeField]
        Button m_pauseButton;

        [SerializeField]
        Button m_testLoadAndPlay;

        [SerializeField]
        Button m_testStream;

        [SerializeField]
        Button m_testPlaylist;

        [SerializeField]
        Button m_testPlayIdMethod;
        [SerializeField]
        Button m_testPlayIdAndClipMethod;

        [SerializeField]
        Button m_testPlaySoundToDestroy;
        [SerializeField]
        Button m_testKeepAliveForever;
        [SerializeField]
        Button m_testKeepAliveUntilPlayed;

        [SerializeField]
        Button m_reloadSceneButton;

        [SerializeField]
        Button m_playMusicButton;
        [SerializeField]
        Button m_setMusicPositionButton;

        [SerializeField]
        Button m_playStreamedMoiTwoSFX;

        [SerializeField]
        Button m_playStreamedMoiTwoMusic;


        [SerializeField]
        UnityAudioPlayerController m_audioControllerPrefab;

        /// <summary>
        /// The one group that both slider handlers change. It is set in the inspector and starts as
        /// MASTER.
        /// </summary>
        [SerializeField]
        AudioGroupType m_sliderAudioGroupType = AudioGroupType.MASTER;

        /// <summary>
        /// Built in Awake and shared by the preload, play, stop and pause buttons. LoadAndPlay
        /// overwrites its unique id with the id the player reports.
        /// </summary>
        SoundConfigParamObject m_config;

        void Awake()
        {
            // Add a Transmitter only when none exists, because ClearMemory sends through
            // Transmitter.instance.
            if (Transmitter.instance == null)
            {
                gameObject.AddComponent<Transmitter>();
            }
            // The handlers below never use this copy directly. They reach the player through
            // UnityAudioPlayerController.instance.
            Instantiate(m_audioControllerPrefab);

            // Its unique id "moi" is the id that the play-by-id button asks for.
            m_config = new SoundConfigParamObject {
                m_pathToClip = m_pathToAudio,
                m_isLooped = false,
                m_isPlayOnAwake = false,
                m_uniqueId = "moi",
                m_finishedPlayingCallback = FinishedPlayingCallback
            };

            // Despite the callback's name, this button only preloads. LoadAndPlay logs the result
            // and stores the id, and playback needs the separate Play button.
            m_testWasLoadedCallback.onClick.AddListener(() =>
            {
                UnityAudioPlayerController.instance.PreloadSound(m_config, LoadAndPlay);               
            });

            m_testLoadAndPlay.onClick.AddListener(() =>
            {
                // A fresh config with no unique id on every click, so it is independent of
                // m_config.
                SoundConfigParamObject config = new SoundConfigParamObject {
                    m_pathToClip = m_pathToAudio,
                    m_isLooped = false,
                    m_isPlayOnAwake = false,
                    m_finishedPlayingCallback = FinishedPlayingCallback
                };
                UnityAudioPlayerController.instance.PlaySound(config);                
            });

            m_testFinishedPlayingCallback.onClick.AddListener(Play);
            m_testClearMemory.onClick.AddListener(ClearMemory);
            m_stopButton.onClick.AddListener(StopAudio);
            m_pauseButton.onClick.AddListener(PauseAudio);
           

            m_testStream.onClick.AddListener(() =>
            {
                // Unlike the other configs here, this one sets both m_isStreamed and
                // m_isPlayOnAwake to true.
                SoundConfigParamObject config = new SoundConfigParamObject
                {
                    m_pathToClip = m_pathToAudioStreamed,
                    m_isLooped = false,
                    m_isPlayOnAwake = true,
                    m_isStreamed = true,
                    m_finishedPlayingCallback = FinishedPlayingCallback
                };
                UnityAudioPlayerController.instance.PlaySound(config);                
            });

            m_testPlaylist.onClick.AddListener(() =>
            {
                // The callback only logs whether the whole playlist succeeded.
                UnityAudioPlayerController.instance.PlayPlaylist(m_playlist, (success) =>
                {
                    if (success)
                    {
                        print("Success playing playlist");
                    }
                    else
                    {
                        Debug.LogError("Error playing playlist");
                    }
                }, false);
            });

            m_testPlayIdAndClipMethod.onClick.AddListener(() =>
            {
                // This overload takes the clip path directly. It gets a started callback and a
                // loaded callback that receives success and the assigned id.
                UnityAudioPlayerController.instance.PlaySound(m_pathToAudio, null, StartedPlayingCallback, (success, id) =>
                {
                    print(success + " loading " + m_pathToAudio + " id: " + id);                    
                });
            });

            m_testPlayIdMethod.onClick.AddListener(() =>
            {
                // Plays whatever the player holds under "moi", such as m_config after the preload
                // or Play button.
                UnityAudioPlayerController.instance.PlaySoundById("moi");
            });

            m_testPlaySoundToDestroy.onClick.AddListener(() =>
            {
                // m_destroyAfterPlaying alone. The next two buttons add m_isKeepAlive, without and
                // then with it.
                UnityAudioPlayerController.instance.PlaySound(new SoundConfigParamObject
                {
                    m_pathToClip = m_pathToAudio,
                    m_destroyAfterPlaying = true,
                }, StartedPlayingCallback, (success, id) =>
                {
                    print(success + " loading " + m_pathToAudio + " id: " + id + " that will be destroyed after playing.");
                });
            });

            m_testKeepAliveForever.onClick.AddListener(() =>
            {
                UnityAudioPlayerController.instance.PlaySound(new SoundConfigParamObject
                {
                    m_pathToClip = m_pathToAudio,
                    m_isKeepAlive = true,
                    m_uniqueId = "moiAlive"
                }, StartedPlayingCallback, (success, id) =>
                {
                    print(success + " loading " + m_pathToAudio + " id: " + id + " that will be destroyed after playing.");
                });
            });

            m_testKeepAliveUntilPlayed.onClick.AddListener(() =>
            {
                UnityAudioPlayerController.instance.PlaySound(new SoundConfigParamObject
                {
                    m_pathToClip = m_pathToAudio,
                    m_isKeepAlive = true,
                    m_destroyAfterPlaying = true,
                    m_uniqueId = "moiQuasiAlive"
                }, StartedPlayingCallback, (success, id) =>
                {
                    print(success + " loading " + m_pathToAudio + " id: " + id + " that will be destroyed after playing.");
                });
            });


            // Reloading runs Awake again on the new scene's objects, which instantiates another
            // copy of the player prefab.
            m_reloadSceneButton.onClick.AddListener(() =>
            {
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
            });

            m_playMusicButton.onClick.AddListener(() =>
            {
                UnityAudioPlayerController.instance.PlaySound(new SoundConfigParamObject
                {
                    m_pathToClip = @"http://www.freesfx.co.uk/rx2/mp3s/5/17174_1461770615.mp3",
                    m_uniqueId = "bluesmusic"
                }, StartedPlayingCallback, (success, id) =>
                {
                    print(success + " loading music id: " + id);
                });
            });

            m_setMusicPositionButton.onClick.AddListener(() =>
            {
                // Seeks to 40 seconds in the sound registered as "bluesmusic", which only the
                // play-music button above creates.
                UnityAudioPlayerController.instance.SetTimeAsSeconds("bluesmusic", 40);
            });

            m_playStreamedMoiTwoMusic.onClick.AddListener(()=>
            {
                // Streamed into the BACKGROUND_AUDIO group. The SFX button below leaves
                // m_groupType unset.
                UnityAudioPlayerController.instance.PlaySound(new SoundConfigParamObject {
                    m_isStreamed = true,
                    m_uniqueId = "moiTwoMusic",
                    m_pathToClip = @"http://www.learnsite.example/artwork/snd/games/toddlertime/music/fivelittlemonkeys_dialogue_clip.mp3",
                    m_groupType = AudioGroupType.BACKGROUND_AUDIO,
                    m_finishedPlayingCallback = (soundUniqueID)=>
                    {
                        print(soundUniqueID + " finished playing");
                    }
                }, 
                (soundUniqueID)=>
                {
                    print(soundUniqueID + " started playing");
                });
            });


            m_playStreamedMoiTwoSFX.onClick.AddListener(()=>
            {
                UnityAudioPlayerController.instance.PlaySound(new SoundConfigParamObject {
                    m_isStreamed = true,
                    m_uniqueId = "moiTwoSFX",
                    m_pathToClip = @"http://test-content.learnsite.example/UnityAssets/toddler_time/ToddlerActivitiesSongs.mp3",
                    m_finishedPlayingCallback = (soundUniqueID)=>
                    {
                        print(soundUniqueID + " finished playing");
                    }
                }, 
                (soundUniqueID)=>
                {
                    print(soundUniqueID + " started playing");
                });
            });            
        }

        /// <summary>
        /// Used as the loaded callback by both preload and Play. It stores the reported id in
        /// m_config so that stop and pause act on that sound.
        /// </summary>
        void LoadAndPlay(bool success, string uniqueId)
        {
            print("Loaded sound " + m_pathToAudio + " success: " + success);
            m_config.m_uniqueId = uniqueId;
        }

        void Play()
        {
            UnityAudioPlayerController.instance.PlaySound(m_config, StartedPlayingCallback, LoadAndPlay);           
        }

        void ClearMemory()
        {
            // Sent as a command through the Transmitter rather than called on the player.
            Transmitter.instance.Send(new ReleaseMemorySC(true));
        }

        void StopAudio()
        {
            UnityAudioPlayerController.instance.StopSound(m_config);
        }

        void PauseAudio()
        {
            UnityAudioPlayerController.instance.PauseSound(m_config);
        }

        void FinishedPlayingCallback(string soundUniqueID)
        {
            print("Sound finished playingm, soundUniqueID = " + soundUniqueID);
        }

        void StartedPlayingCallback(string soundUniqueID)
        {
            print("Sound started playingsoundUniqueID = " + soundUniqueID);
        }

        /// <summary>
        /// The slider value goes to the decibel setter unchanged and is shown as text.
        /// </summary>
        public void OnSliderValueChangedDecibels(float value)
        {            
            Sound2dChannelController.instance.ChangeAudioGroupVolumeDb(m_sliderAudioGroupType, value);
            m_sliderDecibels.text = value.ToString();
            
        }

        /// <summary>
        /// The same group as the decibel slider, but through the non-decibel setter
        /// ChangeAudioGroupVolume.
        /// </summary>
        public void OnSliderValueChanged(float value)
        {
            Sound2dChannelController.instance.ChangeAudioGroupVolume(m_sliderAudioGroupType, value);
            m_sliderZeroOne.text = value.ToString();
        }
    }
}
