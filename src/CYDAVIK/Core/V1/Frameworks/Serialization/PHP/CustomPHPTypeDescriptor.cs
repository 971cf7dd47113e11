/*
 * Static registry mapping a type to a single converter instance, shared by all callers for the
 * life of the process.
 */
using System;
using System.Collections.Generic;

namespace CYDAVIK.Core.V1.Frameworks.Serialization.PHP
{
    public class CustomPHPTypeDescriptor
    {
        private static Dictionary<Type, CustomTypeConverter> conveters = new Dictionary<Type, CustomTypeConverter>();

        /// <summary>
        /// Dictionary.Add throws ArgumentException if T is registered twice.
        /// </summary>
        public static void Register<T, TC>() where TC : CustomTypeConverter, new()
        {
            conveters.Add(typeof(T), new TC());
        }

        /// <summary>
        /// Matches the exact type only and returns null when nothing is registered for it.
        /// </summary>
        public static CustomTypeConverter GetCustomConverter(Type type)
        {
            if (conveters.ContainsKey(type))
            {
                return conveters[type];
            }

            return null;
        }
    }
}
