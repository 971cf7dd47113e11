/*
 * Turns a SerializableObject tree into JSON and writes it as main.json in a document folder.
 * SaveObjectInFolder prepares the folder and calls ConvertSerializebleObjectToString, which
 * recurses through SerializableObjectToJObject. Each node gets class and namespace, its id, its
 * public fields and then its public properties. Nested serializable objects become nested JSON
 * objects and Dictionary<int, SerializableObject> members become arrays. Textures are saved as
 * separate files under documentPath and referenced by name. Other values are written as strings
 * only when they differ from a default-constructed instance, which is cached per type in
 * m_defautObjects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using CYDAVIK.Core.V1.Frameworks.Serialization;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace CYDAVIK.Core.V1.Frameworks.Serialization
{
	public class JSONSavingStrategy : SavingStrategy
	{


		public JSONSavingStrategy() : base()
		{

			// This strategy's default folder is persistent data.
			documentFolderType = DocumentFolderType.PERSISTENT_DATA; 
		}



				

		public override string SaveObjectInFolder(DocumentFolderType documentFolderType, string modelName, string subFolderName, string documentName, SerializableObject doc, ref string errorMessage)
		{
			try 
			{



				// documentPath is read right after this call, both for main.json and by the
				// texture-saving steps during serialization.
				InitCurentDocPath(documentFolderType,modelName, subFolderName, documentName); 
				string newDocumentPath = Path.Combine(documentPath, "main.json"); 
			


				// An existing folder is emptied, so files from an earlier save do not remain
				// beside the new ones.
				if (FileSystem.instance.IsDirectoryExists(documentFolderType, documentPath))
				{
					FileSystem.instance.ClearDir(documentFolderType, documentPath);
				}
				else
				{
					FileSystem.instance.CreateDirectory(documentFolderType, documentPath);
				}

				string jsonText = this.ConvertSerializebleObjectToString(doc);
				FileSystem.instance.SaveFile(documentFolderType, newDocumentPath, jsonText, false);

				// Returns the written JSON; on an exception it returns string.Empty and
				// errorMessage holds the type, message and stack trace.
				return jsonText;
			} 
			catch(Exception e)
			{
				if (e == null)
				{
					errorMessage = "unknown error";  
					return string.Empty;
				}

				errorMessage = e.GetType().Name + " : " + e.Message + " STACK : " + e.StackTrace;  
				return string.Empty;
			}             
		}


		

		public override string ConvertSerializebleObjectToString(SerializableObject obj)
		{
			JObject jObjRoot = SerializableObjectToJObject(obj,null); 

			return jObjRoot.ToString();
		}

		JObject SerializableObjectToJObject(SerializableObject obj, object parentObj)
		{	
			JObject jObjRoot = new JObject ();

			string namespaceName = obj.GetType().Namespace != null ? obj.GetType().Namespace.ToString() : string.Empty;

			bool hasClassInfo = true;
			// A child whose type equals the first generic argument of its container's type omits
			// class and namespace, and the loader recreates it from GetChildType. A Foo in a
			// container of Foo omits them; a subclass Bar keeps them.
			if (parentObj is SerializableContainerBase)
			{
				Type pt = parentObj.GetType();
				Type parentContainerType = pt.GetFirstGenericArgumentInHierarchy ();
				if (parentContainerType == obj.GetType())
				{
					hasClassInfo = false;
				}
			}
		
			if (hasClassInfo)
			{
				jObjRoot.Add ("class", obj.GetType().Name.ToString());
				jObjRoot.Add ("namespace",namespaceName);
			}

		


			AddAttibutesFromField (obj, jObjRoot, parentObj);

			AddAttibutesFromProperty (obj, jObjRoot, parentObj);


			return jObjRoot; 


		}



		void AddAttibutesFromField (SerializableObject obj, JObject node, object parentObj)
		{
			// Every node gets "id" as a string, including 0; the loader reads it back through
			// reflection.
			node.Add ("id",obj.id.ToString());

			FieldInfo[] fields = obj.GetType().GetFields();
			object defaltObj = GetDefaultObject (obj.GetType ()); 

			foreach (FieldInfo fieldInfo in fields)
			{
				object[] attributes = fieldInfo.GetCustomAttributes(typeof(NoSerialization), true);
				if (attributes.Length > 0)
				{
					continue; 
				}

				object objInObj = fieldInfo.GetValue(obj); 
				if (objInObj == null)
				{
					continue;
				}


				if (objInObj is Texture2D)
				{
					Texture2D t = objInObj as Texture2D;
					if (string.IsNullOrEmpty (t.name))
					{
						// An unnamed texture gets a generated name, for example objId_7_icon for
						// id 7 and field icon. That name serves as both the file name under
						// documentPath and the JSON value.
						t.name = "objId_" + obj.id + "_" + fieldInfo.Name; 
					}
					node.Add (fieldInfo.Name, t.name);
					FileSystem.instance.SaveTextureToCurrentDocument (t, documentFolderType, documentPath, t.name);
				}
				else if (objInObj is List<Texture2D>)
				{
					List<Texture2D> l = objInObj as List<Texture2D>;
					// Whatever SaveTextureListToCurrentDocument returns is stored as this field's
					// value.
					node.Add (fieldInfo.Name , FileSystem.instance.SaveTextureListToCurrentDocument (l, documentFolderType,documentPath));
				}
				else if (objInObj is SerializableObject)
				{
					JObject o1 = SerializableObjectToJObject(objInObj as SerializableObject, parentObj);
					node.Add (fieldInfo.Name, o1);
				}

				else if (objInObj is Dictionary<int, SerializableObject>)
				{
					if (objInObj != null && (objInObj as Dictionary<int, SerializableObject>).Count > 0)
					{
						// The key is "children" whatever the field is called, matching the
						// loader's first lookup; an empty dictionary writes nothing.
						node.Add ("children" , ChildListToJArray (objInObj as Dictionary<int, SerializableObject>, obj));
					}
				}
				else if (!objInObj.Equals(fieldInfo.GetValue (defaltObj)))
				{
					CustomTypeConverter customConverter = CustomTypeDescriptor.GetCustomConverter(fieldInfo.FieldType);

					if (customConverter != null)
					{ 
						ICollection hasCount = null;
						if (fieldInfo.GetValue (obj) is ICollection)
						{
							hasCount = fieldInfo.GetValue (obj) as ICollection; 
						}
						// An empty collection, or a converter that returns null or an empty
						// string, writes nothing for this field.
						if (hasCount == null || hasCount.Count > 0)
						{
							string str = (String)customConverter.ConvertTo(null, System.Globalization.CultureInfo.InvariantCulture, fieldInfo.GetValue(obj), typeof(String));
							if (str!= null && str.Length > 0)
							{
								node.Add (fieldInfo.Name, str);
							}
						}
					}
					else
					{
						node.Add (fieldInfo.Name, fieldInfo.GetValue(obj).ToString());
					}

				}
			}
		}

			


		/// <summary>
		/// Returns null to omit the property, otherwise a string or a JToken. The order is: id and
		/// NoSerialization excluded, null skipped, textures saved, nested objects without a
		/// converter recursed, dictionaries turned into arrays, default values skipped, then the
		/// converter or ToString applied.
		/// </summary>
		object GetAttrValueForNode(PropertyInfo propertyInfo, object obj, object parentObj)
		{

			object defaltObj = GetDefaultObject (obj.GetType ()); 

			if (propertyInfo.Name == "id")
			{
				//id is already written to the node
				return null; 
			}

			object[] attributes = propertyInfo.GetCustomAttributes(typeof(NoSerialization), true);
			if (attributes.Length > 0)
			{
				return null; 
			}

			object objInObj = propertyInfo.GetValue(obj,null); 
			if (objInObj == null)
			{
				return null;
			}


			if (objInObj is Texture2D)
			{
				Texture2D t = objInObj as Texture2D;
				if (string.IsNullOrEmpty (t.name))
				{
					// The generated name uses the owner's hash code and the property name, for
					// example layer_hash_1234_icon.
					t.name = "layer_hash_" + obj.GetHashCode() + "_" + propertyInfo.Name; 
				}
				FileSystem.instance.SaveTextureToCurrentDocument(t, documentFolderType, documentPath, t.name);
				return t.name;
			}
			if (objInObj is List<Texture2D>)
			{
				List<Texture2D> l = objInObj as List<Texture2D>;
				return FileSystem.instance.SaveTextureListToCurrentDocument(l, documentFolderType, documentPath);
			}

			if (objInObj is SerializableObject)
			{
				CustomTypeConverter customConverter = CustomTypeDescriptor.GetCustomConverter(propertyInfo.PropertyType);

				if (customConverter == null)
				{
					JObject o1 = SerializableObjectToJObject(objInObj as SerializableObject, parentObj);
					return o1;
				}
			}




			if (objInObj is Dictionary<int, SerializableObject>)
			{
				if (objInObj != null && (objInObj as Dictionary<int, SerializableObject>).Count > 0)
				{
					// Unlike the field path, a dictionary property is written under the property's
					// own name.
					return ChildListToJArray (objInObj as Dictionary<int, SerializableObject>, obj);
				}
				return null; 
			}
		

			//Skip default values
			if (!objInObj.Equals (propertyInfo.GetValue(defaltObj,null)))
			{ 				
				CustomTypeConverter customConverter = CustomTypeDescriptor.GetCustomConverter(propertyInfo.PropertyType);

				if (customConverter != null)
				{ 
					ICollection hasCount = null;
					if (propertyInfo.GetValue (obj, null) is ICollection)
					{
						hasCount = propertyInfo.GetValue (obj, null) as ICollection; 
					}

					if (hasCount != null && hasCount.Count == 0)
					{
						return null;
					}

					// A converter that yields null or an empty string does not omit the value
					// here; control falls through to the final ToString.
					if (hasCount == null || hasCount.Count > 0)
					{
						string str = (String)customConverter.ConvertTo(null, System.Globalization.CultureInfo.InvariantCulture, propertyInfo.GetValue(obj, null), typeof(String));
						if (str!= null && str.Length > 0)
						{
							return str;						
						}
					}
				}
		
			}
			else
			{
				return null;
			}

		


			return (propertyInfo.GetValue(obj, null)).ToString(); 
		}


		void AddOneProperty(PropertyInfo propertyInfo, object obj, JObject node, object parentObj)
		{
			string propertyName = propertyInfo.Name;
			// The value is either added as-is when it is a string or JToken, or only logged when
			// it is another type.
			object objToNodeAttrValue = GetAttrValueForNode(propertyInfo, obj, parentObj); 

			if (objToNodeAttrValue != null)
			{
				if (objToNodeAttrValue is string)
				{
					node.Add(propertyName, objToNodeAttrValue as string);
				}
				else if (objToNodeAttrValue is JToken)
				{
					node.Add(propertyName, objToNodeAttrValue as JToken);
				}
				else
				{
					Debug.Log("JSON node  supporter type objToNodeAttrValue = " + objToNodeAttrValue.GetType());
				}
			}	
		}




		void AddAttibutesFromProperty(SerializableObject obj, JObject node, object parentObj)
		{
			PropertyInfo[] propertiesInfo = obj.GetType().GetProperties();

			foreach (PropertyInfo propertyInfo in propertiesInfo)
			{
				AddOneProperty(propertyInfo,obj,node,parentObj);

			}
		}


		/// <summary>
		/// Each child is written with the dictionary's owner as parent, so the container type check
		/// in SerializableObjectToJObject applies; array order follows the dictionary's
		/// enumeration, and ids travel in each node's "id".
		/// </summary>
		JArray ChildListToJArray(Dictionary<int, SerializableObject> dict, object parentObj)
		{

			JArray jArray = new JArray();

			foreach (SerializableObject child in dict.Values)
			{
				JObject node = SerializableObjectToJObject(child, parentObj);
				jArray.Add(node);
			}


			return jArray;
		}
		/// <summary>
		/// Builds one instance per type with the parameterless constructor and caches it. If
		/// construction fails, the error is logged, no entry is added, and the lookup on the return
		/// line throws KeyNotFoundException.
		/// </summary>
		public override object GetDefaultObject(Type type)
		{
			if (!m_defautObjects.ContainsKey(type))
			{
				try
				{
					object obj = Activator.CreateInstance(type);
					m_defautObjects.Add(type, obj);
				}
				catch (Exception)
				{
					Debug.LogError("Can not create instance of type type = " + type + " May be you need public constuctor by default"); 
				}

			}
			return m_defautObjects[type];
		}





		public override string GetPropertyAsString(object data, PropertyInfo propertyInfo)
		{
			// id is returned directly because GetAttrValueForNode skips it.
			if (propertyInfo.Name == "id")
			{
				return propertyInfo.GetValue(data, null).ToString();
			}
			// Applies the save rules to one property, with no parent given, so a default, null or
			// excluded value returns null and a JToken comes back as JSON text.
			object value = GetAttrValueForNode(propertyInfo, data, null);

			if (value == null)
			{
				return null; 
			}

			return value.ToString(); 
		}
	}
}
