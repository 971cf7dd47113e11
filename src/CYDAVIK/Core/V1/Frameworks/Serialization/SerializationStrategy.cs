/*
 * Maps string attribute values from a loaded document onto objects by reflection and keeps the
 * current document's location. CreateObjectByTagName resolves a type name in the strategy's
 * assembly and instantiates it as a SerializableObject. SetValueFromProperty and SetValueFromField
 * then fill its members, dispatching on the member type to enum parsing, texture loading relative
 * to documentPath, quoted-list parsing (properties only), a converter registered in
 * CustomTypeDescriptor, or Convert.ChangeType. InitCurentDocPath must run before texture members
 * are set, because the loads read documentPath. Most failures are logged with Debug.LogError and
 * leave the member unchanged instead of throwing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using UnityEngine;

namespace CYDAVIK.Core.V1.Frameworks.Serialization
{
    public class SerializationStrategy
    {
        /// <summary>
        /// Filled lazily from this.GetType(), so a derived strategy in another assembly looks up
        /// tag names there rather than in this class's assembly.
        /// </summary>
        private Assembly m_assembly;
        protected Dictionary<Type, object> m_defautObjects = new Dictionary<System.Type, object>();

        public DocumentFolderType documentFolderType {get;set;}
        public string modelName { get; set; }
        public string subFolderName { get; set; }
        public string documentName { get; set; }
        public string documentPath { get; set; }

        /// <summary>
        /// Path.Combine joins the three parts with the platform separator: M, S and D give M/S/D; a
        /// rooted later part discards the earlier ones and a null part throws
        /// ArgumentNullException.
        /// </summary>
        public void InitCurentDocPath(DocumentFolderType documentFolderType, string modelName, string subFolderName, string documentName)
        {
            this.documentFolderType = documentFolderType;
            this.modelName = modelName;
            this.subFolderName = subFolderName;
            this.documentName = documentName;
            documentPath =  System.IO.Path.Combine(System.IO.Path.Combine(modelName, subFolderName) , documentName);
        }

        /// <summary>
        /// Returns null on every failure path, logging the reason, so callers must check the
        /// result.
        /// </summary>
        public SerializableObject CreateObjectByTagName(string tagName, string namespaceName)
        {
            try
            {
                if (tagName == null)
                {
                    Debug.LogError("[XMLLOADER ERROR]: tagName is null");
                    return null;
                }


                if (m_assembly == null)
                {
                    m_assembly = Assembly.GetAssembly(this.GetType());
                }

                // Names must be full type names: tag Item with namespace A.B is looked up as
                // A.B.Item, and nested types would need their '+' form in tagName.
                if (namespaceName != null && namespaceName != string.Empty)
                {
                    tagName = namespaceName + "." + tagName;
                }


                // Assembly.GetType(string) returns null rather than throwing when the name is
                // unknown.
                Type type = m_assembly.GetType(tagName);
                if (type == null)
                {
                    Debug.LogError("Can not find class in this Assembly tagName, (may be you need add some alterName for tagName =" + tagName + " namespaceName =" + namespaceName + "'");
                    return null;
                }

                // A type without a public parameterless constructor, or an abstract one, makes
                // CreateInstance throw; the catch below logs it.
                object obj = Activator.CreateInstance(type);
                if (obj == null)
                {
                    Debug.LogError("[XMLLOADER ERROR]:" + tagName + " can not create this type of instance please check default public constructor");
                    return null;
                }

                if (obj is SerializableObject)
                {
                    return obj as SerializableObject;
                }
                else
                {
                    Debug.LogError("[XMLLOADER ERROR]:" + tagName + " is not derived form SerializableObject ");
                    return null;
                }
            }
            catch (Exception e)
            {
                Debug.LogError("[XMLLOADER ERROR]: error when try create instance of " + tagName + " e= " + e.Message);
            }

            return null;
        }

        /// <summary>
        /// Enum.Parse is case-sensitive here and accepts a member name, comma-separated flag names
        /// or a numeric string; on failure the field keeps its value.
        /// </summary>
        public void SetValueEnumFieldInfo(object obj, FieldInfo fieldInfo, string atrName, string atrValue)
        {
            try
            {
                object resultEnumeration = Enum.Parse(fieldInfo.FieldType, atrValue, false);
                fieldInfo.SetValue(obj, resultEnumeration);
            }
            catch (Exception e)
            {
                // id falls back to 0 for objects that are not SerializableObject, only for the log
                // text.
                int id = (obj is SerializableObject == false) ? 0 : (obj as SerializableObject).id;
                Debug.LogError("Error when try parse enum atr.Name =\"" + atrName + "\" atr.Value=\"" + atrValue +
                               "\" obj.GetType()=" + obj.GetType() + "\" obj.id=\"" + id + "\"e = " + e.Message);
            }
        }

        /// <summary>
        /// Same as SetValueEnumFieldInfo, for properties.
        /// </summary>
        public void SetValueEnumPropertyInfo(object obj, PropertyInfo propertyInfo, string atrName, string atrValue)
        {
            try
            {
                object resultEnumeration = Enum.Parse(propertyInfo.PropertyType, atrValue, false);
                propertyInfo.SetValue(obj, resultEnumeration, null);
            }
            catch (Exception e)
            {
                int id = (obj is SerializableObject == false) ? 0 : (obj as SerializableObject).id;
                Debug.LogError("Error when try parse enum atr.Name =\"" + atrName + "\" atr.Value=\"" + atrValue +
                               "\" obj.GetType()=" + obj.GetType() + "\" obj.id=\"" + id + "\"e = " + e.Message);
            }
        }

        /// <summary>
        /// Always replaces the property with a freshly created list, which needs a parameterless
        /// constructor on the property type. Each part from SplitOutsideQuotes contributes the text
        /// between its first and last double quote: ["a","b,c"] splits into ["a" and "b,c"] and
        /// gives the values a and b,c. Backslash escapes are kept as written, not unescaped.
        /// </summary>
        void ParseListFromJArray(object obj, PropertyInfo propertyInfo, string atrName, string atrValue)
        {
            IList list = Activator.CreateInstance(propertyInfo.PropertyType) as IList;

            var genericType = propertyInfo.PropertyType.GetFirstGenericArgumentInHierarchy();
            var customConverter = CustomTypeDescriptor.GetCustomConverter(genericType);
            var arrayValues = SplitOutsideQuotes(atrValue);
            foreach (var arrayValue in arrayValues)
            {
                int minIndex = arrayValue.IndexOf('"');
                int maxIndex = arrayValue.LastIndexOf('"');
                // Parts without a pair of quotes, such as the empty part after a trailing comma,
                // are logged and skipped.
                if (minIndex < 0 || maxIndex <= minIndex)
                {
                    Debug.LogError("Can not parse list element \"" + arrayValue + "\" of atr.Name =\"" + atrName + "\"");
                    continue;
                }
                string val = arrayValue.Substring(minIndex + 1, maxIndex - minIndex - 1);
                // String elements are added raw, so a converter registered for string is not used
                // here.
                if (genericType == typeof(string))
                {
                    list.Add(val);
                }
                else
                {

                    object convertVal = null;

                    if (customConverter != null)
                    {
                        convertVal = customConverter.ConvertFrom(null, System.Globalization.CultureInfo.InvariantCulture, val);

                    }
                    else
                    {
                        try
                        {
                            convertVal = Convert.ChangeType(val, genericType);
                        }
                        catch (Exception e)
                        {
                            Debug.LogError("Can not convert val e =" + e.Message + " " + e.StackTrace);
                        }
                    }




                    // Elements that fail to convert are logged and dropped, so the list can be
                    // shorter than the number of parts.
                    if (convertVal == null)
                    {
                        Debug.LogError("vall = nul Can not convert val = " + val + " to type =  " + genericType);
                    }
                    else
                    {
                        list.Add(convertVal);
                    }
                }
            }
            propertyInfo.SetValue(obj, list, null);
        }

        /// <summary>
        /// Splits on commas outside double quotes; a backslash inside quotes skips the next
        /// character so an escaped quote does not end the quoted run. At least one part is always
        /// returned: an empty string gives one empty part, and a trailing comma adds an empty last
        /// part.
        /// </summary>
        private static List<string> SplitOutsideQuotes(string value)
        {
            var parts = new List<string>();
            bool inQuotes = false;
            int start = 0;
            for (int i = 0; i < value.Length; i++)
            {
                char c = value[i];
                if (c == '"')
                {
                    inQuotes = !inQuotes;
                }
                else if (c == '\\' && inQuotes)
                {
                    i++;
                }
                else if (c == ',' && !inQuotes)
                {
                    parts.Add(value.Substring(start, i - start));
                    start = i + 1;
                }
            }
            parts.Add(value.Substring(start));
            return parts;
        }

        /// <summary>
        /// Dispatch order matters. Enums are handled first, then Texture2D and
        /// List&lt;Texture2D&gt; loaded relative to documentPath, then lists whose value contains a
        /// double quote, then converters and ChangeType.
        /// </summary>
        public void SetValueFromProperty(object obj, PropertyInfo propertyInfo, string atrName, string atrValue)
        {
            if (propertyInfo.PropertyType.IsEnum)
            {
                SetValueEnumPropertyInfo(obj, propertyInfo, atrName, atrValue);
            }
            else if (propertyInfo.PropertyType == typeof(Texture2D))
            {
                string filename = atrValue;
                Texture2D texture2D = FileSystem.instance.LoadTextureForCurrentDocument(documentFolderType,documentPath, filename);
                if (texture2D != null)
                {
                    propertyInfo.SetValue(obj, texture2D, null);
                }
                else
                {
                    // A failed load is only logged; the property keeps its previous value.
                    int id = (obj is SerializableObject == false) ? 0 : (obj as SerializableObject).id;
                    Debug.LogError("[XMLLOADER ERROR] can not load texture for attr  " + atrName + "=" + atrValue + "For object obj.type= " + obj.GetType() + "obj.id=" + id + ". So create new filled by Color(0.5f, 0.5f, 0.5f, 0.5f)");
                }
            }
            else if (propertyInfo.PropertyType == typeof(List<Texture2D>))
            {
                string filenames = atrValue;
                // Exceptions from the list loader are not caught here and reach the caller.
                System.Collections.Generic.List<Texture2D> textures = FileSystem.instance.LoadTextureListForCurrentDocument(documentFolderType, documentPath, filenames);
                propertyInfo.SetValue(obj, textures, null);
            }
            else if (typeof(IList).IsAssignableFrom(propertyInfo.PropertyType) && atrValue.Contains("\""))
            {
                ParseListFromJArray(obj, propertyInfo, atrName, atrValue);
            }
            else
            {
                try
                {
                    var type = propertyInfo.PropertyType;
                    // Converters are consulted before the empty-value check, so they also receive
                    // null or empty strings.
                    var customConverter = CustomTypeDescriptor.GetCustomConverter(type);
                    if (customConverter != null)
                    {
                        var convertVal = customConverter.ConvertFrom(null, System.Globalization.CultureInfo.InvariantCulture, atrValue);
                        propertyInfo.SetValue(obj, convertVal, null);
                    }
                    else if (atrValue == null || atrValue == string.Empty)
                    {
                        if (propertyInfo.PropertyType == typeof(int))
                        {
                            propertyInfo.SetValue(obj, 0, null);
                        }
                    }
                    else
                    {
                        // ChangeType passes strings through and parses IConvertible targets with
                        // the current culture; other targets throw InvalidCastException, caught
                        // below.
                        object convertVal = Convert.ChangeType(atrValue, propertyInfo.PropertyType);
                        propertyInfo.SetValue(obj, convertVal, null);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError("[XMLLOADER ERROR]: error when try SetValue instance of \"" + obj.GetType() +
                                   "\" field = \"" + atrName + "\" value = \"" + atrValue + "\" e= \"" + e.Message + "\"");

                    // A value containing System.Collections usually comes from saving a collection
                    // through its default ToString, which is the type name, so the hint points to
                    // a missing converter.
                    if (atrValue != null && atrValue.Contains("System.Collections"))
                    {
                        Debug.LogError("[XMLLOADER ERROR] error reason: Thear no CustomTypeConvertor or it not registred in CustomTypeDescriptor for this type " + atrValue + ". For example, find all reference of ListPointConverter to undestasnd how to add new type converter ");
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors SetValueFromProperty without quoted-list parsing or empty-value handling: an
        /// empty string for an int field reaches Convert.ChangeType, throws FormatException and is
        /// only logged.
        /// </summary>
        public void SetValueFromField(object obj, FieldInfo fieldInfo, string atrName, string atrValue)
        {
            if (fieldInfo.FieldType.IsEnum)
            {
                SetValueEnumFieldInfo(obj, fieldInfo, atrName, atrValue);
            }
            else if (fieldInfo.FieldType == typeof(Texture2D))
            {

                string filename = atrValue;
               Texture2D texture2D = FileSystem.instance.LoadTextureForCurrentDocument(documentFolderType,documentPath, filename);
                if (texture2D != null)
                {
                    fieldInfo.SetValue(obj, texture2D);
                }
                else
                {
                    int id = (obj is SerializableObject == false) ? 0 : (obj as SerializableObject).id;
                    Debug.LogError("[XMLLOADER ERROR] can not load texture for attr  " + atrName + "=" + atrValue + "For object obj.type= " + obj.GetType() + "obj.id=" + id + ". So create new filled by Color(0.5f, 0.5f, 0.5f, 0.5f)");
                }
            }
            else if (fieldInfo.FieldType == typeof(List<Texture2D>))
            {
                string filenames = atrValue;
                // As in the property version, loader exceptions are not caught here.
                List<Texture2D> textures = FileSystem.instance.LoadTextureListForCurrentDocument(documentFolderType,documentPath, filenames);
                fieldInfo.SetValue(obj, textures);
            }
            else
            {
                try
                {
                    var type = fieldInfo.FieldType;
                    var customConverter = CustomTypeDescriptor.GetCustomConverter(type);
                    if (customConverter != null)
                    {
                        var convertVal = customConverter.ConvertFrom(null, System.Globalization.CultureInfo.InvariantCulture, atrValue);
                        fieldInfo.SetValue(obj, convertVal);
                    }
                    else
                    {
                        object convertVal = Convert.ChangeType(atrValue, fieldInfo.FieldType);
                        fieldInfo.SetValue(obj, convertVal);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError("[XMLLOADER ERROR]: error when try SetValue instance of \"" + obj.GetType() +
                                   "\" field = \"" + atrName + "\" value = \"" + atrValue + "\" e= \"" + e.Message + "\"");
                    if (atrValue != null && atrValue.Contains("System.Collections"))
                    {
                        Debug.LogError("[XMLLOADER ERROR] error reason: Thear no CustomTypeConvertor or it not registred in CustomTypeDescriptor for this type " + atrValue + ". For example, find all reference of ListPointConverter to undestasnd how to add new type converter ");
                    }
                }
            }
        }
    }

}
