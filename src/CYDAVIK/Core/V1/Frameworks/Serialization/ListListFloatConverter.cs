/*
 * Converts a List<List<float>> to and from text in which ',' separates numbers and ';' separates
 * the inner lists, so [[1.5,2],[],[3]] is written as "1.5,2;;3". Both directions use the invariant
 * culture for numbers, so the decimal separator is '.' whatever the passed culture or the system
 * locale. Anything else falls through to the base class and yields null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace CYDAVIK.Core.V1.Frameworks.Serialization
{
    public class ListListFloatConverter : CustomTypeConverter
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
                // Semicolon splitting keeps empty pieces, so each empty segment becomes an empty
                // inner list; an empty string therefore parses to one empty list, not to no lists.
                var listsStringSeparatedBySemicolon = ((string)value).Split(new char[] {';'});
                var classifiedListValues = new List<List<float>>();
                foreach (var stringWordList in listsStringSeparatedBySemicolon)
                {
                    // Empty items are dropped, so "1,,2" gives [1,2]; any other text that is not a
                    // float makes float.Parse throw.
                    string[] stringWordListItem = stringWordList.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    List<float> wordsOfTheList = new List<float>();
                    foreach (var item in stringWordListItem)
                    {
                        wordsOfTheList.Add(float.Parse(item, CultureInfo.InvariantCulture));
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
                // The cast throws unless value is a List<List<float>>. An empty outer list is
                // written as an empty string, which parses back as a single empty inner list.
                List<List<float>> listOfListWithFloatValue = (List<List<float>>)value;
                string resultString = string.Empty;

                //put all elements from many lists to one string
                int listOfListListCounter = 0;
                foreach (var listOfListValues in listOfListWithFloatValue)
                {
                    int listElementCounter = 0;
                    //put element of listListList to string
                    foreach (var element in listOfListValues)
                    {
                        resultString += element.ToString(CultureInfo.InvariantCulture);
                        listElementCounter++;
                        if (listElementCounter < listOfListValues.Count)
                        {
                            resultString += ','; //last element not add ','; 
                        }
                    }

                    listOfListListCounter++;

                    // The separator goes only between lists, so [[1],[]] becomes "1;", which
                    // parses back to the same two lists.
                    if (listOfListListCounter < listOfListWithFloatValue.Count)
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
