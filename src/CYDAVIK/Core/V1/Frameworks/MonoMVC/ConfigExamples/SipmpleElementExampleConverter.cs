/*
 * Converts one SipmpleElementExample to and from text of the form "x,y;number;r,g,b,a". Parsing
 * splits on ';', hands the position and color parts to the converters registered for Vector2 and
 * Color and parses the number directly. Writing builds the same layout by string concatenation.
 * The Vector2 and Color converters are fetched lazily and kept in static fields shared by all
 * instances.
 */
using System;
using System.ComponentModel;
using CYDAVIK.Core.V1.Frameworks.Serialization;
using CustomTypeDescriptor = CYDAVIK.Core.V1.Frameworks.Serialization.CustomTypeDescriptor;
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC.ConfigExamples;

namespace CYDAVIK.Core.V1.Frameworks.MonoMVC.ConfigExamples
{
	public class SipmpleElementExampleConverter : CustomTypeConverter
	{
		/// <summary>
		/// Filled on the first ConvertFrom and reused afterwards; ConvertTo does not use them.
		/// </summary>
		private static CustomTypeConverter vector2Converter;
		private static CustomTypeConverter colorConverter;

		/// <summary>
		/// Whether this converter can convert an object of the given type to the type of this converter, using the specified context.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
		/// <param name="sourceType">A <see cref="T:System.Type"/> that represents the type you wish to convert from.</param>
		/// <returns>true if this converter can perform the conversion; otherwise, false.</returns>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
			{
				return true;
			}
			return base.CanConvertFrom(context, sourceType);
		}

		/// <summary>
		/// Converts the given value to the type of this converter.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
		/// <param name="culture">The <see cref="CultureInfo"/> to use as the current culture.</param>
		/// <param name="value">The <see cref="T:System.Object"/> to convert.</param>
		/// <returns>An <see cref="T:System.Object"/> that represents the converted value.</returns>
		/// <exception cref="NotSupportedException">The conversion cannot be performed.</exception>
		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			if( vector2Converter == null )
				vector2Converter  = CustomTypeDescriptor.GetCustomConverter(typeof(Vector2));
			if( colorConverter == null )
				colorConverter = CustomTypeDescriptor.GetCustomConverter(typeof(Color));
			if (value is string) {
				// Example: "1.5,2;7;1,0,0,1" gives the parts "1.5,2", "7" and "1,0,0,1"; text with
				// fewer than three parts throws IndexOutOfRangeException on the indexing below.
				string[] properties = ((string)value).Split(';');
				Vector2 positionVector = (Vector2)vector2Converter.ConvertFrom(context, culture, properties[0]);
				int curentNumber = 0;
				// An unparsable number does not fail the conversion: TryParse sets curentNumber to
				// 0 on failure.
				int.TryParse(properties[1],out curentNumber);
				Color color1 = (Color)colorConverter.ConvertFrom(context, culture, properties[2]);
				return new SipmpleElementExample(positionVector,curentNumber,color1 );
			}
			return base.ConvertFrom(context, culture, value);
		}

		/// <summary>
		/// Whether this converter can convert the object to the specified type, using the specified context.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
		/// <param name="destinationType">A <see cref="T:System.Type"/> that represents the type you wish to convert to.</param>
		/// <returns>true if this converter can perform the conversion; otherwise, false.</returns>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
		}

		/// <summary>
		/// Converts the given value object to the specified type, using the specified context and culture information.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
		/// <param name="culture">A <see cref="CultureInfo"/>. If null is passed, the current culture is assumed.</param>
		/// <param name="value">The <see cref="T:System.Object"/> to convert.</param>
		/// <param name="destinationType">The <see cref="T:System.Type"/> to convert the <paramref name="value"/> parameter to.</param>
		/// <returns>An <see cref="T:System.Object"/> that represents the converted value.</returns>
		/// <exception cref="T:System.ArgumentNullException">The <paramref name="destinationType"/> parameter is null. </exception>
		/// <exception cref="NotSupportedException">The conversion cannot be performed.</exception>
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				// A value of another type throws InvalidCastException here.
				SipmpleElementExample element = (SipmpleElementExample)value;
				// Fields are separated by ';' and the components inside position and color by ','.
				// Example: position (1,2), number 3 and opaque red give "1,2;3;1,0,0,1". Position
				// and color components are written with the invariant culture.
				System.Globalization.CultureInfo invariant = System.Globalization.CultureInfo.InvariantCulture;
				string serializedData = 
					element.position.x.ToString(invariant) + "," + element.position.y.ToString(invariant) 
						+ ";"
						+ element.number 
						+ ";" 
						+ element.color.r.ToString(invariant)+ ","+element.color.g.ToString(invariant)+"," + element.color.b.ToString(invariant) +"," + element.color.a.ToString(invariant);

				return serializedData;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

}
