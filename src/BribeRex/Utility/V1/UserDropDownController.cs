/*
 * Fills a Dropdown with one option per saved user, each with a sprite made from that user's
 * profile picture, and shows the active user's picture in a child "Image". With one option or
 * fewer, the arrow is hidden and the dropdown is disabled. Update raises m_openClose when the
 * number of child objects changes, treating a child named "Dropdown List" as the open state, and
 * plays a voice-over when it opens.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

namespace BribeRex.Utility.V1
{
	public class UserDropDownController : MonoBehaviour
	{

		[Serializable]
		public class DropdownEvent : UnityEngine.Events.UnityEvent<bool> { }

		public DropdownEvent m_openClose;
		public AudioClip m_openAudioClip;

		private Dropdown m_dropDown;
		private RawImage m_image;
		private int m_childObjectCount = 0;
		/// <summary>
		/// Sprites this component created, destroyed on each refresh so repeated refreshes do not
		/// pile them up.
		/// </summary>
		private List<Sprite> m_sprites = new List<Sprite>();

		void Start()
		{
			m_dropDown = GetComponent<Dropdown>();
			m_image = transform.FindChild("Image").gameObject.GetComponent<RawImage>();

			if (m_dropDown != null)
			{
				m_dropDown.onValueChanged.AddListener(OnValueChanged);
			}

			// RefreshUsers does nothing until m_dropDown is set here, so calls that run before
			// Start leave the options unchanged.
			RefreshUsers();
		}

		public void RefreshUsers()
		{
			if (m_dropDown != null)
			{
				// Removing the listener before adding it keeps a single registration however often
				// refreshes run.
				m_dropDown.onValueChanged.RemoveListener(OnValueChanged);
				m_dropDown.onValueChanged.AddListener(OnValueChanged);
				List<Dropdown.OptionData> list = new List<Dropdown.OptionData>();
				foreach (Sprite old in m_sprites)
				{
					Destroy(old);
				}
				m_sprites.Clear();
				foreach (SaveData.UserData ud in SaveData.allUsers)
				{
					int width = ud.profilePicture.width;
					int height = ud.profilePicture.height;
					Sprite sprite = Sprite.Create(ud.profilePicture, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
					m_sprites.Add(sprite);
					list.Add(new Dropdown.OptionData(ud.name, sprite));
				}
				m_dropDown.options = list;
				// The model is rebuilt, so the active index and picture are set again from
				// SaveData.
				m_dropDown.value = SaveData.activeUserIndex;
				m_image.texture = SaveData.activeUser.profilePicture;
				RefreshInteractivityState();
			}
		}

		void RefreshInteractivityState()
		{
			// Hide the Decorator if the dropdown is disabled
			Transform t = m_dropDown.transform.FindChild("Label");
			if (t != null)
			{
				t = t.FindChild("Arrow");
				if (t != null)
				{
					GameObject g = t.gameObject;
					if (m_dropDown.options.Count > 1)
					{
						g.SetActive(true);
						m_dropDown.interactable = true;
					}
					else
					{
						g.SetActive(false);
						m_dropDown.interactable = false;
					}
				}
			}
		}

		void Update()
		{
			// Discover dropdown box opening and closing
			if (transform.childCount != m_childObjectCount)
			{
				bool open = (transform.FindChild("Dropdown List") != null);

				if (m_openClose != null)
				{
					m_openClose.Invoke(open);
				}

				if (open)
				{
					TransitionManager.PlayVoiceOver(m_openAudioClip);
				}

				m_childObjectCount = transform.childCount;
			}
		}


		public void OnValueChanged(int value)
		{
			// value must be a valid index into SaveData.allUsers.
			m_image.texture = SaveData.allUsers[value].profilePicture;
		}

		public void HideElementInItem(int item, string name)
		{
			var itemList = transform.FindChild("Dropdown List/Viewport/Content");
			string itemName = "Item " + item;
			foreach (Transform tc in itemList)
			{
				// Stops at the first child whose name begins with the prefix, and hides only its
				// child with the given name.
				if (tc.name.StartsWith(itemName))
				{
					var divider = tc.FindChild(name);
					if (divider != null)
					{
						divider.gameObject.SetActive(false);
					}
					break;
				}
			}
		}
	}
}
