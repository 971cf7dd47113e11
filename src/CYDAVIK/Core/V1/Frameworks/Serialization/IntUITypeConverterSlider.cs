/*
 * Binds an int model property to a UI Slider, so the value can be edited by dragging. Both
 * directions use the Slider on the object, or else the first one found in its children. When going
 * from model to UI, the slider's range comes from a Point converter parameter, or defaults to
 * 0–100. When going back, the slider value is truncated to an int and written to the property.
 */
using System.Reflection;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CYDAVIK.Core.V1.Frameworks.Serialization
{
    public class IntUITypeConverterSlider:CustomUITypeConverter
    {

        public IntUITypeConverterSlider():base()
        {

        }

        public override bool CreateComponent (GameObject gameObject, SerializableObject modelObject, PropertyInfo propertyInfo, object typeConvertorParam)
        {
            gameObject.AddComponent<Slider>();
            return true;
        }

        public override bool SetGameObjectByModelObject (GameObject gameObject, SerializableObject modelObject, PropertyInfo propertyInfo, object typeConvertorParam)
        {
            // The unboxing cast throws if the property is not an int or is null.
            int value = (int)propertyInfo.GetValue(modelObject,null);
            Slider uiSliderElement = gameObject.GetComponent<Slider>();
            if(uiSliderElement == null)
            {
                uiSliderElement = gameObject.GetComponentInChildren<Slider>();
            }
            if(uiSliderElement == null)
            {
                Debug.LogError("Property with type "+propertyInfo.PropertyType+" require component Slider in gameObject.name="+gameObject.name+" property name = "+ propertyInfo.Name);
                return false;
            }
            // Without a Point parameter, the range falls back to 0–100 with a warning. With one, x
            // is the minimum and y the maximum.
            if(!(typeConvertorParam is Point))
            {
                Debug.LogWarning("[WARNING]:  default value min= 0, max= 100 will be set for slider in IntUITypeConverterSlider require for type"+propertyInfo.PropertyType+" require Point Param"+gameObject.name+" property name = "+ propertyInfo.Name + string.Empty);
                uiSliderElement.minValue = 0;
                uiSliderElement.maxValue = 100;
            }
            else
            {
                Point sliderMinMax = (Point)typeConvertorParam;
                uiSliderElement.minValue = sliderMinMax.x;
                uiSliderElement.maxValue = sliderMinMax.y;
            }
            // The value is assigned after the range, so the Slider clamps it to the new bounds.
            // For example, with Point(10,50) a model value of 75 shows as 50.
            uiSliderElement.value = value;
            return true;
        }

        public override bool SetModelObjectByGameObject (GameObject gameObject, SerializableObject modelObject, PropertyInfo propertyInfo, object typeConvertorParam)
        {
            Slider uiSliderElement = gameObject.GetComponent<Slider>();
            if(uiSliderElement == null)
            {
                uiSliderElement = gameObject.GetComponentInChildren<Slider>();
            }
            if(uiSliderElement == null) {
                Debug.LogError("Property with type "+propertyInfo.PropertyType+" require component Text in gameObject.name="+gameObject.name);
                return false;
            }
            // The cast truncates toward zero, so a non-whole slider value of 3.7 is stored as 3.
            propertyInfo.SetValue(modelObject,(int)uiSliderElement.value,null);
            return true;
        }

       
    }
}
