/*
 * Saves documents as XML (Facade.serializationType XML): the tree the JSON strategy builds,
 * written as elements under a "document" root, lists marked so that they read back as lists.
 */
using System.Xml;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using Newtonsoft.Json;

namespace CYDAVIK.Core.V1.Frameworks.Serialization
{
	public class XMLSavingStrategy : JSONSavingStrategy
	{
		public override string ConvertSerializebleObjectToString(SerializableObject obj)
		{
			XmlDocument document = JsonConvert.DeserializeXmlNode(base.ConvertSerializebleObjectToString(obj), "document", true);
			return document.OuterXml;
		}
	}
}
