/*
 * Converts a List<List<List<int>>> to and from text with three separators: '|' between groups, ';'
 * between the lists of a group, and ',' between numbers. ConvertFrom splits from the outermost
 * separator inwards, and ConvertTo writes the same nesting, adding each separator only between
 * neighbours. So [[[1,2],[3]],[[4]]] and "1,2;3|4" map to each other. Other inputs fall back to
 * the base class and give null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace CYDAVIK.Core.V1.Frameworks.Serialization
{
    /// |El1,El2,El3,  ;El11,El12,El13  ;El21,El22,El23|El11,El12,El13    |;;|;;
    /// Write classified list of list
    public class ListListListIntConverter : CustomTypeConverter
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
                List<List<List<int>>> groupsOfClassifiedListValue = new List<List<List<int>>>();

                string v = value as string;

                // Empty text gives no groups, so an empty outer list, written as "", reads back as
                // empty.
                if (string.IsNullOrEmpty(v))
                {
                    return groupsOfClassifiedListValue;
                }

                // The '|' and ';' splits keep empty pieces: "1||2" gives a middle group holding
                // one empty list, and ";" gives one group with two empty lists.
                var groupsOfClassifiedWordListsInString = ((string)value).Split(new char[] { '|' });

                foreach (var groupOfClassifiedWordListsInString in groupsOfClassifiedWordListsInString)
                {
                    var classifiedWordListsInString = groupOfClassifiedWordListsInString.Split(new char[] {';'});
                    var groupOfClassifiedListValues = new List<List<int>>();
                    foreach (var classifiedWordListInString in classifiedWordListsInString)
                    {
                        string[] itemWordInClassifiedListInString = classifiedWordListInString.Split(new char[] { ',' });
                        var items = new List<int>();
                        foreach (var itemWordString in itemWordInClassifiedListInString)
                        {
                            // Blank or whitespace-only items are skipped, so "1, ,2," gives [1,2];
                            // other non-numeric text makes int.Parse throw.
                            if (string.IsNullOrWhiteSpace(itemWordString)) continue;
                            items.Add(int.Parse(itemWordString));
                        }
                        groupOfClassifiedListValues.Add(items);
                    }
                    groupsOfClassifiedListValue.Add(groupOfClassifiedListValues);
                }
                return groupsOfClassifiedListValue;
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
                // The cast throws unless value is a List<List<List<int>>>.
                List<List<List<int>>> groupsOfListOfClassifiedWordsLists = (List<List<List<int>>>)value;
                string resultString = string.Empty;

                int groupsCounterOfClassifiedWordLists = 0;
                foreach (var groupOfClassifiedWordsLists in groupsOfListOfClassifiedWordsLists)
                {
                    int classifiedListsCounter = 0;
                    foreach (var classifiedWordsLists in groupOfClassifiedWordsLists)
                    {
                        int itemWordCounter = 0;
                        foreach (var itemWord in classifiedWordsLists)
                        {
                            // Integers are written with ToString() in the current culture, which
                            // matches int.Parse on the way back.
                            resultString += itemWord.ToString();
                            itemWordCounter++;
                            if (itemWordCounter < classifiedWordsLists.Count)
                            {
                                resultString += ','; //last element not add ','; 
                            }
                        }

                        classifiedListsCounter++;
                        // A group with no lists writes nothing, so it reads back as a group
                        // holding one empty list; empty inner lists likewise leave an empty slot
                        // between separators.
                        if (classifiedListsCounter < groupOfClassifiedWordsLists.Count)
                        {
                            resultString += ';';
                        }
                    }
                    groupsCounterOfClassifiedWordLists++;

                    // '|' goes only between groups, never after the last one.
                    if (groupsCounterOfClassifiedWordLists < groupsOfListOfClassifiedWordsLists.Count) 
                    {
                        resultString += '|';
                    }
                }
                return resultString;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
