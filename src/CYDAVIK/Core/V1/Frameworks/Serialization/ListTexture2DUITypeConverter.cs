/*
 * Binds a List<Texture2D> model property to the Image components under a GameObject, showing one
 * texture per Image. Textures are wrapped in sprites and assigned in order. Extra textures are
 * dropped and extra Images are deactivated. The reverse direction reads a single texture from the
 * object's own Image and stores it as a one-element list.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using UnityEngine;
using UnityEngine.UI;

namespace CYDAVIK.Core.V1.Frameworks.Serialization
{
    public class ListTexture2DUITypeConverter:CustomUITypeConverter
    {

        public ListTexture2DUITypeConverter():base()
        {

        }

        public override bool CreateComponent (GameObject gameObject, SerializableObject modelObject, PropertyInfo propertyInfo, object typeConvertorParam)
        {
            Debug.LogWarning("Not sure that list of texture can be correctly shown by this way");
            // Only one Image is created, so a newly created object can show at most one texture
            // from the list.
            gameObject.AddComponent<Image>();
            return true;
        }

        public override bool SetGameObjectByModelObject (GameObject gameObject, SerializableObject modelObject, PropertyInfo propertyInfo, object typeConvertorParam)
        {
            List<Texture2D> value = propertyInfo.GetValue(modelObject,null) as List<Texture2D>;
            // A null value, or a property that is not a List<Texture2D>, leaves the UI untouched
            // and still reports success.
            if(value == null)
                return true;
            // The search includes the object's own Image as well as its descendants, in hierarchy
            // order.
            Image[] uiImages = gameObject.GetComponentsInChildren<Image>();
            if(uiImages.Length == 0) {
                Debug.LogError("Property with type "+propertyInfo.PropertyType+" require component Image in gameObject.name="+gameObject.name);
                return false;
            }
            int itemIndex = 0;
            // Textures beyond the Image count are logged and skipped. For example, 5 textures with
            // 3 Images leaves 2 unshown.
            if(uiImages.Length < value.Count)
            {
                Debug.LogError(" Model object has to many texure2d in list than component images in children in game object(so "+(value.Count - uiImages.Length)+" image will be igored) model object type"+ modelObject +"Property with type "+propertyInfo.PropertyType+" require component Image in gameObject.name="+gameObject.name);
            }
            // The Image at position i gets texture i. With 3 Images and 2 textures, the third
            // Image is deactivated.
            foreach(Image image in uiImages)
            {
                if(itemIndex<value.Count)
                {
                    // The sprite covers the whole texture and uses a centred pivot. It takes the
                    // texture's name so it can be identified later.
                    Rect rec = new Rect(0, 0, value[itemIndex].width, value[itemIndex].height);
                    image.sprite =Sprite.Create(value[itemIndex],rec,new Vector2(0.5f,0.5f));
                    image.sprite.name = value[itemIndex].name;
                }
                else
                {
                    image.gameObject.SetActive(false);
                }
                itemIndex++;
                
            }
            return true;
        }

        public override bool SetModelObjectByGameObject (GameObject gameObject, SerializableObject modelObject, PropertyInfo propertyInfo, object typeConvertorParam)
        {
            // Only the object's own Image is read, not the children, so this does not reverse the
            // multi-image mapping above.
            Image uiTextElement = gameObject.GetComponent<Image>();
            if(uiTextElement == null) {
                Debug.LogError("Property with type "+propertyInfo.PropertyType+" require component Image in gameObject.name="+gameObject.name);
                return false;
            }
            // The as-cast yields null when the Image's mainTexture is not a Texture2D, and the
            // list then holds a single null entry.
            Texture2D texture2D = uiTextElement.mainTexture as Texture2D;
            propertyInfo.SetValue(modelObject,new List<Texture2D>() { texture2D },null);
            return true;
        }
    }
}
