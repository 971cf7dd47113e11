/*
 * Serializable description of a document file: folder type, model, subfolder, document and file
 * name, plus a hash value. Both constructors default the file name to main.json, and ToString puts
 * the class name first, then the parts joined by '/'.
 */
using CYDAVIK.Core.V1.Frameworks.Serialization;

namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
	public class FileInfo : SerializableObject
	{
		public FileInfo()
		{
			fileName = "main.json";
		}

        public FileInfo( DocumentFolderType documentFolderType, string modelName, string subFolderName, string documentName, string fileName = "main.json"  )
		{
			this.documentFolderType = documentFolderType;
			this.modelName = modelName;
			this.subFolderName = subFolderName;
			this.documentName = documentName;
			this.fileName = fileName;
		}

		public override string ToString()
		{
            return string.Format("{0}: {1}/{2}/{3}/{4}/{5}", GetType().Name, documentFolderType, modelName, subFolderName, documentName, fileName);
		}

        public DocumentFolderType documentFolderType { get; set; }
		public string modelName { get; set; }
		public string subFolderName { get; set; }
		public string documentName { get; set; }
		public string fileName { get; set; }
		public byte[] hashValue { get; set; }
	}
}
