/*
 * Binds a Texture2D property to a UI Image. CreateComponent adds the Image, model-to-view wraps
 * the texture in a sprite, and view-to-model reads the texture back from the Image.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Reflection;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Frameworks.Serialization{
	public class Texture2DUITypeConverter : CustomUITypeConverter
	{
		public Texture2DUITypeConverter() 
		{}

		public override bool CreateComponent(GameObject gameObject, SerializableObject modelObject, PropertyInfo propertyInfo, object typeConvertorParam)
		{
			gameObject.AddComponent<Image>();
			return true;
		}

		public override bool SetGameObjectByModelObject(GameObject gameObject, SerializableObject modelObject, PropertyInfo propertyInfo, object typeConvertorParam)
		{
			UnityEngine.Texture2D tex = propertyInfo.GetValue(modelObject, null) as Texture2D;
			// A null texture counts as success and leaves the Image as it is.
			if (tex == null)
			{
				return true;
			}
			Image img = gameObject.GetComponent<Image>();
			if (img == null)
			{
				Debug.LogError("Property with type "+propertyInfo.PropertyType+" require component Image in gameObject.name=" + gameObject.name);
				return false;
			}
			// The sprite covers the whole texture with a centered pivot, so a 256x128 texture
			// gives rect (0,0,256,128) and pivot (0.5,0.5).
			Rect rect = new Rect(0, 0, tex.width, tex.height);
			img.sprite = Sprite.Create(tex, rect, new Vector2(0.5f, 0.5f));
			img.sprite.name = tex.name;
			return true;
		}
		public override bool SetModelObjectByGameObject(GameObject gameObject, SerializableObject modelObject, PropertyInfo propertyInfo, object typeConvertorParam)
		{
			Image img = gameObject.GetComponent<Image>();
			if (img == null)
			{
				Debug.LogError("Property with type "+propertyInfo.PropertyType+" require component Image in gameObject.name=" + gameObject.name);
				return false;
			}
			// The "as" cast gives null when the Image's mainTexture is not a Texture2D, and that
			// null is stored in the property.
			Texture2D txt = img.mainTexture as Texture2D;
			propertyInfo.SetValue(modelObject, txt, null);
			return true;
		}
	}
}
