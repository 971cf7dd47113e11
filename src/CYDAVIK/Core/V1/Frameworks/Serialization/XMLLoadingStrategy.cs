/*
 * Loads documents saved by XMLSavingStrategy: the XML under the "document" root is read back into
 * the tree the JSON strategy loads objects from.
 */
using System;
using System.Xml;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using Newtonsoft.Json;

namespace CYDAVIK.Core.V1.Frameworks.Serialization
{
	public class XMLLoadingStrategy : JSONLoadingStrategy
	{
		public override SerializableObject LoadByFileContent(string fileContent, Type recomendedType)
		{
			if (string.IsNullOrEmpty(fileContent))
			{
				return base.LoadByFileContent(fileContent, recomendedType);
			}
			XmlDocument document = new XmlDocument();
			document.LoadXml(fileContent);
			return base.LoadByFileContent(JsonConvert.SerializeXmlNode(document.DocumentElement, Newtonsoft.Json.Formatting.None, true), recomendedType);
		}
	}
}
