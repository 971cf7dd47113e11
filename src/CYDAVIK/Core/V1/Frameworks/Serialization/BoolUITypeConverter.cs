/*
 * Maps a bool model property to a Unity UI Toggle and back. CreateComponent adds a Toggle.
 * SetGameObjectByModelObject copies the property into that Toggle's isOn and looks only on the
 * object itself. SetModelObjectByGameObject reads isOn back and can also pick a Toggle from the
 * children. Both directions log an error and return false when they find no Toggle.
 */
using System;
using System.Reflection;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using UnityEngine;
using UnityEngine.UI;

namespace CYDAVIK.Core.V1.Frameworks.Serialization
{
    public class BoolUITypeConverter:CustomUITypeConverter
    {

        public BoolUITypeConverter():base()
        {

        }

        public override bool CreateComponent (GameObject gameObject, SerializableObject modelObject, PropertyInfo propertyInfo, object typeConvertorParam)
        {
            gameObject.AddComponent<Toggle>();
            return true;
        }

        public override bool SetGameObjectByModelObject (GameObject gameObject, SerializableObject modelObject, PropertyInfo propertyInfo, object typeConvertorParam)
        {
            // The unboxing cast throws if the property is not a bool or its value is null, so only
            // bool properties belong here.
            bool value = (bool)propertyInfo.GetValue(modelObject,null);
            Toggle uiElement =  gameObject.GetComponent<Toggle>();
            if(uiElement == null) {
                Debug.LogError("Property with type "+propertyInfo.PropertyType+" require component Toggle in gameObject.name="+gameObject.name);
                return false;
            }
            uiElement.isOn = value;
            return true;
        }

        public override bool SetModelObjectByGameObject (GameObject gameObject, SerializableObject modelObject, PropertyInfo propertyInfo, object typeConvertorParam)
        {
            Toggle uiElement =  gameObject.GetComponent<Toggle>();
            // Unlike the model-to-UI direction, reading back falls back to searching the whole
            // hierarchy when the object itself has no Toggle.
            if(uiElement == null) {
                // try to find in children
                Toggle[] ctrls = gameObject.GetComponentsInChildren<Toggle>();
                // Every child is checked and later matches overwrite earlier ones, so the last
                // matching Toggle in hierarchy order wins.
                foreach(Toggle ctrl in ctrls)
                {
                    if(ctrl.name == "ToggleCorrect" || ctrl.name.ToLower().StartsWith("correct"))
                        uiElement = ctrl;
                    // A string converter parameter selects a child Toggle by exact name, for
                    // objects holding several toggles.
                    if(typeConvertorParam != null && (typeConvertorParam is string) && (typeConvertorParam as string) == ctrl.name)
                        uiElement = ctrl;
                }
                // If no name matched, the first Toggle found is used, so a single unnamed Toggle
                // still works.
                if(uiElement == null && ctrls.Length > 0)
                    uiElement = ctrls[0];
            }
            if(uiElement == null) {
                Debug.LogError("Property with type "+propertyInfo.PropertyType+" require component Toggle in gameObject.name="+gameObject.name);
                return false;
            }
            propertyInfo.SetValue(modelObject,uiElement.isOn,null);
            return true;
        }

       
    }
}
