using UnityEngine;
using Newtonsoft.Json.Linq;
using Ionic.Zip;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using CYDAVIK.Core.V1.Frameworks.Serialization;


namespace CYDAVIK.Core.V1.Navigation
{
    /// <summary>
    /// Load Navigation document from json. Navigation document haw to files 
    /// 1) Small file that contain main menu sturcture
    /// 2) File or list of files that contain  big json file with all available child documents
    /// </summary>
    public class NavigationDocumentLoader  
    {
        public NavigationDocumentLoader()
        {
        }



        /// <summary>
        /// Loads the document in folder.
        /// </summary>
        /// <returns>NavigationDocument</returns>
        /// <param name="documentFolderType">Folder type.</param>
        /// <param name="modelName">Model name.</param>
        /// <param name="subFolderName">Sub folder name.</param>
        /// <param name="documentName">document name.</param>
        /// <param name="errorMessage">Error message.</param>
        public static NavigationDocument LoadNavigationDocumenInFolder(DocumentFolderType documentFolderType, string modelName, string subFolderName,
                                                            string documentName, ref string errorMessage)
        {
            string fileContentSmall = FileSystem.instance.GetFileContent(documentFolderType, modelName, subFolderName, documentName, "examplePageData_small.json");
            string fileContentBig= FileSystem.instance.GetFileContent(documentFolderType, modelName, subFolderName, documentName, "SamplePages_big.json");
            if (fileContentSmall != null && fileContentBig != null)
            {
                return ParseNavigationDocument(fileContentSmall, fileContentBig);
            }
            return null;
        }

        static NavigationDocument ParseNavigationDocument(string fileContentSmall, string fileContentBig)
		{
            NavigationDocument doc = ParseNodes(fileContentBig);
            doc.currentActivityPage = ParseCurrentPage(fileContentSmall);

			return doc;
		}

		static NavigationDocument ParseNodes(string fileContentBig)
		{
            JObject jsonRoot = JObject.Parse(fileContentBig);
			if (jsonRoot == null)
			{
                Debug.LogError("can not find root node in json fileName  = " + fileContentBig);
				return null;
			}
            JObject payloadJsonRoot =  jsonRoot["payload"] as JObject;
            NavigationDocument doc = new NavigationDocument();
            JSONLoadingStrategy.instance.LoadAttributesToObjectFromNode(doc, payloadJsonRoot);

			return doc;
		}

        
		static ActivityPage ParseCurrentPage(string fileContentSmall)
		{
            ActivityPage page = new ActivityPage();
			JObject jsonRoot = JObject.Parse(fileContentSmall);
			if (jsonRoot == null)
			{
                Debug.LogError("can not find root node in json fileName  = " + fileContentSmall);
				return null;
			}
            JSONLoadingStrategy.instance.LoadAttributesToObjectFromNode(page, jsonRoot);
            JSONLoadingStrategy.instance.LoadChildToObjFromNode(page, jsonRoot);

			return page;
		}
    }
}
