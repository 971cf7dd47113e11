/*
 * Walks a UI hierarchy one frame after start and, for each Image with a sprite, asks LoadTexture
 * for a texture by the sprite's texture name; a non-null result gets wrapped in a new centre-pivot
 * sprite.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace CYDAVIK.Core.V1.UI
{
	public class TextureSwap : MonoBehaviour 
	{
		private AssetBundle bundle;
		
		private IEnumerator Start()
		{
			// Yields once, so the sweep runs a frame after Start instead of during it.
			yield return null;
			TextureSweep(transform);
		}

		void TextureSweep(Transform t)
		{
			Image i = t.GetComponent<Image>();
			if (i != null && i.sprite != null)
			{
				Texture2D tex = LoadTexture(i.sprite.texture.name);
				if (tex != null)
				{
					i.sprite = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
				}
			}
			
			// Recurses into every child, so the whole subtree under this transform is visited
			// depth-first.
			foreach (Transform tt in t)
			  TextureSweep(tt);
			
			return;
		}

		Texture2D LoadTexture(string n)
		{
			return null;
		}
	}
}
