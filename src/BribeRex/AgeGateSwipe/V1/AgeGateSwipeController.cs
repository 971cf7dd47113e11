/*
 * Shows a swipe-to-continue dialog, records whether a right swipe arrived while it was open, and
 * reports that Result through a UnityEvent once it is hidden. Callers open it by object name
 * through the static ShowDialog or directly on an instance. The Animator's Show, Activate and Hide
 * triggers drive its appearance, and OnDialogHidden deactivates it and then invokes the listener.
 */
using UnityEngine;
using BribeRex.Utility.V1;
using UnityEngine.Events;



namespace BribeRex.AgeGateSwipe.V1 {
	public class AgeGateSwipeController : MonoBehaviour 
	{
		public enum Result
		{
			Cancel,
			Ok
		}

		[System.Serializable]
		public class Listener : UnityEvent<Result> {}

		public Listener m_listener = null;
		
		Result m_result = Result.Cancel;
		Animator m_animator;
		
		void Awake()
		{
			// The event is static, so the handler is only subscribed while the dialog is
			// enabled and is removed on disable and in OnDestroy to keep it from outliving this object.
			
			// find the animator
			m_animator = GetComponent<Animator>();
		}
		
		void OnEnable()
		{
			SwipeManager.OnSwipeDetected -= OnSwipeDetectedHandler;
			SwipeManager.OnSwipeDetected += OnSwipeDetectedHandler;
		}
		
		void OnDisable()
		{
			SwipeManager.OnSwipeDetected -= OnSwipeDetectedHandler;
		}
		
		void OnDestroy()
		{
			SwipeManager.OnSwipeDetected -= OnSwipeDetectedHandler;
		}
		
		// Update is called once per frame
		void Update () 
		{
				
		}


		public static bool ShowDialog( string name )
		{
			return ShowDialog(name,null);
		}

		public static bool ShowDialog( string name, Listener listener )
		{

			// FindObjectsOfTypeAll also returns inactive objects, so a hidden dialog can be found;
			// the first match carrying this component wins, and false means none had it.
			GameObject[] allGameObjects = Resources.FindObjectsOfTypeAll<GameObject>();
			foreach (GameObject go in allGameObjects)
			{
				if(go.name == name)
				{
					AgeGateSwipeController swipeController = go.GetComponent<AgeGateSwipeController>();
					if(swipeController != null)
					{
						swipeController.m_listener = listener;
						swipeController.ShowDialog();
						return true;
					}
				}
			}

			return false;
		}

		public void ShowDialog()
		{
			ShowDialog((UnityAction<Result>)null);
		}

		public void ShowDialog(UnityAction<Result> action)
		{
			BribeRex.Utility.V1.AnalyticsUtilities.AnalyticsCustomEvent("@musicVideo:parentGateSwipeModal", null);

			if(action != null)
			{
				if(m_listener == null)
				{
					m_listener = new Listener();
				}
				m_listener.RemoveAllListeners(); // avoid duplication when re-using the same dialog.
				m_listener.AddListener(action);
			}

			// just show it...
			gameObject.SetActive(true);
			SwipeManager.OnSwipeDetected -= OnSwipeDetectedHandler;
			SwipeManager.OnSwipeDetected += OnSwipeDetectedHandler;
			
			if(m_animator != null)
			{	
				m_animator.SetTrigger("Show");
				
				// Each show starts as Cancel, so only a right swipe after this point yields Ok.
				m_result = Result.Cancel;
			}
		}
		
		private void OnDialogHidden()
		{
			gameObject.SetActive(false);
			
			if(m_listener != null)
			{
				m_listener.Invoke(m_result);
			}
		}
		
		private void OnSwipeDetectedHandler(Swipe swipeDirection)
		{
			// Other directions are ignored and leave the result unchanged.
			if(swipeDirection == Swipe.Right) 
			{
				m_result = Result.Ok;
				
				m_animator.SetTrigger("Activate");

				BribeRex.Utility.V1.AnalyticsUtilities.AnalyticsLinkEvent("music video:parent gate swipe modal:continue");
			}
		}
		
		public void CloseDialog()
		{
			SwipeManager.OnSwipeDetected -= OnSwipeDetectedHandler;
			m_animator.SetTrigger("Hide");
		}
	}
}
