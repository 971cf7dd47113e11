/*
 * The value converters the Loader registers: each writes its type as one text and reads it back,
 * numbers in the culture given (the strategies pass InvariantCulture) and parts split by ','.
 * byte[] is Base64, a Font is its name (read back through the scene's FontManager).
 */
using System;
using System.ComponentModel;
using System.Globalization;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using UnityEngine;

namespace CYDAVIK.Core.V1.Frameworks.Serialization
{
    public abstract class StringValueConverter<T> : CustomTypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// A string is handed to the subclass's FromString with the caller's culture; any other
        /// source type falls through to the base converter, so each subclass only writes the string
        /// form.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                return FromString((string)value, culture);
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        /// Only a string destination reaches the subclass: the value is cast to T first, so a value
        /// of another type throws InvalidCastException here, not inside ToString.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return ToString((T)value, culture);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        protected abstract T FromString(string text, CultureInfo culture);

        protected abstract string ToString(T value, CultureInfo culture);

        /// <summary>
        /// Splits on every comma and parses each part in the given culture, so "1,0.5,0" gives {1,
        /// 0.5, 0}; an empty or non-numeric part makes Parse throw FormatException.
        /// </summary>
        protected static float[] Floats(string text, CultureInfo culture)
        {
            return Array.ConvertAll(text.Split(','), part => float.Parse(part, NumberStyles.Float, culture));
        }

        protected static int[] Ints(string text, CultureInfo culture)
        {
            return Array.ConvertAll(text.Split(','), part => int.Parse(part, NumberStyles.Integer, culture));
        }

        /// <summary>
        /// "R" is the round-trip format, so a float written here parses back through Floats to the
        /// same float.
        /// </summary>
        protected static string Join(CultureInfo culture, params float[] values)
        {
            return string.Join(",", Array.ConvertAll(values, v => v.ToString("R", culture)));
        }

        /// <summary>
        /// Integers are written plainly in the culture given, so Point(3, 4) becomes "3,4" and Ints
        /// reads it back as {3, 4}.
        /// </summary>
        protected static string Join(CultureInfo culture, params int[] values)
        {
            return string.Join(",", Array.ConvertAll(values, v => v.ToString(culture)));
        }
    }

    public class ByteArrayConverter : StringValueConverter<byte[]>
    {
        protected override byte[] FromString(string text, CultureInfo culture)
        {
            // Base64 holds any bytes as plain text; a string that is not valid Base64 throws
            // FormatException.
            return Convert.FromBase64String(text);
        }

        protected override string ToString(byte[] value, CultureInfo culture)
        {
            return Convert.ToBase64String(value);
        }
    }

    public class ColorConverter : StringValueConverter<Color>
    {
        protected override Color FromString(string text, CultureInfo culture)
        {
            float[] v = Floats(text, culture);
            // Alpha is optional when reading, so "1,0,0" gives opaque red (a = 1), while ToString
            // always writes all four channels, as "1,0,0,1".
            return new Color(v[0], v[1], v[2], v.Length > 3 ? v[3] : 1f);
        }

        protected override string ToString(Color value, CultureInfo culture)
        {
            return Join(culture, value.r, value.g, value.b, value.a);
        }
    }

    public class Vector2Converter : StringValueConverter<Vector2>
    {
        protected override Vector2 FromString(string text, CultureInfo culture)
        {
            // Values past the first two are parsed but ignored, and fewer than two throw
            // IndexOutOfRangeException; the other converters here index their parts the same way.
            float[] v = Floats(text, culture);
            return new Vector2(v[0], v[1]);
        }

        protected override string ToString(Vector2 value, CultureInfo culture)
        {
            return Join(culture, value.x, value.y);
        }
    }

    public class Vector3Converter : StringValueConverter<Vector3>
    {
        protected override Vector3 FromString(string text, CultureInfo culture)
        {
            float[] v = Floats(text, culture);
            return new Vector3(v[0], v[1], v[2]);
        }

        protected override string ToString(Vector3 value, CultureInfo culture)
        {
            return Join(culture, value.x, value.y, value.z);
        }
    }

    public class RectConverter : StringValueConverter<Rect>
    {
        protected override Rect FromString(string text, CultureInfo culture)
        {
            float[] v = Floats(text, culture);
            // The parts are read in the order ToString writes them (x, y, width, height), so
            // "0,0,100,50" is a 100 by 50 rect at the origin.
            return new Rect(v[0], v[1], v[2], v[3]);
        }

        protected override string ToString(Rect value, CultureInfo culture)
        {
            return Join(culture, value.x, value.y, value.width, value.height);
        }
    }

    public class PointConverter : StringValueConverter<Point>
    {
        protected override Point FromString(string text, CultureInfo culture)
        {
            int[] v = Ints(text, culture);
            return new Point(v[0], v[1]);
        }

        protected override string ToString(Point value, CultureInfo culture)
        {
            return Join(culture, value.x, value.y);
        }
    }

    public class RectangleConverter : StringValueConverter<Rectangle>
    {
        protected override Rectangle FromString(string text, CultureInfo culture)
        {
            int[] v = Ints(text, culture);
            return new Rectangle(v[0], v[1], v[2], v[3]);
        }

        protected override string ToString(Rectangle value, CultureInfo culture)
        {
            return Join(culture, value.x, value.y, value.width, value.height);
        }
    }

    public class FontConverter : StringValueConverter<Font>
    {
        protected override Font FromString(string text, CultureInfo culture)
        {
            // A font is stored only by name, and reading looks that name up through FileSystem's
            // LoadFontForCurrentDocument with the STREAMING_ASSETS folder type.
            return FileSystem.instance.LoadFontForCurrentDocument(DocumentFolderType.STREAMING_ASSETS, null, text);
        }

        protected override string ToString(Font value, CultureInfo culture)
        {
            // Only Font.name is written, so a saved font reads back only when a font of that same
            // name can be loaded.
            return value.name;
        }
    }
}
