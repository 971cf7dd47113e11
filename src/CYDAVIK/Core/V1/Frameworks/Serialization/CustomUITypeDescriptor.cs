/*
 * Static registry that maps a property type, plus an optional converter name, to a shared
 * CustomUITypeConverter instance. Register fills the registry and GetCustomConverter resolves from
 * it. Registration has to happen before lookup, and the state is process-wide because both tables
 * are static.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Frameworks.Serialization
{
    public class CustomUITypeDescriptor
    {
        public CustomUITypeDescriptor()
        {
        }

        /// <summary>
        /// Named converters, grouped by target property type and then by converter name.
        /// </summary>
        private static Dictionary<System.Type,Dictionary<string,CustomUITypeConverter>> conveters = new Dictionary<Type, Dictionary<string, CustomUITypeConverter>>();
        /// <summary>
        /// One unnamed default converter per property type.
        /// </summary>
        private static Dictionary<Type,CustomUITypeConverter> defaultConveters = new Dictionary<Type, CustomUITypeConverter>();

        /// <summary>
        /// Each registration builds a single TC instance that every later lookup shares.
        /// Registering the same type twice, or the same type and name twice, throws from
        /// Dictionary.Add.
        /// </summary>
        public static void Register<T,TC>(string convertorName  = null) where TC : CustomUITypeConverter,new()
        {
            if(convertorName == null)
                defaultConveters.Add(typeof(T),new TC());
            else
            {
                Dictionary<string,CustomUITypeConverter> typeDictionary = null;
                if(conveters.ContainsKey(typeof(T)))
                {
                    typeDictionary = conveters[typeof(T)];
                }
                else
                {
                    typeDictionary = new Dictionary<string, CustomUITypeConverter>();
                    conveters.Add(typeof(T),typeDictionary);
                }
                typeDictionary.Add(convertorName, new TC());
            }
        }

        public static CustomUITypeConverter GetCustomConverter(Type type, string typeConvertorName)
        {
            // A null or empty name looks only in the default table.
            if(string.IsNullOrEmpty(typeConvertorName))
            {
                if(defaultConveters.ContainsKey(type))
                {
                    return defaultConveters[type];
                }
            }
            else if(conveters.ContainsKey(type))
            {
                Dictionary<string,CustomUITypeConverter> typeDictionary = conveters[type];
                if(typeDictionary.ContainsKey(typeConvertorName))
                {
                    return typeDictionary[typeConvertorName];
                }
            }
            // Returns null for an unregistered type or name, so callers must handle a missing
            // converter.
            return null;
        }
    }
}
