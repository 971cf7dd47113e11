/*
 * Abstract base for text/image dialogs built on Window. Awake finds the CanvasGroup if none is
 * assigned, selects the dialog in the EventSystem so it receives cancel events, and wires the
 * accept button. Accepting or cancelling runs the matching action, then Close raises LoseFocus and
 * destroys the object.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

namespace CYDAVIK.Core.V1.UI
{
	using Image = UnityEngine.UI.Image;

	/// <summary>
	/// Simple text/image modal dialog.
	/// </summary>
	public abstract class Modal : Window,
	IEventSystemHandler, 
	IPointerClickHandler,		
	ICancelHandler
	{
		public enum ModalType
		{
			LARGE_WITH_IMAGE,
			LARGE_NO_IMAGE,
			SMALL_WITH_IMAGE,
			SMALL_NO_IMAGE
		};

		public abstract class Parameters
		{
			public string m_title;		
			public string m_message;
			public Action m_acceptCallback;
			public Action m_cancelCallback;
		}

		public Action Accept;

		public Action Cancel;
		
		public Action LoseFocus;

		[SerializeField] protected ModalType    m_modalType;
		[SerializeField] internal Text 		m_title;
		[SerializeField] internal Text 		m_message;
		[SerializeField] internal TMPro.TextMeshProUGUI m_titlePro;
		[SerializeField] internal TMPro.TextMeshProUGUI m_messagePro;
       
		[SerializeField] protected TextButton 	m_acceptButton;
		[SerializeField] protected CanvasGroup 	m_canvasGroup;
   
	internal virtual void Awake()
	{		
		if(m_canvasGroup == null)
		{
			m_canvasGroup = gameObject.GetComponent<CanvasGroup>();

			if(m_canvasGroup == null)
			{
				Debug.Log("ERROR: No CanvasGroup found on this UI component");
			}
		}			

		if(EventSystem.current != null) {
			EventSystem.current.SetSelectedGameObject(gameObject);
		}

		// m_acceptButton must be assigned in the Inspector, since Awake uses it without a check.
		m_acceptButton.onClick.AddListener(OnAcceptButton);
	}

	public virtual void OnCancel(BaseEventData baseEventData)
	{
		OnCancelButton();
	}

	public virtual void OnPointerClick(PointerEventData pointerEventData)
	{
		// Clicking reselects the dialog so cancel input keeps reaching OnCancel.
		EventSystem.current.SetSelectedGameObject(gameObject);
	}
		
	public virtual void Show()
	{
		// Only alpha changes, so a hidden dialog keeps the CanvasGroup's interactable and raycast
		// settings.
		m_canvasGroup.alpha = 1;
	}

	public virtual void Hide()
	{
		m_canvasGroup.alpha = 0;
	}

	public virtual void Close()
	{
		if(LoseFocus != null)
		{
			LoseFocus();
		}

		// Destroy takes effect at the end of the frame, after the LoseFocus handlers have run.
		Destroy(gameObject);
	}

	protected virtual void OnEnable()
	{
	}

	protected virtual void OnDisable()
	{
	}

	protected virtual void OnAcceptButton()
	{
		if(Accept != null)
		{
			Accept();
		}

		Close();
	}

	protected virtual void OnCancelButton()
	{
		if(Cancel != null)
		{
			Cancel();
		}		

		Close();
	}
}
}
