/*
 * Shows an int model property as text in a legacy UI Text or a TextMeshProUGUI, and parses it
 * back. Writing to the UI checks only the object itself, preferring Text over TextMeshProUGUI.
 * Reading back also searches child Text components, and parses the text with ViewExtensions.ToInt.
 * Both directions log an error and return false when no text component is found.
 */
using System.Reflection;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CYDAVIK.Core.V1.Frameworks.Serialization
{
    public class IntUITypeConverter:CustomUITypeConverter
    {

        public IntUITypeConverter():base()
        {

        }

        public override bool CreateComponent (GameObject gameObject, SerializableObject modelObject, PropertyInfo propertyInfo, object typeConvertorParam)
        {
            // Creation always adds a legacy Text, never a TextMeshProUGUI.
            gameObject.AddComponent<Text>();
            return true;
        }

        public override bool SetGameObjectByModelObject (GameObject gameObject, SerializableObject modelObject, PropertyInfo propertyInfo, object typeConvertorParam)
        {
            // The value goes through ToString on the boxed object instead of a cast, so a null
            // value gives null text instead of throwing.
            object rawValue = propertyInfo.GetValue(modelObject,null);
            string value = rawValue != null ? rawValue.ToString() : null;
            Text uiTextElement = gameObject.GetComponent<Text>();
            // TextMeshProUGUI is tried only when the object has no legacy Text.
            if(uiTextElement == null)
            {
                TextMeshProUGUI textMeshUIElement = gameObject.GetComponent<TextMeshProUGUI>();
                if(textMeshUIElement == null) {
                    Debug.LogError("Property with type "+propertyInfo.PropertyType+" require component Text or TextMeshPro in gameObject.name="+gameObject.name);
                    return false;
                }
                else
                {
                    textMeshUIElement.text = value;
                }
            }
            else
                uiTextElement.text = value;
            return true;
        }

        public override bool SetModelObjectByGameObject (GameObject gameObject, SerializableObject modelObject, PropertyInfo propertyInfo, object typeConvertorParam)
        {
            Text uiTextElement = gameObject.GetComponent<Text>();
            if(uiTextElement == null) {
                // GetComponentsInChildren also covers the object itself, but by this point the
                // object has no Text, so only descendants can match.
                Text[] textElements = gameObject.GetComponentsInChildren<Text>();
                foreach(Text textElement in textElements)
                {
                    // Later matches overwrite earlier ones, so the last child named "Text", "text"
                    // or "target" wins. Without any such match, the first Text found is used.
                    if(textElement.name == "Text" || textElement.name == "text" || textElement.name == "target")
                        uiTextElement = textElement;
                }
                if(uiTextElement == null && textElements.Length > 0)
                    uiTextElement = textElements[0];
            }
            // TextMeshProUGUI is checked only on the object itself, and only when no legacy Text
            // exists anywhere in the hierarchy.
            if(uiTextElement == null) {
                TextMeshProUGUI textMeshUIElement = gameObject.GetComponent<TextMeshProUGUI>();
                if(textMeshUIElement == null) {
                    Debug.LogError("Property with type "+propertyInfo.PropertyType+" require component Text or TextMeshPro in gameObject.name="+gameObject.name);
                    return false;
                }
                else
                {
                    string textMeshValue = textMeshUIElement.text;
                    // The text is turned into the int through ViewExtensions.ToInt, the same path
                    // the legacy Text branch uses below.
                    propertyInfo.SetValue(modelObject,ViewExtensions.ToInt(textMeshValue),null);
                    return true;
                }
            }

            string value = uiTextElement.text;
            propertyInfo.SetValue(modelObject,ViewExtensions.ToInt(value),null);
            return true;
        }

       
    }
}
