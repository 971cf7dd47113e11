/*
 * Base for containers; SerializableObject.Add tries to store these in a matching field or
 * property.
 */
using System;
namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    public class SerializableContainerBase : SerializableObject
    {
		
		public SerializableContainerBase() {}
        
        public virtual Type GetChildType()
        {
            return typeof(SerializableObject);
        }
    }
}
