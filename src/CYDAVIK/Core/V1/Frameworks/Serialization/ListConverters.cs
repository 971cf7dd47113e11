/*
 * The list converters the Loader registers: a list is its elements' texts joined by a separator
 * (';' between composite values such as colors or rects, whose parts use ',', ',' between numbers,
 * '|' between strings). Each element goes through the converter registered for its type, or
 * through Convert in the culture given for plain values. An empty text is an empty list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using UnityEngine;

namespace CYDAVIK.Core.V1.Frameworks.Serialization
{
    /// <summary>
    /// Subclasses fix only the separator, so an element's own text must not contain it; composite
    /// elements such as colors use ',' inside, hence ';' between them.
    /// </summary>
    public abstract class ListTypeConverter<T> : StringValueConverter<List<T>>
    {
        private readonly char m_separator;

        protected ListTypeConverter(char separator)
        {
            m_separator = separator;
        }

        /// <summary>
        /// Splits the text at the separator and turns each part into a T. For example, "1,2,3" with
        /// ',' gives the ints 1, 2 and 3. Convert.ChangeType throws on a part it cannot parse.
        /// </summary>
        protected override List<T> FromString(string text, CultureInfo culture)
        {
            List<T> result = new List<T>();
            // Split on an empty string still yields one empty part, which would then reach the
            // element conversion; returning early makes empty text stand for an empty list.
            if (text.Length == 0)
            {
                return result;
            }
            // The converter is looked up once per call, not once per element; null means no
            // converter is registered for T, and plain conversion is used.
            CustomTypeConverter elementConverter = CustomTypeDescriptor.GetCustomConverter(typeof(T));
            foreach (string part in text.Split(m_separator))
            {
                result.Add(elementConverter != null
                    ? (T)elementConverter.ConvertFrom(null, culture, part)
                    : (T)Convert.ChangeType(part, typeof(T), culture));
            }
            return result;
        }

        /// <summary>
        /// Each element is written in the form FromString reads back, and the parts are joined with
        /// the separator, so an empty list gives empty text.
        /// </summary>
        protected override string ToString(List<T> value, CultureInfo culture)
        {
            CustomTypeConverter elementConverter = CustomTypeDescriptor.GetCustomConverter(typeof(T));
            List<string> parts = new List<string>();
            foreach (T element in value)
            {
                if (elementConverter != null)
                {
                    parts.Add((string)elementConverter.ConvertTo(null, culture, element, typeof(string)));
                }
                else if (element is float)
                {
                    // The "R" format writes text that parses back to the same float, so values
                    // survive a save and load unchanged.
                    parts.Add(((float)(object)element).ToString("R", culture));
                }
                else
                {
                    parts.Add(Convert.ToString(element, culture));
                }
            }
            return string.Join(m_separator.ToString(), parts.ToArray());
        }
    }

    public class ListColorConverter : ListTypeConverter<Color>
    {
        public ListColorConverter() : base(';') { }
    }

    public class ListRectConverter : ListTypeConverter<Rect>
    {
        public ListRectConverter() : base(';') { }
    }

    public class ListRectangleConverter : ListTypeConverter<Rectangle>
    {
        public ListRectangleConverter() : base(';') { }
    }

    public class ListVector3Converter : ListTypeConverter<Vector3>
    {
        public ListVector3Converter() : base(';') { }
    }

    public class ListIntConverter : ListTypeConverter<int>
    {
        public ListIntConverter() : base(',') { }
    }

    public class ListFloatConverter : ListTypeConverter<float>
    {
        public ListFloatConverter() : base(',') { }
    }

    public class ListStringConverter : ListTypeConverter<string>
    {
        public ListStringConverter() : base('|') { }
    }
}
