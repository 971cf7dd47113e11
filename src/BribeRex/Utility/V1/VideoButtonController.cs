/*
 * Drives one video tile. Awake finds the child label, the favorite markers and the particle
 * animation, sends clicks to the voice-over, and plays the Show animation after m_showDelay.
 * Assigning video fills the thumbnail, label and voice-over. FavoriteOn and FavoriteOff switch the
 * markers and raise OnFavoriteToggle with the tile's video; EnableFavorites sets the on state
 * without the event or particles.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using static BribeRex.Scene.V1.VideoContent;

namespace BribeRex.Utility.V1
{
	/// <summary>
	/// With ExecuteInEditMode, Awake and its child lookups also run in the editor.
	/// </summary>
	[ExecuteInEditMode]
	public class VideoButtonController : MonoBehaviour
	{
		public delegate void FavoriteToggle(Video video, bool isFavorite);
		public event FavoriteToggle OnFavoriteToggle;

		public float					m_showDelay;

		Animator 						m_animator;
		AudioClip 						m_voiceOver;

		public bool						m_isFavorite;
		GameObject						m_favoriteOn;
		GameObject						m_favoriteOff;

		bool 							m_voiceOverEnabled = true;
		Text 							m_label;
		Video							m_video;


		Button 							m_button;

		ParticleAnimation				m_favoriteParticleAnimation;

		/// <summary>
		/// The setter needs Awake to have run, because m_label is found there. It uses the first
		/// Image found in this object or its children.
		/// </summary>
		public Video video
		{
			get
			{
				return m_video;
			}
			set
			{
				m_video = value;
				Image img = GetComponentInChildren<Image>();

				img.sprite = value.thumbnail;
				m_voiceOver = value.voiceOver;
				m_label.text = value.title;
			}
		}

		public Color labelColor
		{
			get
			{
				return m_label.color;
			}

			set
			{
				m_label.color = value;
			}

		}

		public bool voiceOverEnabled
		{
			get
			{
				return m_voiceOverEnabled;
			}

			set
			{
				m_voiceOverEnabled = value;
			}

		}

		void Awake()
		{
			this.m_animator = this.GetComponent<Animator>();
			// These child paths must exist: FindChild returns null for a missing path, and reading
			// .gameObject from it throws.
			this.m_label = this.transform.FindChild("Thumbnail/Label").gameObject.GetComponent<Text>();
				
			this.m_button = this.GetComponent<Button>();
			this.m_button.onClick.AddListener(this.PressUp);

			this.m_favoriteOn = this.transform.FindChild("FavoriteOn").gameObject;
			this.m_favoriteOff = this.transform.FindChild("FavoriteOff").gameObject;
			this.m_favoriteParticleAnimation = m_favoriteOn.GetComponent<ParticleAnimation>();


            // The serialized flag decides whether the on marker starts visible; the off marker
            // always starts hidden.
            if(!m_isFavorite)
            {
                this.m_favoriteOn.SetActive (false);
            }

            this.m_favoriteOff.SetActive (false);

			this.Show(this.m_showDelay);
		}

		public void EnableFavorites()
		{
			m_isFavorite = true;

			// The null checks let this run before Awake has found the markers; the flag is still
			// set, so Awake then keeps the on marker visible.
			if(m_favoriteOn != null)
			{
				m_favoriteOn.SetActive(true);
			}

			if (m_favoriteOff != null)
			{
				m_favoriteOff.SetActive(false);
			}
		}

		public void FavoriteOn()
		{
			m_isFavorite = true;
			this.m_favoriteOn.SetActive(true);
			this.m_favoriteOff.SetActive(false);
			// Particles play only on an explicit favorite, not when EnableFavorites restores the
			// state.
			m_favoriteParticleAnimation.StartParticles(0.5f);

			if (this.OnFavoriteToggle != null)
			{
				OnFavoriteToggle(m_video, m_isFavorite);
			}
		}

		public void FavoriteOff()
		{
			m_isFavorite = false;
			this.m_favoriteOn.SetActive(false);
			this.m_favoriteOff.SetActive(true);

			if (this.OnFavoriteToggle != null)
			{
				OnFavoriteToggle(m_video, m_isFavorite);
			}
		}

		public void PressDown()
		{
		}

		public void PressUp()
		{
            // The voice-over plays only when a video with a clip was assigned and playback has not
            // been turned off through voiceOverEnabled.
            if(this.m_voiceOver != null && m_voiceOverEnabled)
            {
                TransitionManager.PlayVoiceOver(this.m_voiceOver);
            }
		}

		public void Show(float delay)
		{
			this.StartCoroutine(this.ShowInternal(delay));
		}

		IEnumerator ShowInternal(float delay)
		{
			yield return new WaitForSeconds(delay);
			this.m_animator.SetTrigger("Show");
		}

		public void Hide(float delay)
		{
			this.StartCoroutine(this.HideInternal(delay));
		}

		IEnumerator HideInternal(float delay)
		{
			yield return new WaitForSeconds(delay);
			this.m_animator.SetTrigger("Hide");
		}

	}
}
