/*
 * Converts a list of Point values to and from text of x,y pairs separated by semicolons, such as
 * "3,4;10,-2" for the points (3,4) and (10,-2). Coordinates are read as integers, and other
 * sources or targets fall back to the base class, which returns null.
 */
using CYDAVIK.Core.V1.Doodle;
using CYDAVIK.Core.V1.Frameworks.Serialization;

namespace CYDAVIK.Core.V1.Frameworks.Serialization
{
    public class ListPointConverter : CustomTypeConverter
    {
        public override bool CanConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
            {
                // Empty entries are dropped, so an empty string gives an empty list and a trailing
                // ';' is ignored.
                var stringPointsList = ((string)value).Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
                var listRightLeterPosition = new System.Collections.Generic.List<Point>();
                foreach (var stringPoint in stringPointsList)
                {
                    string[] xy = stringPoint.Split(new char[] { ',' });
                    // Each entry needs at least two comma-separated integers: a missing y throws
                    // on xy[1], non-integer text makes int.Parse throw, and anything after the
                    // second comma is ignored.
                    listRightLeterPosition.Add(new Point(int.Parse(xy[0]), int.Parse(xy[1])));
                }
                return listRightLeterPosition;
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // The cast throws unless value is a List<Point>. Coordinates are written by plain
                // string concatenation, and pairs are joined by ';' with none after the last.
                System.Collections.Generic.List<Point> listPoint = (System.Collections.Generic.List<Point>)value;
                string resultString = string.Empty;
                int index = 0;
                foreach (var point in listPoint)
                {
                    resultString += point.x + "," + point.y;
                    index++;
                    if (index < listPoint.Count)
                    {
                        resultString += ';';
                    }
                }
                return resultString;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
