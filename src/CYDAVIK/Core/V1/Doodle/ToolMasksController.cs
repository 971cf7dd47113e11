/*
 * Scene-wide holder for doodle tool masks. One GameObject named ToolMasksController carries this
 * component; Create makes it on demand and Find looks it up by name. Initialize wraps each
 * supplied texture in a TextureFillInfo inside a fresh container and stores the opacity mask, and
 * the two read-only properties return them. Both properties stay null until Initialize(textures,
 * opacityMask) runs, because the parameterless overload does nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle {
	public class ToolMasksController : MonoBehaviour {
		private const string CONTAINER_NAME = "ToolMasksController";
		public const string TOOL_MASKS_BUNDLE_ID = "toolmasks";
		public const string TOOL_MASKS_INSIDE_JSON = "toolMasks";
		
		private TextureFillInfoContainer m_masksTextures;
		private Texture2D m_opacityMask = null;
		
		public TextureFillInfoContainer maskTextures {
			get {
				return m_masksTextures;
			}
		}
		
		public Texture2D opacityMask {
			get {
				return m_opacityMask;
			}
		}
		
		/// <summary>
		/// Reuses the existing container object when there is one, so repeated calls return the
		/// same component.
		/// </summary>
		public static ToolMasksController Create() {
			ToolMasksController controller = Find();
			if (controller == null) {
				GameObject go = new GameObject();
				go.name = CONTAINER_NAME;
				controller = go.AddComponent<ToolMasksController>();
			}
			return controller;
		}
		
		public static ToolMasksController Find() {
			// GameObject.Find matches by name and only finds active objects. A found object
			// without this component still yields null.
			GameObject go = GameObject.Find(CONTAINER_NAME);
			ToolMasksController controller = null;
			if (go != null) {
				controller = go.GetComponent<ToolMasksController>();
			} else {
				Debug.LogWarning("ToolMasksController not created! Create it using Create method");
			}
			return controller;
		}

		[System.Obsolete("You should not use this initialize anymore. This class should not contain references to other git repositories. Right now, this method does nothing. It was kept to avoid compiler errors. Use Initialize(List<string> toolMasksNames, List<Texture2D> textures, Texture2D opacityMask) instead.")]
		public void Initialize() {
		}
		
		/// <summary>
		/// Each call replaces the previous container. textures must not be null; an empty list
		/// gives an empty container.
		/// </summary>
		public void Initialize(List<Texture2D> textures, Texture2D opacityMask) {
			m_masksTextures = new TextureFillInfoContainer();
			
			int count = textures.Count;
			
			// Numbering starts at 1: textures[0] becomes entry 1 and textures[1] entry 2, and
			// every entry is unrotated.
			for (int i = 0; i < count; ++i) {
				Texture2D texture = textures[i];
				
				// textures[i..count] will be added as 'TextureFillInfo' to our container
				m_masksTextures.Add(new TextureFillInfo(i + 1, FillingTextureRotation.NO_ROTATION, texture));
			}
			
			// set our opacity mask
			m_opacityMask = opacityMask;
		}
	}
}
