/*
 * Binds a string property of a model object to a UI text component. CreateComponent adds a legacy
 * Text component. Model-to-view writes the localized form of the value, while view-to-model copies
 * the displayed text back unchanged. Both directions try Text first, then TextMeshProUGUI, and
 * return false with a log when neither exists.
 */
using UnityEngine;
using UnityEngine.UI;
using Core.Localization.LinguaFranca.Runtime;
using TMPro;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using System.Reflection;

namespace CYDAVIK.Core.V1.Frameworks.Serialization
{
    public class StringUITypeConverter : CustomUITypeConverter
    {
        public StringUITypeConverter()
        { }

        public override bool CreateComponent(GameObject gameObject, SerializableObject modelObject, PropertyInfo propertyInfo, object typeConvertorParam)
        {
            gameObject.AddComponent<Text>();
            return true;
        }

        public override bool SetGameObjectByModelObject(GameObject gameObject, SerializableObject modelObject, PropertyInfo propertyInfo, object typeConvertorParam)
        {
            // The "as" cast gives null when the property is not a string, and that null is what
            // gets localized.
            string text = propertyInfo.GetValue(modelObject, null) as string;
            string localizedText = TranslationInterpreter.instance.LocalizeString(text);

            Text textComponent = gameObject.GetComponent<Text>();
            if (textComponent == null)
            {
                TextMeshProUGUI textMeshProUguiComponent = gameObject.GetComponent<TextMeshProUGUI>();
                if (textMeshProUguiComponent == null)
                {
                    Debug.LogError("Property with type " + propertyInfo.PropertyType + " require component Text or TextMeshPro in gameObject.name=" + gameObject.name);
                    return false;
                }
                textMeshProUguiComponent.text = localizedText;
                return true;
            }
            textComponent.text = localizedText;
            return true;
        }

        /// <summary>
        /// Reads the displayed text, which after SetGameObjectByModelObject is already localized,
        /// so a round trip stores the translated string instead of the original value.
        /// </summary>
        public override bool SetModelObjectByGameObject(GameObject gameObject, SerializableObject modelObject, PropertyInfo propertyInfo, object typeConvertorParam)
        {
            Text textComponent = gameObject.GetComponent<Text>();
            if (textComponent == null)
            {
                TextMeshProUGUI textMeshProUguiComponent = gameObject.GetComponent<TextMeshProUGUI>();
                if (textMeshProUguiComponent == null)
                {
                    Debug.LogError("Property with type " + propertyInfo.PropertyType + " require component Text or TextMeshPro in gameObject.name=" + gameObject.name);
                    return false;
                }
                propertyInfo.SetValue(modelObject, textMeshProUguiComponent.text, null);
                return true;
            }
            propertyInfo.SetValue(modelObject, textComponent.text, null);
            return true;
        }
    }
}
