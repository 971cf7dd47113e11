/*
 * Builds a tree of SerializableObject instances from JSON text parsed with Newtonsoft.Json.
 * LoadObjectInFolder and LoadByFileContent parse the text and hand the root token to
 * LoadObjectFromNode. LoadObjectFromNode creates the object from an "import" file, from the
 * "class"/"namespace" keys, from the parent context, or from the recommended type. It then fills
 * the object with LoadAttributesToObjectFromNode and LoadChildToObjFromNode, and both of these
 * recurse back into LoadObjectFromNode, so the tree is built depth first. Scalar values reach
 * public fields or properties through reflection, matched by exact name or by an AlternativeName
 * attribute, and are passed on as text to the base setters. One shared instance is exposed through
 * the lazy instance property.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using CYDAVIK.Core.V1.Frameworks.MonoMVC; 
using CYDAVIK.Core.V1.Frameworks.Serialization;
using CYDAVIK.Core.V1.Navigation; 
using UnityEngine;
using UnityEngine.UI; 
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq; 

namespace CYDAVIK.Core.V1.Frameworks.Serialization{
	public class JSONLoadingStrategy : LoadingStrategy{
		static JSONLoadingStrategy m_instance = null;
		/// <summary>
		/// Created on first read and reused for every later call.
		/// </summary>
		public static JSONLoadingStrategy instance
		{
			get
			{
				if (m_instance == null) {
					Loader.instance.GetNextInstanceId();
					m_instance = new JSONLoadingStrategy (); 
				}
				return m_instance;
			}
		}





		//loading

		public override SerializableObject LoadByFileContent(string fileContent, Type recomendedType)
		{
			// Null or empty text logs an error and returns null instead of reaching the parser.
			if (string.IsNullOrEmpty(fileContent))
			{
				Debug.LogError("can not read xml fileName  = " + fileContent);
				return null;
			}
			// JToken.Parse throws on malformed JSON and nothing here catches it, so the exception
			// reaches the caller (LoadObjectInFolder catches it).
			JToken root = JToken.Parse (fileContent);


			if (root == null)
			{
				Debug.LogError("can not find root node in xml fileName  = " + fileContent);
				return null;
			}

			// The root has no parent and no owning property, so the recommended type is what
			// decides its class when the JSON has no "class" or "namespace" key.
			return LoadObjectFromNode(root, null, null, recomendedType);
		}


		/// <summary>
		/// Reads from this strategy's own documentFolderType and parses the result as a standalone
		/// document; used for "import" and "importChild" entries.
		/// </summary>
		SerializableObject LoadFromFileByFileName(string fileName, Type recomendedType)
		{


			string fileContent = FileSystem.instance.GetFileContent(documentFolderType, fileName);

			return LoadByFileContent(fileContent, recomendedType);
		}

		public void LoadChildToObjFromNode(SerializableObject obj, JToken parentToken)
		{
			string containerName = GetChildrenContainerName(obj.GetType());

			// A token that is itself a JArray is used directly; otherwise the "children" key is
			// tried before the name given by GetChildrenContainerName.
			JArray arrayToLoad = parentToken is JArray ? parentToken as JArray : parentToken["children"] as JArray; 


			if (arrayToLoad == null)
			{
				arrayToLoad = parentToken[containerName] as JArray;
				if (arrayToLoad == null)
				{
					if (containerName == "this" || obj.GetType().IsClassMarkedByAttibute(typeof(AllowRootAsArray)))
					{
						arrayToLoad = parentToken as JArray; 
					}

				}


			}



			if (arrayToLoad != null )
			{

				int childId = 0; 
				// The foreach casts each element to JObject, so an array element that is not an
				// object throws InvalidCastException.
				foreach (JObject childToken in arrayToLoad)
				{    
					SerializableObject child = LoadObjectFromNode(childToken, obj, null, null);
					if (child != null)
					{
						obj.Add(child);
					}		
					else
					{
						Debug.LogError("[JSONLOADER ERROR]: Can not add child to object " + obj.name + " in object whith type " + obj.GetType().Name + "because child is null XML child index is " + childId);
					}
					// childId counts positions only so the error message can point at the failing
					// element.
					childId++; 
				}
			}
			else
			{
				if (obj is NavigationNode)
				{
					bool b = obj.GetType().IsClassMarkedByAttibute(typeof (AllowRootAsArray)); 
					Debug.Log ("b = " + b); 
				}
				// Without a child array, types whose container name is "this" or that carry
				// AllowRootAsArray take children from integer-named properties. For example, {"3":
				// {...}} loads a child and gives it id 3, while a name that ToInt turns into 0 is
				// skipped.
				if (containerName == "this"  || obj.GetType().IsClassMarkedByAttibute(typeof(AllowRootAsArray)))
				{
							
					foreach (JToken childToken in parentToken)
					{
						if (!(childToken is JProperty))
						{
							continue;
						}

						JProperty childProperty = childToken as JProperty;  
						string atrName = childProperty.Name.ToString();
						JToken atrValue = childProperty.Value;

						int childId = ViewExtensions.ToInt(atrName);

						if (childId != 0)
						{
							SerializableObject child = LoadObjectFromNode(atrValue, obj, null, null);
							if (child != null)
							{
								// The property name overrides any id the child read from its own
								// "id" key.
								child.id = childId; 
								obj.Add(child);
							}		
							else
							{
								Debug.LogError("[JSONLOADER ERROR]: Child is empty atrName =  " + atrName + " atrValue = " + atrValue + " obj.type=" + obj.GetType());
							}

						}


					}


				}
			}



			return;
		}


		/// <summary>
		/// Picks the type to instantiate in this order: the recommended type when the node has
		/// neither class nor namespace; the named class when there is no parent or a class is
		/// given; otherwise the parent container's GetChildType, then the owning property's type,
		/// then the parent's own type. For example, {"id":"4"} inside a container whose child type
		/// is Foo creates a Foo.
		/// </summary>
		SerializableObject CreateObjectByTagNameAndParentType(string className, string namespaceName, object  parentObject, PropertyInfo thisObjectPropertyInParent, Type recomendedType)
		{




			if (className == null && namespaceName == null && (recomendedType != null))
			{
				return Activator.CreateInstance(recomendedType) as SerializableObject;
			}


			if (parentObject == null)
			{
				return CreateObjectByTagName(className, namespaceName);
			}


			if (className != null)
			{
					return CreateObjectByTagName(className, namespaceName);
			}



			if (parentObject != null && ((parentObject is SerializableContainerBase)))
			{
				System.Type t = (parentObject as SerializableContainerBase).GetChildType();
				className = t.Name;
				namespaceName = t.Namespace;

				return CreateObjectByTagName(className, namespaceName);

			}
			if (parentObject != null && thisObjectPropertyInParent != null)
			{
			
				className = thisObjectPropertyInParent.PropertyType.Name;
				namespaceName = thisObjectPropertyInParent.PropertyType.Namespace;
				return CreateObjectByTagName(className, namespaceName);
				
			}

			if (parentObject != null)
			{
			
				className = parentObject.GetType().Name;
				namespaceName = parentObject.GetType().Namespace;
				return CreateObjectByTagName(className, namespaceName);
			}	

			if (recomendedType != null)
			{
				return Activator.CreateInstance(recomendedType) as SerializableObject;
			}



			Debug.LogError("no data to create class ");
			return null;
		}



		/// <summary>
		/// A JArray node carries no id, class, namespace or import keys, so its type comes only
		/// from the parent context or the recommended type.
		/// </summary>
		SerializableObject LoadObjectFromNode(JToken node, object parentObject, PropertyInfo thisObjectPropertyInParent, Type recomendedType)
		{

			int childId = 0; 

			if (node is JArray)
			{
				Debug.Log ("JA"); 
			}



			if (!(node is JArray) && node["id"] != null)
			{
				// This childId only feeds the import error message; the object's own id is set
				// from "id" by the attribute pass like any other member.
				childId =  ViewExtensions.ToInt(node["id"].ToString());
			}

			string className = node is JArray ? null : (string)node["class"];
			string namespaceName = node is JArray ? null : (string)node["namespace"];
	    
			SerializableObject obj = null;


			JToken importNode = node is JArray ? null : node["import"];

			// With an "import" string, the object comes from that file, and this node's keys and
			// children are still applied on top afterwards, so local values override the imported
			// ones.
			if (importNode != null && importNode.Type == JTokenType.String)
			{  
				string fileName = (string)importNode;
				obj = LoadFromFileByFileName(fileName,recomendedType);

				if (obj == null)
				{
					Debug.LogError("Try import node " + className + " id=" + childId + " from file=" + fileName + "but failfull node is " + node.ToString());
				}
			}
			else
			{ 
				obj = CreateObjectByTagNameAndParentType(className, namespaceName, parentObject, thisObjectPropertyInParent, recomendedType);
			}

			if (obj == null)
			{
				return null;
			}


			// Attributes are applied before children, and importChild below depends on that order.
			LoadAttributesToObjectFromNode(obj, node);
			LoadChildToObjFromNode(obj, node);


			string importChildFolder = node is JArray ? null : (string)node["importChild"];

			if (importChildFolder != null)
			{
				// The folder is read from obj.importChild, which the attribute pass at 268 can
				// fill from the same "importChild" key.
				List<string> childForImportNames = FileSystem.instance.GetFileNamesInDirectory(documentFolderType,obj.importChild);

				foreach (string childFileName in childForImportNames)
				{
					SerializableObject child =  LoadFromFileByFileName(childFileName,recomendedType);

					if (child != null)
					{
						obj.Add(child);
					}

					else
					{
						Debug.LogError("[JSONLOADER ERROR]: Can not add child to object " + obj.name + " in object whith type " + obj.GetType().Name + "because child is null. Try load child from file childFileName= " + childFileName);
					}

				}
			}
			return obj;
		}



		/// <summary>
		/// Scans public properties, with inherited attributes included, and returns the first whose
		/// AlternativeName matches exactly, or null when none does.
		/// </summary>
		PropertyInfo GetPropertyByAlterName(Type t, string alterName)
		{
			PropertyInfo[] props = t.GetProperties();

			foreach (PropertyInfo p in props)
			{
				object[] attObjs = p.GetCustomAttributes(typeof(AlternativeName), true);
				foreach (object attObj in attObjs)
				{
					AlternativeName atr = attObj as AlternativeName;
					if (atr.name == alterName)
					{
						return p; 
					}
				}
			}
			return null;

		}

		/// <summary>
		/// An AlternativeChildrenName declared on the type itself wins over one inherited from a
		/// base class; with neither, the key is "children".
		/// </summary>
		string GetChildrenContainerName(Type t)
		{
			
			foreach (object attObj in t.GetCustomAttributes(typeof(AlternativeChildrenName), false))
			{
				return (attObj as AlternativeChildrenName).name;
			}

			foreach (object attObj in t.GetCustomAttributes(typeof(AlternativeChildrenName), true))
			{
				return (attObj as AlternativeChildrenName).name;
			}
			return "children";
		}



		/// <summary>
		/// Creates a container of the property's type and loads each element with that container as
		/// parent, so elements without "class" get the container's child type.
		/// </summary>
		void JArrayToContainer(SerializableObject obj, PropertyInfo containerPropertyInfo, JArray jArray)
		{

			if (containerPropertyInfo.PropertyType.IsSubclassOf (typeof(SerializableContainerBase)))
			{
				SerializableContainerBase t = CreateObjectByTagName(containerPropertyInfo.PropertyType.Name, containerPropertyInfo.PropertyType.Namespace) as SerializableContainerBase;

				foreach (JToken element  in jArray)
				{

					SerializableObject child = LoadObjectFromNode(element, t, null, null);
					if (child != null)
					{
						t.Add(child);
					}

				}
			}
			else
			{
				Debug.LogError("[JSONLOADER ERROR]: JArray requiare property type SerializableContainer propertyInfo.name=" + containerPropertyInfo.Name + "jArray = " + jArray);
			}
		}

		/// <summary>
		/// Applies each JSON key except the children container, "class" and "namespace". Lookup
		/// tries a public field by exact name, then a public property, then a property with a
		/// matching AlternativeName.
		/// </summary>
		public void LoadAttributesToObjectFromNode(SerializableObject obj, JToken node)
		{

			string containerName = GetChildrenContainerName(obj.GetType());
		
			Type t = obj.GetType();

			int childId = 0; 

			// For a JArray node the children are not JProperty tokens, so this loop does nothing.
			foreach (JToken childToken in node.Children())
			{
				if (!(childToken is JProperty))
				{
					continue;
				}

				JProperty childProperty = childToken as JProperty;  
				string atrName = childProperty.Name.ToString();

				if (atrName == containerName)
				{
					continue;
				}
				if (atrName == "class")
				{
					continue;
				}
				if (atrName == "namespace")
				{
					continue;
				}

				JToken atrValue = childProperty.Value;

				if (obj is NavigationNode)
				{
					// For navigation nodes, "navigation_node_id" sets id, and the same key is then
					// still looked up as a member below.
					if (atrName == "navigation_node_id")
					{
						obj.id = ViewExtensions.ToInt(atrValue.ToString());
					}
				}




				FieldInfo fieldInfo = t.GetField(atrName);


				if (fieldInfo != null)
				{
					SetValueFromFieldAndObj(obj, fieldInfo, atrName, atrValue);
				}
				else
				{
					PropertyInfo propertyInfo = t.GetProperty(atrName);

					if (propertyInfo == null)
					{
						propertyInfo = GetPropertyByAlterName(t, atrName); 
					}
																	

					if (propertyInfo != null)
					{
						SetValueFromPropertyAndObj(obj, propertyInfo, propertyInfo.Name, atrValue);						
					}
					else
					{

						string id  = "id not set"; 
						if (node["id"]!= null)
						{
								id = node["id"].ToString(); 
						}

						// Integer-named keys are child entries that LoadChildToObjFromNode
						// handles, so only names that give 0 are reported as unknown.
						childId = ViewExtensions.ToInt(atrName); 
						if (childId == 0)
						{
							Debug.LogError("[JSONLOADER ERROR]: Can not find public field/property with name=\"" + atrName + "\" in object whith type=\"" + obj.GetType().Name +"\" id = \""+id+"\"");

						}
					}
				}
			}
		}

 

		public override SerializableObject LoadObjectInFolder(DocumentFolderType documentFolderType, string modelName, string subFolderName, string documentName, ref string errorMessage, Type recomendedType)
		{
			SerializableObject loadedObj = null; 

			// The document path is recorded before reading; the file read is always main.json
			// inside folder/model/subfolder/document.
			InitCurentDocPath(documentFolderType,modelName,subFolderName,documentName);


			try
			{

				string fileContent = FileSystem.instance.GetFileContent(documentFolderType, modelName, subFolderName, documentName, "main.json");
				loadedObj = LoadByFileContent(fileContent, recomendedType);
				return loadedObj;


			}
			catch (Exception e)
			{
				// Any read or parse exception becomes "Type : message STACK : trace" in
				// errorMessage and the method returns null; on success errorMessage is left
				// untouched.
				errorMessage = e.GetType().Name + " : " + e.Message + " STACK : " + e.StackTrace;  

				Debug.LogError("[JSONLOADER ERROR] "  + errorMessage);
				Debug.LogError("[JSONLOADER ERROR] " +  documentFolderType + modelName + subFolderName + documentName + "main.json");

			}
			return null;


		}




		void SetValueFromPropertyAndObj(object obj, PropertyInfo propertyInfo, string atrName, JToken token)
		{

			if (atrName == "activityContainer")
			{
				Debug.Log ("2.2"); 
			}


			// A property typed as a SerializableObject subclass with no custom converter is loaded
			// as a nested object. The PropertyInfo is passed on so that an untyped node takes the
			// property's type.
			if (propertyInfo.PropertyType.IsSubclassOf (typeof(SerializableObject)))
			{


				if (atrName == "activityContainer")
				{
					Debug.Log ("2.3"); 
				}
				CustomTypeConverter customConverter = CustomTypeDescriptor.GetCustomConverter(propertyInfo.PropertyType);

				if (customConverter == null)
				{

					if (atrName == "activityContainer")
					{
						Debug.Log ("2.4"); 
					}


		
					SerializableObject child = LoadObjectFromNode(token, obj,  propertyInfo, null);
					propertyInfo.SetValue(obj, child, null);
					return;
				}
			}


			if (atrName == "activityContainer")
			{
				Debug.Log ("2.7"); 
			}


			// Everything else goes on as the token's text: a JSON 5 becomes "5", and a nested
			// object becomes its JSON text.
			SetValueFromProperty(obj, propertyInfo, atrName, token.ToString());
		}


		void SetValueFromFieldAndObj(object obj, FieldInfo fieldInfo, string atrName, JToken token)
		{

			if (fieldInfo.FieldType.IsSubclassOf (typeof(SerializableObject)))
			{
				CustomTypeConverter customConverter = CustomTypeDescriptor.GetCustomConverter(fieldInfo.FieldType);

				if (customConverter == null)
				{
					// No FieldInfo is passed on, so a nested node without "class" takes the parent
					// container's child type or the parent's own type, not the field type.
					SerializableObject childObject = LoadObjectFromNode(token, obj, null, null);

	 
							
					fieldInfo.SetValue(obj, childObject);	
					return;
				}
			}
		

			SetValueFromField(obj, fieldInfo, atrName, token.ToString());
		}




		public override void SetPropertyFromString(object obj, PropertyInfo propertyInfo, string valueStr)
		{
			// Takes the raw string straight to SetValueFromProperty, without the nested-object
			// handling.
			SetValueFromProperty(obj, propertyInfo, propertyInfo.Name, valueStr);
		
		}
	}
}
