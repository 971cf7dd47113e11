/*
 * Collection of file descriptors used to decide which files differ from a remote list. Two
 * descriptors count as the same file when their model, sub-folder, document and file names all
 * match; folder type and hash play no part in that match. DoesSameFileNeedToBeUpdated then
 * compares hashes byte by byte through IsByteArraySame. Test_CreateTest builds a sample list of
 * six server entries.
 */
using UnityEngine;

using CYDAVIK.Core.V1.Forms;
using CYDAVIK.Core.V1.Frameworks.Serialization;


namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    public class FileInfoContainer : SerializableContainer<FileInfo>
    {
        public FileInfoContainer()
        {
        }

        public static FileInfoContainer Test_CreateTest()
        {
            FileInfoContainer fileInfoContainer = new FileInfoContainer();
              // The sub-folder is read from Facade at call time, so the sample follows whichever
              // A/B folder is active then.
              fileInfoContainer.Add( new FileInfo( DocumentFolderType.WEB_SERVER, "configexamplemodel", Facade.currentFolderNameABtesting, "model", "main.json" ) );
              fileInfoContainer.Add( new FileInfo( DocumentFolderType.WEB_SERVER, "dottodotmodel", Facade.currentFolderNameABtesting, "model", "main.json" ) );
              fileInfoContainer.Add( new FileInfo( DocumentFolderType.WEB_SERVER, "dottodotmodel", Facade.currentFolderNameABtesting, "doc_1", "main.json" ) );
              fileInfoContainer.Add( new FileInfo( DocumentFolderType.WEB_SERVER, "drawingmodel", Facade.currentFolderNameABtesting, "model", "main.json" ) );
              fileInfoContainer.Add( new FileInfo( DocumentFolderType.WEB_SERVER, "paintbymodel", Facade.currentFolderNameABtesting, "model", "main.json" ) );
              fileInfoContainer.Add( new FileInfo( DocumentFolderType.WEB_SERVER, "paintbymodel", Facade.currentFolderNameABtesting, "doc_1", "main.json" ) );
            return fileInfoContainer;
        }

        /// <summary>
        /// Returns true when any local entry matches on all four names.
        /// </summary>
        public bool DoesSameFileExist(FileInfo remoteFileInfo)
        {
            foreach (FileInfo fileInfoLoca in children.Values)
            {
                if( remoteFileInfo.documentName == fileInfoLoca.documentName
                    && remoteFileInfo.fileName == fileInfoLoca.fileName
                    && remoteFileInfo.modelName == fileInfoLoca.modelName
                    && remoteFileInfo.subFolderName == fileInfoLoca.subFolderName )
                {
                    return true;
                }
            }
            return false;
        }

        public bool DoesSameFileNeedToBeUpdated(FileInfo remoteFileInfo)
        {
            // The first matching entry decides the result; a remote file with no local match
            // returns true, so a file that is not known locally always counts as needing an
            // update.
            foreach (FileInfo fileInfoLoca in children.Values)
            {
                if( remoteFileInfo.documentName == fileInfoLoca.documentName
                    && remoteFileInfo.fileName == fileInfoLoca.fileName
                    && remoteFileInfo.modelName == fileInfoLoca.modelName
                    && remoteFileInfo.subFolderName == fileInfoLoca.subFolderName )
                {
                    return ! IsByteArraySame( remoteFileInfo.hashValue, fileInfoLoca.hashValue );
                }
            }
            return true;
        }

        private bool IsByteArraySame(byte[] arr1, byte[] arr2)
        {
            // A missing hash on either side counts as different, so two null hashes still report
            // that an update is needed.
            if( arr1 == null || arr2 == null )
            {
                return false;
            }

            // For example, {1,2,3} against {1,2} has different lengths and returns false, while
            // {1,2} against {1,2} matches on every byte and returns true.
            if( arr1.Length != arr2.Length )
            {
                return false;
            }
            for (int i = 0; i < arr1.Length; i++)
            {
                if( arr1[i] != arr2[i] )
                {
                    return false;
                }
            }

            return true;
        }
    }
}
