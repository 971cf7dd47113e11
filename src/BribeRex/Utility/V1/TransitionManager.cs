using System.Collections;
using System.Collections.Generic;
using BribeRex.AgeGateSwipe.V1;
using BribeRex.Scene.V1;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace BribeRex.Utility.V1
{
	public class TransitionManager : MonoBehaviour
	{
		public interface ITransitionListener
		{
			Canvas 				TransitionGetReferenceCanvas();
			CanvasScaler		TransitionGetReferenceCanvasScaler();
			Camera				TransitionGetCamera();
			void				TransitionDidBegin();
		}

		private List<GameObject> 		m_retainedObjects = new List<GameObject>();

		private static TransitionManager	m_sharedInstance;

		private AudioSource				m_voiceOverAudioSource;
		private AudioSource				m_soundEffectAudioSource;

		private Camera 					m_camera;
		private Canvas 					m_canvas;

		private ITransitionListener		m_listener;		

		public AudioSource audioSource
		{
			get
			{
				return m_voiceOverAudioSource;
			}
		}

		public static TransitionManager sharedInstance
		{
			get
			{
				return m_sharedInstance;
			}
		}


		public static void EnsureTransitionManager()
		{
		}

		public int CalculateTextureLimit()
		{
			int flag = 0;
			
			Camera currentCamera = FindObjectOfType<Camera>();
			if (currentCamera != null)
			{
				int screenLargestAxis = Mathf.Max(Screen.height, Screen.width);
				int screenSmallestAxis = Mathf.Min(Screen.height, Screen.width);

				flag = (screenLargestAxis > 1024 && screenSmallestAxis > 768) ? 0 : 1;	
			}

			Debug.Log((flag == 1) ? "Using 1x assets." : "Using 2x assets.");

			return flag;
		}

		private void Awake()
		{
			if (m_sharedInstance == null)
			{
				m_sharedInstance = this;
			}
			else
			{
				Debug.Log("Warning, multiple TransitionManagers created.");
				Destroy(gameObject);
				return;
			}

			if (m_sharedInstance.transform.parent != null)
			{
				m_sharedInstance.transform.parent = null;
			}
#if !UNITY_WEBPLAYER
			System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture; 
#endif // !UNITY_WEBPLAYER

			Application.targetFrameRate = 60;

			QualitySettings.masterTextureLimit = CalculateTextureLimit();

			m_voiceOverAudioSource = gameObject.AddComponent<AudioSource>();
			m_soundEffectAudioSource = gameObject.AddComponent<AudioSource>();
		
			m_camera = GetComponent<Canvas>().worldCamera;
			m_canvas = GetComponent<Canvas>();

			DontDestroyOnLoad(this);
		}

		private void loadSceneDirect(string scene, ITransitionListener listener)
		{
			StartCoroutine( loadSceneDirectRunner(scene, listener) );
		}

		private IEnumerator loadSceneDirectRunner(string scene, ITransitionListener listener)
		{
			startTransition( listener );

			yield return new WaitForEndOfFrame();

			SceneManager.LoadScene(scene);
		}

		public void loadScene(string scene, ITransitionListener listener)
		{
			loadSceneDirect(scene, listener);
		}

		public void goToScene1()
		{
			loadScene("scene1", null);
		}

		public void retainGameObjects(GameObject[] gameObjects)
		{
			foreach (GameObject gameObject in gameObjects)
			{
				retainGameObject(gameObject);
			}
		}

		public void retainGameObject(GameObject gameObjectToRetain)
		{
			Vector3 scale = gameObjectToRetain.transform.localScale;
			Vector3 localPos = gameObjectToRetain.transform.localPosition;

			gameObjectToRetain.transform.SetParent(transform, true);

			gameObjectToRetain.transform.localScale = scale;
			gameObjectToRetain.transform.localPosition = localPos;

			m_retainedObjects.Add(gameObjectToRetain);
		}

		public void releaseGameObjects(IEnumerable<GameObject> gameObjects)
		{
			foreach (GameObject gameObject in gameObjects)
			{
				releaseGameObject(gameObject);
			}
		}

		public void releaseGameObject(GameObject gameObjectToRelease)
		{
			if (gameObjectToRelease != null)
			{
				Destroy(gameObjectToRelease);

				m_retainedObjects.Remove(gameObjectToRelease);
			}
		}

		public void startTransition(ITransitionListener listener)
		{
			TransitionPlaceholder placeholder = GetComponentInChildren<TransitionPlaceholder>();

			if (listener != null)
			{
				m_canvas.worldCamera = listener.TransitionGetCamera();
			}

			placeholder.StartTransition();

			if (listener != null)
			{
				listener.TransitionDidBegin();
			}
		}

		public void endTransition()
		{
			TransitionPlaceholder placeholder = GetComponentInChildren<TransitionPlaceholder>();

			if (placeholder != null)
			{
				placeholder.EndTransition();
			}
		}
			
		public void OnLevelWasLoaded(int index)
		{
			m_camera.gameObject.SetActive(false);

			Canvas canvas = GetComponentInChildren<Canvas>();
			if (canvas)
			{
				Camera newCamera = FindObjectOfType<Camera>();
				canvas.worldCamera = newCamera;
			}
		}

		public static IEnumerator DispatchObjectActiveEvent(GameObject objectToSetActive)
		{
			yield return new WaitForEndOfFrame();
			objectToSetActive.SetActive(true);
		}

		public static IEnumerator DispatchAgeGateSwipeEvent(AgeGateSwipeController ageGateSwipeController, UnityEngine.Events.UnityAction<AgeGateSwipeController.Result> action)
		{
			yield return new WaitForEndOfFrame();
			ageGateSwipeController.ShowDialog( action );
		}

		public static IEnumerator DispatchParentGateCodeEvent(ParentGateCodeController parentGateController, UnityEngine.Events.UnityAction<ParentGateCodeController.Result> action)
		{
			yield return new WaitForEndOfFrame();
			parentGateController.Show( action );
		}


		public static void LoadScene(string name)
		{
			m_sharedInstance.loadScene(name, null);
		}

		public static void LoadScene(string name, ITransitionListener listener)
		{
			m_sharedInstance.loadScene(name, listener);
		}

		public static void PlayVoiceOver(AudioClip audioClip)
		{
			if (audioClip != null)
			{
				m_sharedInstance.m_voiceOverAudioSource.clip = audioClip;
				m_sharedInstance.m_voiceOverAudioSource.Play();
			}
		}

		public static void PlaySoundEffect(AudioClip audioClip)
		{
			if (audioClip != null)
			{
				m_sharedInstance.m_soundEffectAudioSource.clip = audioClip;
				m_sharedInstance.m_soundEffectAudioSource.Play();
			}
		}
	}
}
