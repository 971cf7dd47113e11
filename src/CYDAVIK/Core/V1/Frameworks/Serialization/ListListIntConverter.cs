/*
 * Converts a List<List<int>> to and from text in which ',' separates numbers and ';' separates
 * inner lists, for example [[1,2],[],[3]] and "1,2;;3". Values that are not strings, and target
 * types other than string, fall back to the base class and give null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace CYDAVIK.Core.V1.Frameworks.Serialization
{
    public class ListListIntConverter : CustomTypeConverter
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
                // An empty string gives no lists at all, so an empty outer list round-trips; any
                // other string gives one list for each ';'-separated piece, empty pieces included.
                var listsStringSeparatedBySemicolon = ((string)value).Length == 0 ? new string[0] : ((string)value).Split(new char[] {';'});
                var classifiedListValues = new List<List<int>>();
                foreach (var stringWordList in listsStringSeparatedBySemicolon)
                {
                    // Empty items are dropped, so "1,,2;" gives [[1,2],[]].
                    string[] stringWordListItems = stringWordList.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    var wordsOfTheList = new List<int>();
                    foreach (var item in stringWordListItems)
                    {
                        // int.Parse uses the current culture, as does element.ToString() below,
                        // and it throws on text that is not an integer.
                        wordsOfTheList.Add(int.Parse(item));
                    }
                    classifiedListValues.Add(wordsOfTheList);
                }
                return classifiedListValues;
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
                // The cast throws unless value is a List<List<int>>.
                List<List<int>> listOflistIntValue = (List<List<int>>)value;
                string resultString = string.Empty;

                //put all elements from many lists to one string
                int listOfListCounter = 0;
                foreach (var listValues in listOflistIntValue)
                {
                    int listElementCounter = 0;
                    //put element of listListList to string
                    foreach (var element in listValues)
                    {
                        resultString += element.ToString();
                        listElementCounter++;
                        if (listElementCounter < listValues.Count)
                        {
                            resultString += ',';
                        }
                    }
                    listOfListCounter++;
                    // Separators are written only between neighbours, so [[1],[2,3]] becomes
                    // "1;2,3" with no trailing ';' or ','.
                    if (listOfListCounter < listOflistIntValue.Count)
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
