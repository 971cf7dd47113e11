/*
 * Base saving strategy: its virtual hooks return null until a derived type overrides them, and
 * SaveFileInFolder writes one text file into the folder of the current document.
 */
using System;
using System.IO;
using System.Reflection;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace CYDAVIK.Core.V1.Frameworks.Serialization
{
    public class SavingStrategy : SerializationStrategy
    {
        #region API callbacks
        public virtual string SaveObjectInFolder(DocumentFolderType documentFolderType, string modelName, string subFolderName, string documentName, SerializableObject doc, ref string errorMessage)
        {
            return null;
        }
        #endregion

        public virtual string ConvertSerializebleObjectToString(SerializableObject obj)
        {
            return null;
        }

        public virtual object GetDefaultObject(Type type)
        {
            return null;
        }

        public virtual string GetPropertyAsString(object data, PropertyInfo propertyInfo)
        {
            return null;
        }

        /// <summary>
        /// Also retargets the inherited document path through InitCurentDocPath, which later
        /// texture loads in SetValueFromProperty and SetValueFromField read. The folder is passed
        /// to ClearDir if it exists, otherwise created, before SaveFile runs. Any exception is
        /// logged and reported as false.
        /// </summary>
        public bool SaveFileInFolder(DocumentFolderType documentFolderType, string modelName, string subFolderName, string documentName, string mainFileName, string docInStr)
        {
            try
            {
                InitCurentDocPath(documentFolderType, modelName, subFolderName, documentName);

                // This is the file path: model M, subfolder S, document D and file doc.xml give
                // M/S/D/doc.xml.
                string documentFolderPath = System.IO.Path.Combine(documentPath, mainFileName);

                if (FileSystem.instance.IsDirectoryExists(documentFolderType, documentPath))
                {
                    FileSystem.instance.ClearDir(documentFolderType, documentPath);
                }
                else
                {
                    FileSystem.instance.CreateDirectory(documentFolderType, documentPath);
                }

                FileSystem.instance.SaveFile(documentFolderType, documentFolderPath, docInStr, false);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
            return true;
        }
    }


}
