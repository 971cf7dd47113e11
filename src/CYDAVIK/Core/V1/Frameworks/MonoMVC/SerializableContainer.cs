/*
 * Typed container whose children must be T or a subclass of it. Add rejects other types with an
 * error. GetById and GetByName return children cast to T, logging an error and returning null on a
 * type mismatch.
 */
using System;
using UnityEngine;

namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    public class SerializableContainer<T> : SerializableContainerBase where T : SerializableObject
    {
		
		public SerializableContainer() {}
        /// <summary>
        /// Reports T, so callers can learn the child type from a container instance.
        /// </summary>
        public override Type GetChildType()
        {
            return typeof(T);
        }
        public virtual T GetById(int id)
        {
            // GetChildById already logs an error and returns null for a missing id.
            SerializableObject serializableObject = GetChildById(id);
            if (serializableObject == null)
                return null;

            if (serializableObject is T)
            {
                return serializableObject as T;
            }
            else
            {
                Debug.LogError("Type Error in keeper " + this.GetType().Name + " child type must be derived from " + typeof(T) + " but child type is" + serializableObject.GetType().Name);
                return null;
            }
        }
        public virtual T GetByName(string name)
        {
            SerializableObject serializableObject = null;
            // A linear scan in dictionary order: the first match is kept and each further match
            // logs a warning with both ids.
            foreach (SerializableObject so in children.Values)
                if (so.name == name)
                    if (serializableObject == null)
                        serializableObject = so;
                    else
                        Debug.LogWarning("Several child finded with name = " + name + "ids = " + serializableObject.id + " , " + so.id);
            if (serializableObject == null)
                return null;

            if (serializableObject is T)
            {
                return serializableObject as T;
            }
            else
            {
                Debug.LogError("Type Error in keeper " + this.GetType().Name + " child type must be derived from " + typeof(T) + " but child type is" + serializableObject.GetType().Name);
                return null;
            }
        }
        public override void Add(SerializableObject serializableObject)
        {
            if (serializableObject is T)
            {
                // Calls AddToChildren directly, so a container added here is stored as a child and
                // not routed into a field or property.
                AddToChildren(serializableObject);
                return;
            }
            else
            { 
                Debug.LogError("Can't Add to keeper "+this.GetType().Name + " wrong child type + " + typeof(T) + " only derived types allowed");
                return;
            }

        }
    }
}
