using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using CYDAVIK.Core.V1.Frameworks.Serialization;
using CYDAVIK.WebServices.V1;
using System;
using System.IO;
using UnityEngine;
using FileInfo = CYDAVIK.Core.V1.Frameworks.MonoMVC.FileInfo;

namespace CYDAVIK.WebServices.V1.Network
{
	public class FilesNetworkModule
	{
		public FilesNetworkModule instance;

		// i e - "skeleton_loader.mp3",  "gameconfig.json"
		public static void UpdateOneByteFileFromServer(string modelName, string subFolderName, string documentName, string fileName, Action< byte[] > externalCallback, Action< string > externalCallbackFail)
		{
		}

		// i e - "hierarchy.json"
		public static void UpdateOneConfigFileFromServer(string modelName, string subFolderName, string documentName, string fileName, Action< string > externalCallback, Action< string > externalCallbackFail)
		{
		}

		public static void UpdateAllConfigFiles(Action< Point > progressCallback, Action< Point > compliteCallback, Action< string > failCallback)
		{
			FilesNetworkModule.UpdateOneConfigFileFromServer("fileinfocontainer", "initialdocs", "model", "main.json", (loadedText) =>
			                                                                                                    {
				string localPath = string.Empty;
				var localFileInfoContainer = Loader.instance.LoadObjectInFolder(DocumentFolderType.STREAMING_ASSETS, "fileinfocontainer", "initialdocs", "model", ref localPath, typeof(FileInfoContainer)) as FileInfoContainer;

				var fileCount = localFileInfoContainer.children.Values.Count;
				var fileLoadedOK = 0;
				var fileLoadedFail = 0;

				foreach(FileInfo info in localFileInfoContainer.children.Values)
				{
					Debug.Log("Send request for file = " + info);

					// i e - "skeleton_loader.mp3",  "gameconfig.json"
					FilesNetworkModule.UpdateOneByteFileFromServer(info.modelName, info.subFolderName, info.documentName, info.fileName, (loadedBytes2) =>
					                                                                                                        {
						string path = Path.Combine(Path.Combine(Path.Combine(info.modelName, info.subFolderName), info.documentName), info.fileName);
						if (!IsInsideBaseFolder(path))
						{
							Debug.LogWarning("Skipping file outside the streaming assets folder: " + path);
							if (progressCallback != null)
							{
								progressCallback(new Point(++fileLoadedFail + fileLoadedOK, fileCount));
							}
							return;
						}
						FileSystem.instance.SaveBytesToFile(DocumentFolderType.STREAMING_ASSETS, path, loadedBytes2, false);

						if (progressCallback != null)
						{
							progressCallback(new Point(++fileLoadedOK + fileLoadedFail , fileCount));
						}
					}, (loadedText3) =>
					                                                                                                        {
						if (progressCallback != null)
						{
							progressCallback(new Point(++fileLoadedFail + fileLoadedOK, fileCount));
						}
					});
				}

				if (compliteCallback != null)
				{
						compliteCallback(new Point(fileLoadedFail, fileCount));
				}
			}, failCallback);
		}

		public static void UpdateAllTextConfigFiles(Action< Point > progressCallback, Action< Point > compliteCallback, Action< string > failCallback)
		{
			FilesNetworkModule.UpdateOneConfigFileFromServer("fileinfocontainer", "initialdocs", "model", "main.json", (loadedText) =>
			                                                                                                    {
				string localPath = string.Empty;
				var localFileInfoContainer = Loader.instance.LoadObjectInFolder(DocumentFolderType.STREAMING_ASSETS, "fileinfocontainer", "initialdocs", "model", ref localPath, typeof(FileInfoContainer)) as FileInfoContainer;

				var fileCount = localFileInfoContainer.children.Values.Count;
				var fileLoadedOK = 0;
				var fileLoadedFail = 0;

				foreach(FileInfo info in localFileInfoContainer.children.Values)
				{
					Debug.Log("Send request for file = " + info);

					FilesNetworkModule.UpdateOneConfigFileFromServer(info.modelName, info.subFolderName, info.documentName, info.fileName, (loadedText2) =>
					                                                                                                        {
						string path = Path.Combine(Path.Combine(Path.Combine(info.modelName, info.subFolderName), info.documentName), info.fileName);
						if (!IsInsideBaseFolder(path))
						{
							Debug.LogWarning("Skipping file outside the streaming assets folder: " + path);
							if (progressCallback != null)
							{
								progressCallback(new Point(++fileLoadedFail + fileLoadedOK, fileCount));
							}
							return;
						}
						FileSystem.instance.SaveFile(DocumentFolderType.STREAMING_ASSETS, path, loadedText2, false);

						if (progressCallback != null)
						{
							progressCallback(new Point(++fileLoadedOK + fileLoadedFail , fileCount));
						}
					}, (loadedText3) =>
					                                                                                                        {
					                                        if (progressCallback != null)
						{
							progressCallback(new Point(++fileLoadedFail + fileLoadedOK, fileCount));
						}
					});
				}

				if (compliteCallback != null)
				{
						compliteCallback(new Point(fileLoadedFail, fileCount));
				}
			}, failCallback);
		}

		public static void UpdateConfigFilesIfHashChanged(FileInfoContainer localFileInfoContainer, FileInfoContainer remoteFileInfoContainer, 
            Action<Point> progressCallback, Action<Point> compliteCallback, Action<string> failCallback)
		{
			var fileCount = remoteFileInfoContainer.children.Values.Count;
			var fileLoadedOK = 0;
			var fileLoadedFail = 0;

            foreach (FileInfo info in remoteFileInfoContainer.children.Values)
			{
				if ((localFileInfoContainer != null) && (!localFileInfoContainer.DoesSameFileNeedToBeUpdated(info)))
				{
					continue;
				}

				Debug.Log("Send request for file = " + info);

				// i e - "skeleton_loader.mp3",  "gameconfig.json"
				FilesNetworkModule.UpdateOneByteFileFromServer(info.modelName, info.subFolderName, info.documentName, info.fileName, (loadedBytes2) =>
				                                                                                                        {
					string path = Path.Combine(Path.Combine(Path.Combine(info.modelName, info.subFolderName), info.documentName), info.fileName);
					if (!IsInsideBaseFolder(path))
					{
						Debug.LogWarning("Skipping file outside the streaming assets folder: " + path);
						if (progressCallback != null)
						{
							progressCallback(new Point(++fileLoadedFail + fileLoadedOK, fileCount));
						}
						return;
					}
					FileSystem.instance.SaveBytesToFile(DocumentFolderType.STREAMING_ASSETS, path, loadedBytes2, false);

					if (progressCallback != null)
					{
						progressCallback(new Point(++fileLoadedOK + fileLoadedFail , fileCount));
					}
				}, (_) =>
				                                                                                                        {
					if (progressCallback != null)
					{
						progressCallback(new Point(++fileLoadedFail + fileLoadedOK, fileCount));
					}
				});
			}

			if (compliteCallback != null)
			{
				compliteCallback(new Point(fileLoadedFail, fileCount));
			}
		}

		private static bool IsInsideBaseFolder(string relativePath)
		{
			if (string.IsNullOrEmpty(relativePath) || Path.IsPathRooted(relativePath))
			{
				return false;
			}

			foreach (string segment in relativePath.Split('/', '\\'))
			{
				if (segment == "..")
				{
					return false;
				}
			}

			return true;
		}
	}
}
