/*
 * Renders an object graph as PHP source that returns a nested array literal. CreatePHPCode
 * registers the converters on first use and wraps the output of ObjectToPhpString, which
 * dispatches on the runtime type. Enums become their integer value, types with a registered
 * converter use it, and primitives use ToString. Dictionaries, lists and other objects become
 * array(...) blocks built by recursive calls one tab deeper, with plain objects' public fields and
 * properties as keyed entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using UnityEngine;

namespace CYDAVIK.Core.V1.Frameworks.Serialization.PHP
{
    /// <summary>
    /// Overrides the key written for a public field or property; only the first such attribute on a
    /// member is read.
    /// </summary>
    public class PhpProperty : Attribute
    {
        public string name;
        public PhpProperty(string name)
        {
            this.name = name;
        }
    }

    public class ObjectToPHP
    {
        public const string TAB = "\t";

        /// <summary>
        /// Используеться для тыкратного робота с php. так как Json не может хранить []
        /// назоначаю наш кастомный конвертер 
        /// </summary>
        public static bool isInitialized = false;
        /// <summary>
        /// Registering twice makes Dictionary.Add throw, which is why CreatePHPCode only calls this
        /// while isInitialized is false.
        /// </summary>
        public static void Init()
        {
            CustomPHPTypeDescriptor.Register<List<string>, ListStringPHPConverter>();
            CustomPHPTypeDescriptor.Register<string, StringPHPConverter>();
            CustomPHPTypeDescriptor.Register<bool, BoolPHPConverter>();
            isInitialized = true;
        }

        public static string CreatePHPCode(object obj)
        {
            if (!isInitialized)
            {
                Init();
            }

            // For a List<int> holding 1 and 2 the result is the lines "<? ", "return  array(",
            // "\t1,", "2", "\t);" because only the first list element gets the tab prefix.
            string result = "<? \nreturn ";
            result += ObjectToPhpString(obj, TAB);
            result += ";";
            return result;
        }

        /// <summary>
        /// obj must not be null: null members are skipped by ConvertFieldAndProperty, but a null
        /// list element or dictionary value reaches obj.GetType() and throws
        /// NullReferenceException.
        /// </summary>
        private static string ObjectToPhpString(object obj, string prefixTab)
        {
            // Enums are handled before converters, so a converter registered for an enum type is
            // never used; the unbox to int works only for int-based enums and throws
            // InvalidCastException otherwise.
            if (obj.GetType().IsEnum)
            {
                int result = (int)obj;
                return result.ToString();
            }

            var converter = CustomPHPTypeDescriptor.GetCustomConverter(obj.GetType());
            if (converter != null)
            {
                return (string)converter.ConvertTo(null, System.Globalization.CultureInfo.InvariantCulture, obj, typeof(string));
            }

            // Checked after the converter lookup so bool goes through its registered converter
            // rather than ToString's True or False.
            if (obj.GetType().IsPrimitive)
            {
                return obj.ToString();
            }

            string res = string.Empty;
            if (obj is IDictionary)
            {
                res += " array(\n";
                res += ConvertAsDictionary(obj as IDictionary, prefixTab);
                res += "\n" + prefixTab + ")";
            }
            else if (obj is IList)
            {
                res += " array(\n";
                res += ConvertAsArray(obj as IList, prefixTab);
                res += "\n" + prefixTab + ")";
            }
            else
            {
                res += " array(\n";
                res += ConvertFieldAndProperty(obj, prefixTab);
                // No newline before the closing parenthesis because ConvertFieldAndProperty's
                // output already ends with one.
                res += string.Empty + prefixTab + ")";
            }
            return res;
        }

        private static string ConvertAsDictionary(IDictionary dict, string prefixTab)
        {
            string out_string = string.Empty;
            int i = 0;
            int count = dict.Count;
            foreach (var key in dict.Keys)
            {
                object obj = dict[key];
                out_string += prefixTab + "'" + key.ToString() + "' => ";
                out_string += ObjectToPhpString(obj, prefixTab + TAB);
                // Counting entries keeps the comma off the last one; keys are written via ToString
                // inside single quotes.
                if (i < count - 1)
                    out_string += ",\n";
                i++;
            }
            return out_string + string.Empty;
        }

        private static string ConvertAsArray(IList list, string prefixTab)
        {
            string out_string = prefixTab;
            for (int i = 0; i < list.Count; i++)
            {
                object obj = list[i];
                out_string += ObjectToPhpString(obj, prefixTab + TAB);
                if (i < list.Count - 1)
                    out_string += ",\n";
            }
            return out_string;
        }

        private static string ConvertFieldAndProperty(object obj, string prefixTab)
        {
            string propertiesData = string.Empty;
            foreach (PropertyInfo info in obj.GetType().GetProperties())
            {
                var value = info.GetValue(obj, null);

                if (value == null)
                    continue;

                string propName = info.Name;
                var attributes = info.GetCustomAttributes(typeof(PhpProperty), false);
                if (attributes.Length > 0)
                    propName = (attributes[0] as PhpProperty).name;

                // A dictionary-valued member is flattened into the enclosing array without its own
                // key, so a QualityInfo is written as array('NoVariant' => ...) rather than under
                // 'variants'.
                if (value is IDictionary)
                {
                    propertiesData += ConvertAsDictionary(value as IDictionary, prefixTab);
                }
                else
                    propertiesData += prefixTab + "'" + propName + "'  =>  " + ObjectToPhpString(value, prefixTab + TAB);

                propertiesData += ",\n";
            }

            string fieldsData = string.Empty;
            foreach (FieldInfo info in obj.GetType().GetFields())
            {
                var value = info.GetValue(obj);
                if (value == null)
                    continue;

                var attributes = info.GetCustomAttributes(typeof(PhpProperty), false);
                string propName = info.Name;
                if (attributes.Length > 0)
                    propName = (attributes[0] as PhpProperty).name;

                if (value is IDictionary)
                {
                    fieldsData += ConvertAsDictionary(value as IDictionary, prefixTab);
                }
                else
                    fieldsData += prefixTab + "'" + propName + "'  =>  " + ObjectToPhpString(value, prefixTab + TAB);

                fieldsData += ",\n";
            }

            string result = string.Empty;
            // Every entry ends in ",\n" and Remove(Length - 2, 1) drops the last comma but keeps
            // the newline; properties keep their commas when fields exist because the fields
            // follow them in the same array.
            if (fieldsData.Length > 2)
            {
                fieldsData = fieldsData.Remove(fieldsData.Length - 2, 1);
                result = propertiesData + fieldsData;
            }
            else
            {
                result = propertiesData;
                if (result.Length > 2)
                    result = result.Remove(result.Length - 2, 1);
            }
            return result;
        }
    }
}
