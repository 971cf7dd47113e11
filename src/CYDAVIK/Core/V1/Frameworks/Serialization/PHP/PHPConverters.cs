/*
 * The PHP converters ObjectToPHP registers: each writes its value as a PHP literal, a string as
 * 'text' (backslash and quote escaped), a bool as true or false, a string list as array('a','b').
 * Reading PHP back is not done.
 */
using System.Collections.Generic;
using System.Globalization;

namespace CYDAVIK.Core.V1.Frameworks.Serialization.PHP
{
    public class StringPHPConverter : StringValueConverter<string>
    {
        protected override string FromString(string text, CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }

        protected override string ToString(string value, CultureInfo culture)
        {
            return "'" + value.Replace("\\", "\\\\").Replace("'", "\\'") + "'";
        }
    }

    public class BoolPHPConverter : StringValueConverter<bool>
    {
        protected override bool FromString(string text, CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }

        protected override string ToString(bool value, CultureInfo culture)
        {
            return value ? "true" : "false";
        }
    }

    public class ListStringPHPConverter : StringValueConverter<List<string>>
    {
        private static readonly StringPHPConverter m_stringConverter = new StringPHPConverter();

        protected override List<string> FromString(string text, CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }

        protected override string ToString(List<string> value, CultureInfo culture)
        {
            List<string> parts = new List<string>();
            foreach (string element in value)
            {
                parts.Add((string)m_stringConverter.ConvertTo(null, culture, element, typeof(string)));
            }
            return "array(" + string.Join(",", parts.ToArray()) + ")";
        }
    }
}
