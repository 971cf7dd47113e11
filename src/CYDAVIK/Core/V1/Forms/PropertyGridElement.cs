/*
 * Component holding, for one grid row, the reflected property, its name, its value as a string and
 * the SerializableObject it belongs to.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using System.Reflection;

namespace CYDAVIK.Core.V1.Forms
{
    public class PropertyGridElement : MonoBehaviour
    {
        public PropertyInfo propertyInfo { get; set; }
        public string propertyName { get; set; }
        public string serializedValue { get; set; }
        public SerializableObject serializableObject { get; set; }
    }
}
