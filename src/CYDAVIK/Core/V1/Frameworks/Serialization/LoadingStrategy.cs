/*
 * Base loading strategy whose virtual load methods return null and whose string setter does
 * nothing; JSONLoadingStrategy overrides them. The constructor makes streaming assets the default
 * folder for reads.
 */
using System;
using System.Reflection;
using CYDAVIK.Core.V1.Frameworks.MonoMVC; 
using UnityEngine;
using UnityEngine.UI;
namespace CYDAVIK.Core.V1.Frameworks.Serialization{
	public class LoadingStrategy : SerializationStrategy
	{

		public LoadingStrategy() : base()
		{
			documentFolderType = DocumentFolderType.STREAMING_ASSETS; 
		}

		public virtual SerializableObject LoadObjectInFolder(DocumentFolderType documentFolderType, string modelName, string subFolderName, string documentName, ref string errorMessage, Type recomendedType)		{
			return null; 
		}


		public virtual SerializableObject LoadByFileContent(string fileContent, Type recomendedType)
		{
			return null; 
		}


		public virtual void SetPropertyFromString(object data, PropertyInfo propertyInfo, string valueStr)
		{
			
		}





	}
}
