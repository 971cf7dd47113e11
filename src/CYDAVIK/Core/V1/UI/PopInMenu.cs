/*
 * Base class for menus that slide in and out. Show and Hide look up a direction-specific hook from
 * m_inDirection or m_outDirection, and subclasses override those hooks to do the actual motion.
 * Awake connects the close button to Hide, and looks for a child named CloseButton when none was
 * assigned in the Inspector. The direction fields are read when Show or Hide runs, and
 * m_isCloseButtonRequired is read in the base Awake, so subclasses must set them before those
 * calls.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CYDAVIK.Core.V1.UI
{
	public abstract class PopInMenu : MonoBehaviour
	{
	    private const string CLOSE_BUTTON_NAME = "CloseButton";
	    
        /// <summary>
        /// Only the IN_ values have meaning for m_inDirection and only the OUT_ values for
        /// m_outDirection; TweenIn and TweenOut silently do nothing for any other value.
        /// </summary>
        public enum Direction
        {
            IN_FROM_TOP,
            IN_FROM_BOTTOM,
            IN_FROM_LEFT,
            IN_FROM_RIGHT,
            OUT_TO_TOP,
            OUT_TO_BOTTOM,
            OUT_TO_LEFT,
            OUT_TO_RIGHT,   
        };
        
        [SerializeField] protected Button m_closeButton;
        protected Direction m_inDirection;
        protected Direction m_outDirection;
        protected System.Action CompleteInTween;
        protected System.Action CompleteOutTween;
        protected bool m_isInitialized;
        protected bool m_isCloseButtonRequired;

        /// <summary>
        /// Subclasses overriding Awake should call base.Awake so the close button gets connected.
        /// If a child is found but has no Button component, this logs an error and adds no
        /// listener. A missing child is an error only when m_isCloseButtonRequired is true;
        /// otherwise the menu simply has no close button.
        /// </summary>
        protected virtual void Awake()
        {
            if (m_closeButton == null)
            {
                Transform closeButton = transform.FindChild(CLOSE_BUTTON_NAME);
                
                if (closeButton != null)
                {
                    m_closeButton = closeButton.GetComponent<Button>();
                    
                    if (m_closeButton == null)
                    {
                        Debug.LogError("Close button is set to required, but there was no button found on the game object.");
                        return;
                    }
                }
                else if (m_isCloseButtonRequired)
                {
                    Debug.LogError("Close button is set to required, but was not assigned for found as a child.");
                    return;
                }
            }

            if (m_closeButton != null)
            {
                // Hide is virtual, so a subclass override of Hide also decides what the close
                // button does.
                m_closeButton.onClick.AddListener(Hide);
            }
        }
        
		/// <summary>
		/// Dispatch only: the base hooks are empty, so nothing moves unless the subclass overrides
		/// the matching InFrom method.
		/// </summary>
		protected void TweenIn()
		{            
            switch (m_inDirection)
            {                
                case Direction.IN_FROM_BOTTOM:
                    InFromBottom();
                    break;
                case Direction.IN_FROM_TOP:
                    InFromTop();
                    break;
                case Direction.IN_FROM_LEFT:
                    InFromLeft();
                    break;
                case Direction.IN_FROM_RIGHT:
                    InFromRight();
                    break;
            }
		}
        
		protected void TweenOut()
		{
            switch (m_outDirection)
            {                
                case Direction.OUT_TO_BOTTOM:
                    OutToBottom();
                    break;
                case Direction.OUT_TO_TOP:
                    OutToTop();
                    break;
                case Direction.OUT_TO_LEFT:
                    OutToLeft();
                    break;
                case Direction.OUT_TO_RIGHT:
                    OutToRight();
                    break;
            }
		}

        #region Tweening Functions
        /// <summary>
        /// Overridable entry points; an override that still wants the movement should call base so
        /// the direction dispatch runs.
        /// </summary>
        public virtual void Show()
        {
            TweenIn();
        }

        public virtual void Hide()
        {
            TweenOut();
        }
        
        public virtual void Kill()
        {

        }

        /// <summary>
        /// Empty defaults, so a subclass overrides only the directions it supports.
        /// </summary>
        protected virtual void InFromTop() { }
        protected virtual void InFromBottom() { }
        protected virtual void InFromLeft() { }
        protected virtual void InFromRight() { }
        protected virtual void OutToTop() { }
        protected virtual void OutToBottom() { }
        protected virtual void OutToLeft() { }
        protected virtual void OutToRight() { }
        #endregion Tweening Functions
	}
}
