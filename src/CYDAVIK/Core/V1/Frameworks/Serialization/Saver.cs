/*
 * Mirrors Loader on the writing side: the constructor picks a JSON or XML saving strategy from
 * Facade.serializationType, and every public method forwards to it.
 */
using CYDAVIK.Core.V1.Frameworks.Serialization;
using System.Reflection;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
namespace CYDAVIK.Core.V1.Frameworks.Serialization{
	public class Saver{

		private SavingStrategy savingStrategy;

		// Synh singleton
		private static Saver m_instance;
		public Saver()
		{
            
            if (Facade.serializationType == SerializationType.JSON)
            {
                savingStrategy = new JSONSavingStrategy();
            }
            else 
            {
                savingStrategy = new XMLSavingStrategy();
            }
            
		}

		public static Saver instance
		{
			get
			{
				if (m_instance == null)
				{

                    // Touching Loader.instance makes sure Loader exists and its converters are
                    // registered before the first save, and it advances Loader's id counter by
                    // one.
                    Loader.instance.GetNextInstanceId();

					m_instance = new Saver();

				}
				return m_instance;
			}
		}

		public string SaveObjectInFolder(DocumentFolderType documentFolderType, string modelName, string subFolderName, string documentName, MonoMVC.SerializableObject doc, ref string errorMessage)
		{
			return savingStrategy.SaveObjectInFolder(documentFolderType,modelName, subFolderName, documentName, doc, ref errorMessage);
		}

		public string ConvertObjectToString(MonoMVC.SerializableObject obj)
		{
			return savingStrategy.ConvertSerializebleObjectToString(obj);
		}

		public string GetPropertyAsString(object data,PropertyInfo propertyInfo)
		{
			return savingStrategy.GetPropertyAsString(data,propertyInfo);
		}

		public bool SaveFileInFolder(DocumentFolderType documentFolderType, string modelName, string subFolderName, string documentName, string mainFileName, string docInStr)
		{
			return savingStrategy.SaveFileInFolder(documentFolderType,modelName , subFolderName , documentName , mainFileName , docInStr );
		}

	}
		
}
