/*
 * Defines a converter base whose default answers are false and null, meaning no conversion is
 * supported, and a static registry that maps a type to one shared converter instance. Subclasses
 * override only the directions they handle.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace CYDAVIK.Core.V1.Frameworks.Serialization
{
    /// <summary>
    /// Convert value to string and vice versa
    /// </summary>
    public class CustomTypeConverter 
    {
        public virtual bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return false;
        }

        public virtual object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return null;
        }

        public virtual bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return false;
        }

        public virtual object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            return null;
        }
    }

    public class CustomTypeDescriptor
    {
        private static Dictionary<Type, CustomTypeConverter> conveters = new Dictionary<Type, CustomTypeConverter>();

        public static void Register<T,TC>() where TC: CustomTypeConverter, new()
        {
            // Each type can be registered only once, because Dictionary.Add throws on a second
            // registration for the same T.
            conveters.Add(typeof(T), new TC());
        }

        public static CustomTypeConverter GetCustomConverter(Type type)
        {
            if (conveters.ContainsKey(type))
            {
                return conveters[type];
            }
            // Null means no converter was registered for exactly this type; base or derived types
            // are not looked up.
            return null;
        }
    }
}
