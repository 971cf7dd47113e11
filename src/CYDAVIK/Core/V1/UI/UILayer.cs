/*
 * Scene-level UI container that other code finds by GameObject name, because Awake renames its
 * object to CONTAINER_NAME. It keeps a count of open modals and keeps the shared modal canvas
 * active while that count is above zero. Each modal decrements the count through its LoseFocus
 * event. It also owns a back button that swaps between build scenes 0 and 1, and a rotation gizmo
 * that is created on first access.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace CYDAVIK.Core.V1.UI
{
	public class UILayer : MonoBehaviour
	{
		public static readonly string CONTAINER_NAME = "UILayer";

        [SerializeField]
        private GameObject m_modalCanvas;       
		[SerializeField]
		private Button m_backButton;
     
		public GameObject modalCanvas {
			get{ return m_modalCanvas; }
		}
        public RotationGizmo rotationGizmo { 
            get {
              
                if (m_rotationGizmo == null)
                {
                    m_rotationGizmo = RotationGizmo.Create();
                }
               
                return m_rotationGizmo; 
            } 
        }
        protected RotationGizmo m_rotationGizmo;
			
		public static UILayer Find()
		{
			// Returns null if no object has that name yet, for example before any UILayer's Awake
			// has run.
			GameObject go = GameObject.Find(CONTAINER_NAME);
			UILayer layer = null;
			if(go!=null)
			{
				layer = go.GetComponent<UILayer>();
			}
			return layer;
		}

		/// <summary>
		/// Number of modals shown but not yet unfocused; ShowModal increments it and OnModalDisable
		/// decrements it.
		/// </summary>
		private int m_modalWindowsCounter;
		public void ShowModal(Modal modal)
		{
			m_modalCanvas.SetActive(true);
			m_modalWindowsCounter++;	
			modal.LoseFocus+=OnModalDisable;
		}

		public void ShowModal(Modal modal,float delay)
		{
			StartCoroutine(ModalDelay(delay,modal,ShowModal));
		}

		/// <summary>
		/// Waits t seconds, then calls modal.Show and passes the modal to action, which is
		/// ShowModal when called from the delayed overload. A null action skips both steps.
		/// </summary>
		public IEnumerator ModalDelay(float t,Modal modal,Action<Modal> action) {
		yield return new WaitForSeconds(t);
		if(action != null)
			{
				modal.Show();
				action(modal);
			}
		}
			
		public void SetBackButtonTexture(Texture2D tex)
		{
			if(m_backButton == null || m_backButton.image == null) return;
			if(m_backButton.image.sprite != null)
			{
				DestroyImmediate(m_backButton.image.sprite.texture);
				DestroyImmediate(m_backButton.image.sprite);
			}
			// Before this, the old sprite and its texture were destroyed at once so they are not
			// left behind. The new sprite covers the whole texture with its pivot at the
			// bottom-left corner (Vector2.zero).
			m_backButton.image.sprite = Sprite.Create(tex,new Rect(0,0,tex.width,tex.height),Vector2.zero);	
			m_backButton.image.sprite.name = "backbuttonsprite";
		}

		private void Awake()
		{
			if(m_backButton != null)
			{
				m_backButton.onClick.AddListener(OnClick);
			}

			gameObject.name = CONTAINER_NAME;
			m_modalCanvas.SetActive(false);
		}

		void OnClick()
		{
			// Scene 0 leads to scene 1 and scene 1 leads to scene 0; any other build index does
			// nothing.
			if(SceneManager.GetActiveScene().buildIndex == 0)
			{
				SceneManager.LoadScene(1);
			}
			
			if(SceneManager.GetActiveScene().buildIndex == 1)
			{
				SceneManager.LoadScene(0);
			}
		}

		private void OnModalDisable()
		{
			// Pre-decrement, then compare. With two modals open, the first one losing focus leaves
			// 1, so the canvas stays active; the second leaves 0, so it is hidden.
			m_modalCanvas.SetActive((--m_modalWindowsCounter) > 0);
		}
	}
}
