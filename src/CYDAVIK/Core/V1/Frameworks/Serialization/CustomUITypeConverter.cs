/*
 * Base UI converter that binds one model property to a GameObject's UI. It is called in three
 * steps: create the component, push the model value into the UI, and pull the UI value back into
 * the model. Each step returns false on failure.
 */
using System.Reflection;
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using UnityEngine.UI;

namespace CYDAVIK.Core.V1.Frameworks.Serialization
{
    /// <summary>
    /// Subclasses override all three methods. The default versions only log a warning.
    /// </summary>
    public class CustomUITypeConverter
    {
        public CustomUITypeConverter()
        {
        }

        /// <summary>
        /// Returns true after warning, so a caller still treats a type that has no real override as
        /// a success.
        /// </summary>
        public virtual bool CreateComponent(GameObject gameObject, SerializableObject modelObject,PropertyInfo propertyInfo, object typeConvertorParam)
        {
            Debug.LogWarning("You need ovverride this function to cutomize you gui for type propertyInfo = "+propertyInfo.PropertyType+ " for object "+gameObject.name);
            return true;
        }

        public virtual bool SetGameObjectByModelObject(GameObject gameObject, SerializableObject modelObject,PropertyInfo propertyInfo, object typeConvertorParam)
        {
            Debug.LogWarning("You need ovverride this function to cutomize you gui for type propertyInfo = "+propertyInfo.PropertyType+ " for object "+gameObject.name);
            return true;
        }

        public virtual bool SetModelObjectByGameObject(GameObject gameObject, SerializableObject modelObject,PropertyInfo propertyInfo, object typeConvertorParam)
        {
            Debug.LogWarning("You need ovverride this function to cutomize you gui for type propertyInfo = "+propertyInfo.PropertyType+ " for object "+gameObject.name);
            return true;
        }
    }
}
