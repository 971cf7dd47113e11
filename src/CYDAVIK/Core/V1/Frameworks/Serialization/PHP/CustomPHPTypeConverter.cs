/*
 * Base converter whose four virtual methods decline every conversion: the CanConvert checks return
 * false and the Convert methods return null, so a derived type must override them to convert
 * anything.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace CYDAVIK.Core.V1.Frameworks.Serialization.PHP
{
    public class CustomPHPTypeConverter
    {
        public virtual bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return false;
        }

        public virtual Object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Object value)
        {
            return null;
        }

        public virtual bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return false;
        }

        public virtual Object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            return null;
        }
    }
}
