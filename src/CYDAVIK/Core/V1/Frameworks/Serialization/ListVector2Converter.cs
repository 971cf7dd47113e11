/*
 * Converts a list of Vector2 to and from a string shaped like "x,y;x,y" for serialization. It
 * overrides the System.ComponentModel CanConvert and Convert hooks for string, and defers every
 * other type to the base converter. Numbers are always read and written with the invariant
 * culture, so the decimal point is '.' and cannot collide with the ',' between x and y.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using UnityEngine;
using UnityEngine.UI;

namespace CYDAVIK.Core.V1.Frameworks.Serialization
{
    public class ListVector2Converter:CustomTypeConverter
    {
        public ListVector2Converter()
        {
        }

        public override bool CanConvertFrom (ITypeDescriptorContext context, Type sourceType)
        {   
            if ( sourceType == typeof(string) ) 
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom (ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if ( value is string ) 
            {   
                // RemoveEmptyEntries lets a trailing or doubled ';' pass, and an empty string
                // gives an empty list. For example, "1.5,2;3,4;" gives [(1.5,2),(3,4)].
                string[] realValue = ((string)value).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                List<Vector2> result = new List<Vector2>();
                foreach(string pairString in realValue)
                {
                    // A pair with no comma makes pairValue[1] throw IndexOutOfRangeException. Any
                    // parts after the second are ignored.
                    string[] pairValue= pairString.Split(',');
                    result.Add(new Vector2(float.Parse(pairValue[0], CultureInfo.InvariantCulture),float.Parse(pairValue[1], CultureInfo.InvariantCulture)));
                }
                return result;
            }

            return base.ConvertFrom(context, culture, value);
        }

        public override bool CanConvertTo (ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType ==typeof(string)) {
                return true;
            }
            return base.CanConvertTo (context, destinationType);
        }

        public override object ConvertTo (ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string)) {
                // The cast throws if the value is not a List<Vector2>.
                List<Vector2> realValue = (List<Vector2>)value;
                string result = string.Empty;
                int currentItemIndex = 0;
                foreach(Vector2 pair in realValue)
                {
                    result = result + pair.x.ToString(CultureInfo.InvariantCulture) + "," + pair.y.ToString(CultureInfo.InvariantCulture);
                    currentItemIndex ++ ;
                    // A ';' is written only between items, never after the last one. [(1,2),(3,4)]
                    // becomes "1,2;3,4", and an empty list becomes the empty string, which parses
                    // back to an empty list.
                    if(currentItemIndex < realValue.Count)
                        result += ';';
                }

                return result;
                
            }

            return base.ConvertTo (context, culture, value, destinationType);
        }
    }
}
