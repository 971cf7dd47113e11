/*
 * Converts a list of SipmpleElementExample to and from one string in which the elements are joined
 * by '|'. Each element goes through the converter registered for SipmpleElementExample, fetched
 * from CustomTypeDescriptor on each conversion call, so this class does only the splitting and
 * joining. Only string is handled in either direction; other types fall through to the base
 * CustomTypeConverter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CYDAVIK.Core.V1.Frameworks.Serialization;
using CustomTypeDescriptor = CYDAVIK.Core.V1.Frameworks.Serialization.CustomTypeDescriptor;
using UnityEngine;

namespace CYDAVIK.Core.V1.Frameworks.MonoMVC.ConfigExamples
{
	public class ListSimpleElementExampleConverter : CustomTypeConverter
	{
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
			// The element converter is resolved before the type check, so it is fetched even when
			// value is not a string.
			CustomTypeConverter typeConverter =
				CustomTypeDescriptor.GetCustomConverter( typeof(SipmpleElementExample) );
			if (value is string)
			{
				List<SipmpleElementExample> elementsList = new List<SipmpleElementExample> ( );
				string valueString = value as string;
				// Null or empty text gives an empty list, not a list holding one default element.
				if( string.IsNullOrEmpty( valueString ) )
				{
					return elementsList;
				}
				else
				{
					// Example: "1,2;3;1,0,0,1|4,5;6;0,1,0,1" splits into two element strings, each
					// parsed by the element converter; element text is built from ',' and ';'
					// only, so '|' marks element boundaries.
					string[] serializedElementCollection = ((string)value).Split( '|' );
					foreach( string str in serializedElementCollection )
					{
						// The result is added even when the 'as' cast yields null, so the list
						// length always equals the number of '|'-separated parts.
						var obj = typeConverter.ConvertFrom( context, culture, str ) as SipmpleElementExample;
						elementsList.Add(obj );
					}
				}

				return elementsList;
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
			CustomTypeConverter typeConverter = 
				CustomTypeDescriptor.GetCustomConverter( typeof(SipmpleElementExample) );
			if (destinationType == typeof(string))
			{
				// Direct cast: a value of any other type throws InvalidCastException, and a null
				// list throws when the foreach starts.
				List<SipmpleElementExample> container = (List<SipmpleElementExample>)value;
				string serializedData = string.Empty;
				int i = 0;
				foreach( SipmpleElementExample element in container ){
					serializedData +=  typeConverter.ConvertTo( context, culture, element, destinationType);
					// The separator goes only between elements: three elements give "a|b|c" with
					// no trailing '|', and an empty list gives an empty string, which ConvertFrom
					// reads back as an empty list.
					if( i < container.Count - 1 )
					{
						serializedData +='|';
					}
					i++;
				}
				return serializedData;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

}
