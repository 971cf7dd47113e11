/*
 * Converts a Dictionary<int, int> to and from a string of key,value pairs joined by semicolons.
 * Other source values or target types fall back to the base class, which returns null. Neither
 * direction uses the culture argument.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace CYDAVIK.Core.V1.Frameworks.Serialization
{
    /// <summary>
    /// Write and read Dictionary from string
    /// key1,value1;key2,value2;key3,value3...
    /// </summary>
    public class DictionarytConverter : CustomTypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                // Empty entries are dropped, so an empty string gives an empty dictionary and a
                // trailing ';' is harmless; "1,2;3,4" gives {1:2, 3:4}.
                var stringListValues = ((string)value).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                Dictionary<int, int> answers = new Dictionary<int, int>();
                foreach (var stringListValue in stringListValues)
                {
                    string[] itemWord = stringListValue.Split(new char[] { ',' });
                    // Dictionary.Add throws on a repeated key, an entry without a comma throws on
                    // itemWord[1], and any text after a second comma is ignored.
                    answers.Add(int.Parse(itemWord[0]), int.Parse(itemWord[1]));
                }
                return answers;
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // The cast throws unless value is a Dictionary<int, int>; pairs are written in the
                // dictionary's enumeration order, and an empty dictionary gives an empty string.
                Dictionary<int, int> listValuesDictionary = (Dictionary<int, int>)value;
                string resultString = string.Empty;
                int index = 0;
                foreach (var keyValuePair in listValuesDictionary)
                {
                    resultString += keyValuePair.Key+","+ keyValuePair.Value;
                    index++;
                    if (index < listValuesDictionary.Count)
                    {
                        resultString += ';'; //last element not add ';';
                    }
                }
                return resultString;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
