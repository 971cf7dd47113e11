/*
 * Wraps Unity file storage behind one lazily created instance. Each method that takes a
 * DocumentFolderType first resolves it to a Unity root directory through GetPath, then joins the
 * relative path onto it. Reads go through the UnityEngine WWW class on Android and through
 * System.IO elsewhere, and a missing file is logged and returned as null rather than thrown.
 * Writers create parent directories before writing. The document overloads build the relative path
 * as model/subfolder/document/file, and texture lists round-trip as PNG files plus a '|'-joined
 * name string. GeneraneFileInfoContainer walks the streaming assets tree, hashes each document
 * file and saves the resulting container through Saver.
 */
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System;
using System.Security.Cryptography;
using CYDAVIK.Core.V1.Frameworks.Serialization;

namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    public class FileSystem
    {
        private static FileSystem m_instance;
        /// <summary>
        /// Created on first access with no locking; the document-path overloads below reach the
        /// other overloads through this property, so all callers share one object.
        /// </summary>
        public static FileSystem instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new FileSystem();
                }
                return m_instance;
            }
        }

        /// <summary>
        /// Deletes only the files directly inside the folder. GetFileNamesInDirectory returns bare
        /// names, so each one is rejoined with directoryPath before DeleteFile adds the root again.
        /// Subfolders and the folder itself are kept, and a missing folder makes Directory.GetFiles
        /// throw.
        /// </summary>
        public void ClearDir(DocumentFolderType documentFolderType, string directoryPath) 
        {
            List<string> fileNames = GetFileNamesInDirectory(documentFolderType, directoryPath);
            foreach(string fileName in fileNames) {
                DeleteFile(documentFolderType, Path.Combine(directoryPath, fileName));
            }
        }

		/// <summary>
		/// Any value other than STREAMING_ASSETS and DATA falls to persistentDataPath, including
		/// WEB_SERVER, which GeneraneFileInfoContainer records.
		/// </summary>
		public string GetPath(DocumentFolderType documentFolderType){
            
            switch (documentFolderType)
            {
                case DocumentFolderType.STREAMING_ASSETS: { return Application.streamingAssetsPath; }
                case DocumentFolderType.DATA: { return Application.dataPath; } 

                default: { return Application.persistentDataPath; }
            }
		}

		/// <summary>
		/// Joins the parts with the platform separator, so ("model", "ab", "doc1") reads
		/// model/ab/doc1/main.json under the chosen root; the two-argument overload does the actual
		/// read.
		/// </summary>
		public string GetFileContent(DocumentFolderType documentFolderType, string modelName, string subFolderName, string documentName, string fileName = "main.json" )
		{
			string folderPath =  Path.Combine(Path.Combine(modelName,subFolderName),documentName);
			string filePath = Path.Combine(folderPath,fileName);
			return instance.GetFileContent(documentFolderType, filePath );
		}

        public byte[] GetFileContentBytes(DocumentFolderType documentFolderType, string modelName, string subFolderName, string documentName, string fileName = "main.json")
        {
            string folderPath = Path.Combine(Path.Combine(modelName, subFolderName), documentName);
            string filePath = Path.Combine(folderPath, fileName);
            return instance.GetFileContentBytes(documentFolderType, filePath);
        }

        public Stream GetFileStream(DocumentFolderType documentFolderType, string modelName, string subFolderName, string documentName, string fileName = "main.json")
        {
            string folderPath = Path.Combine(Path.Combine(modelName, subFolderName), documentName);
            string filePath = Path.Combine(folderPath, fileName);

            bool usingMemoryStream = true;
            // usingMemoryStream is true, so this branch runs on every platform: the whole file is
            // read into a byte array and returned as a MemoryStream at position 0, and a null read
            // yields null.
            if (usingMemoryStream || Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                byte[] bytes = GetFileContentBytes(documentFolderType, modelName, subFolderName, documentName, fileName);
                if (bytes == null)
                {
                    return null;
                }

                Stream stream = GenerateStreamFromBytes(bytes);
                return stream;
            }

            return instance.GetFileStream(documentFolderType, filePath);
        }

        /// <summary>
        /// The writer is flushed but not disposed, because disposing it would close the stream.
        /// Rewinding to 0 lets the caller read from the start; the text is written in
        /// StreamWriter's default UTF-8 encoding.
        /// </summary>
        public Stream GenerateStreamFromString(string s)
        {
            MemoryStream stream = new MemoryStream();
            StreamWriter writer = new StreamWriter(stream);
            writer.Write(s);
            writer.Flush();
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// The stream's length is fixed to the array size because a MemoryStream built over an
        /// array cannot grow.
        /// </summary>
        public Stream GenerateStreamFromBytes(byte[] s)
        {
            MemoryStream stream = new MemoryStream(s);
            stream.Position = 0;
            return stream;
        }

        public byte[] GetFileContentBytes(DocumentFolderType documentFolderType,string fileName)
		{
			string fullPath = Path.Combine(GetPath(documentFolderType),fileName);

			if(Application.platform == RuntimePlatform.Android){
				WWW www = new WWW(fullPath);
				while(!www.isDone){
				}
				byte[] content = www.bytes;
				if(content == null || content.Length == 0){
					return null;
				}
				return content;
			}else{
				if(!File.Exists(fullPath)){
					Debug.LogError("File not found fullPath = " + fullPath);
					return null;
				}
			
				byte[] fileContents = File.ReadAllBytes(fullPath);
				if(fileContents == null){
					Debug.LogError("File is empty or cannot read fullPath= " + fullPath );
				}
				return fileContents;
			}
		}

		public string GetFileContent(DocumentFolderType documentFolderType,string fileName)
		{
			string fullPath = Path.Combine(GetPath(documentFolderType),fileName);
			return GetFileContent(fullPath);
		}

		/// <summary>
		/// Uses the same Android/desktop split as GetFileContentBytes but decodes the WWW bytes as
		/// UTF-8. An empty file therefore gives null on Android and an empty string elsewhere.
		/// </summary>
		public string GetFileContent(string fullPath){
			
			if(Application.platform == RuntimePlatform.Android){
				WWW www = new WWW(fullPath);
				while(!www.isDone){
				}
				string content = System.Text.Encoding.UTF8.GetString(www.bytes);

				if(content == null || content == string.Empty){
					return null;
				}
				return content;
			}else{
				if(!File.Exists(fullPath)){
					Debug.LogError("File not found fullPath = " + fullPath);
					return null;
				}
			
				string fileContents = File.ReadAllText(fullPath);
				if(fileContents == null){
					Debug.LogError("File is empty or cannot read fullPath= " + fullPath );
				}
				return fileContents;
			}
		}

        /// <summary>
        /// Returns an open FileStream that the caller must dispose. Unlike the byte and string
        /// readers, it has no Android branch.
        /// </summary>
        public Stream GetFileStream(DocumentFolderType documentFolderType, string fileName)
        {
            string fullPath = Path.Combine(GetPath(documentFolderType),  fileName);
            if (!File.Exists(fullPath))
            {
                Debug.LogError("File not found fullPath = " + fullPath);
                return null;
            }

            Stream fileContents = File.OpenRead(fullPath);
            if (fileContents == null)
            {
                Debug.LogError("File is empty or cannot read fullPath= " + fullPath);
            }
            return fileContents;
        }


		/// <summary>
		/// Parent folders are created first, so "model/ab/doc1/main.json" can be written into a
		/// fresh tree. Overwrite mode replaces the file; append mode adds to its end or creates it.
		/// The result is always true, and IO failures surface as exceptions.
		/// </summary>
		public bool SaveFile(DocumentFolderType documentFolderType, string fileName, string str, bool isAppendMode = false){

			string fullPath = Path.Combine(GetPath(documentFolderType), fileName);
          
			Directory.CreateDirectory(Path.GetDirectoryName(fullPath));

			if(!isAppendMode){
				File.WriteAllText(fullPath, str);
			}else{
				File.AppendAllText(fullPath, str);
			}
			
			return true;
		}

		public bool SaveFile(string fullPath, string str, bool isAppendMode = false){

            Directory.CreateDirectory(Path.GetDirectoryName(fullPath));

			if(!isAppendMode){
				File.WriteAllText(fullPath, str);
			}else{
				File.AppendAllText(fullPath, str);
			}
			
			return true;
		}

		/// <summary>
		/// FileMode.Append creates the file when it is absent, so append mode also works on the
		/// first write.
		/// </summary>
		public bool SaveBytesToFile(DocumentFolderType documentFolderType, string fileName, byte[] bytes, bool isAppendMode = false){

			string fullPath = Path.Combine(GetPath(documentFolderType), fileName);

			Directory.CreateDirectory(Path.GetDirectoryName(fullPath));

			if(!isAppendMode){
				File.WriteAllBytes(fullPath, bytes);
			}else{
				using (FileStream stream = new FileStream(fullPath, FileMode.Append)) {
					stream.Write(bytes, 0, bytes.Length);
				}
			}
			
			return true;
		}

        /// <summary>
        /// The stream must support Length. A zero-length stream returns after the directory is
        /// created but before any file is created, so no file appears.
        /// </summary>
        public void SaveStreamToFile(string fileFullPath, System.IO.Stream stream)
        {

            Directory.CreateDirectory(Path.GetDirectoryName(fileFullPath));
            if (stream.Length == 0)
            {
                return;
            }
            using (var fileStream = File.Create(fileFullPath, (int)stream.Length))
            {
                // Fill the bytes[] array with the stream data
                byte[] bytesInStream = new byte[stream.Length];
                stream.Read(bytesInStream, 0, bytesInStream.Length);

                // Use FileStream object to write to the specified file
                fileStream.Write(bytesInStream, 0, bytesInStream.Length);
                fileStream.Close();
            }
            
        }

		/// <summary>
		/// File.Delete does not throw when the file is already gone, so ClearDir can call this on
		/// names that vanished meanwhile.
		/// </summary>
		public void DeleteFile(DocumentFolderType documentFolderType, string filePath)
		{
			string fullpath = Path.Combine(GetPath(documentFolderType), filePath);
			File.Delete(fullpath);
		}

		public bool IsFileExist(DocumentFolderType documentFolderType, string filePath)
		{
			string fullpath = Path.Combine(GetPath(documentFolderType), filePath);

			return File.Exists(fullpath);
		}

		public bool IsFileExist(string fullPath)
		{

			return File.Exists(fullPath);
		}

		public void CreateDirectory(DocumentFolderType documentFolderType, string directoryPath)
		{
			string fullPath = Path.Combine(GetPath(documentFolderType), directoryPath);

			// An existing folder is only logged, not treated as an error the caller can see.
			if(!Directory.Exists(fullPath)){
		        Directory.CreateDirectory(fullPath);
		    }
		    else {
		        Debug.LogError("[FileSysytemStrategyLocal::DeleteDirectory] Folder: " + fullPath + " already extists");
		    }

		}

		public void DeleteDirectory(DocumentFolderType documentFolderType, string directoryPath)
		{
			string fullPath = Path.Combine(GetPath(documentFolderType), directoryPath);

			// Deletes recursively, including all contents; a missing folder is only logged.
			if(Directory.Exists(fullPath)){
		        Directory.Delete(fullPath, true);
		    }
		    else {
		        Debug.LogError("[FileSysytemStrategyLocal::DeleteDirectory] Folder: " + fullPath + " do not extists");
		    }
		}

		public bool IsDirectoryExists(DocumentFolderType documentFolderType, string directoryPath = " ")
		{
			string fullPath = Path.Combine(GetPath(documentFolderType), directoryPath);
			return Directory.Exists(fullPath);
		}

      
		/// <summary>
		/// Returns bare file names without their folder, in the order Directory.GetFiles gives,
		/// with no recursion; a missing folder throws.
		/// </summary>
		public List<string> GetFileNamesInDirectory(DocumentFolderType documentFolderType, string directoryPath)
		{
			string fullPath = Path.Combine(GetPath(documentFolderType), directoryPath);
		    string[] filesPaths = Directory.GetFiles(fullPath);

		    List<string> fileNames = new List<string>();
		    for (int i = 0; i < filesPaths.Length; i++)
		    {
		        string filePath = filesPaths[i];
		        filePath = Path.GetFileName(filePath);
		        fileNames.Add(filePath);
		    }
		    return fileNames;
		}

		/// <summary>
		/// Writes &lt;root&gt;/&lt;lowercased currentDocumentPath&gt;/&lt;textureName&gt;.png. Only
		/// the folder part is lowercased, matching LoadTextureForCurrentDocument. The folder is not
		/// created here, so it must already exist, and the texture must be readable for
		/// EncodeToPNG.
		/// </summary>
		public void SaveTextureToCurrentDocument(Texture2D tex, DocumentFolderType documentFolderType , string currentDocumentPath, string textureName)
        {
            byte[] bytes = tex.EncodeToPNG();
            string folderFullPath = Path.Combine(instance.GetPath(documentFolderType) , currentDocumentPath.ToLower());
            string fileFullPath = Path.Combine(folderFullPath,textureName+".png");
            File.WriteAllBytes(fileFullPath, bytes);
        }


		public string SaveTextureListToCurrentDocument(List<Texture2D> textures, DocumentFolderType documentFolderType, string currentDocumentPath)
        {
            string textureNames = string.Empty;

            for(int i=0; i<textures.Count; i++)
            {
				// An unnamed texture gets a name from its hash code, and the name is set on the
				// texture itself so the saved file and the returned list agree.
				if (string.IsNullOrEmpty(textures[i].name))
				{
					textures[i].name = "list_el_hash_" + textures[i].GetHashCode();
				}
                SaveTextureToCurrentDocument(textures[i], documentFolderType, currentDocumentPath, textures[i].name);
                // Names are joined with '|', so textures "a" and "b" give "a|b" and an empty list
                // gives "". LoadTextureListForCurrentDocument splits this same string.
                textureNames += textures[i].name;
                if(i<textures.Count - 1){
                    textureNames+="|";
                }
            }


            return textureNames;
        }


        /// <summary>
        /// Reads &lt;root&gt;/&lt;lowercased path&gt;/&lt;name&gt;.png through WWW on Android or
        /// File elsewhere; off Android a missing file throws. The 2x2 ARGB32 texture without
        /// mipmaps is a placeholder that LoadImage resizes to the image's size.
        /// </summary>
        public UnityEngine.Texture2D LoadTextureForCurrentDocument(DocumentFolderType documentFolderType, string currentDocumentPath, string textureName)
        {
            string folderFullPath = Path.Combine(instance.GetPath(documentFolderType) , currentDocumentPath.ToLower());
            string fileFullPath = Path.Combine(folderFullPath , textureName +".png"); 
            byte[] bytes;

            if(Application.platform == RuntimePlatform.Android) {
                WWW www = new WWW(fileFullPath);
                while (!www.isDone) { }
                bytes = www.bytes;
            } else {
                bytes = File.ReadAllBytes(fileFullPath);
            }

            Texture2D texture = new Texture2D(2, 2,TextureFormat.ARGB32,false);

            UnityEngine.ImageConversion.LoadImage(texture,bytes);
            // Restoring the name lets a later SaveTextureListToCurrentDocument write the texture
            // back under the same file name.
            texture.name = textureName;
            return texture;
        }

		public List<Texture2D> LoadTextureListForCurrentDocument(DocumentFolderType documentFolderType, string currentDocumentPath, string textureNames)
        {
            List<Texture2D> textures = new List<Texture2D>();

            // An empty string splits into one empty name, so it tries to load a file named ".png".
            string[] arr = textureNames.Split('|');
            foreach(string fileName in arr) 
            {

                UnityEngine.Texture2D tex = LoadTextureForCurrentDocument(documentFolderType, currentDocumentPath, fileName);

				textures.Add(tex);
        
            }

            return textures;
        }


		/// <summary>
		/// Expects streaming assets laid out as model folders holding sub-folders, which hold
		/// document folders of files. Only top-level folders whose path contains "model" are
		/// walked. Stray files and nested folders are only logged, and .meta files pass silently.
		/// </summary>
		public FileInfoContainer GeneraneFileInfoContainer()
		{
			FileInfoContainer container = new FileInfoContainer();

			string fullPath = GetPath(DocumentFolderType.STREAMING_ASSETS);

			string[] files = Directory.GetFiles(fullPath);
    		foreach (var fileName in files)
			{
				if (!fileName.EndsWith(".meta")){
					Debug.LogWarning(" 1 fileName = " + fileName + " will be ignored, only Model data will be added to file info containe");
				}
			}

			string[] dirs = Directory.GetDirectories(fullPath);
			foreach (var dirName in dirs)
			{
				// Skips the folder this method writes its result into, so a previous container is
				// not hashed into the new one.
				if (dirName.Contains("fileinfocontainer"))
				{
					continue;
				}

				if (!dirName.Contains("model"))
				{
					Debug.LogWarning(" 1.1 dirName = " + dirName + " will be ignored, only Model data will be added to file info container");
					continue;
				}

				string[] subFiles = Directory.GetFiles(dirName);
				foreach (var fileName in subFiles)
				{
					if (!fileName.EndsWith(".meta"))
					{
						Debug.LogError(" 2 fileName = " + fileName + " will be ignored, files are not expected in this dir(only folders with abtest are expected)");
					}
				}

				string[] subDirs = Directory.GetDirectories(dirName);
				foreach (var subDirName in subDirs)
				{
					string subDirPath = subDirName;

					string[] subFiles4 = Directory.GetFiles(subDirPath);
					foreach (var fileName in subFiles4)
					{
						if (!fileName.EndsWith(".meta"))
						{
							Debug.LogError(" 3 fileName = " + fileName + " will be ignored, files are not expected in this dir(only folders with documents are expected)");
						}
					}

					string[] documentDirs = Directory.GetDirectories(subDirPath);
					foreach (var documentDirName in documentDirs)
					{
						string documentDirPath = documentDirName;

						string[] subSubDirs = Directory.GetDirectories(documentDirPath);
						foreach (var subSubDirName in subSubDirs)
						{
							Debug.LogError(" 5 dirictory with name = '" + subSubDirName + "' will be ignored, because folder inside document not supported");
						}

						DirectoryInfo d = new DirectoryInfo(documentDirName);

						System.IO.FileInfo[] subFilesInfo = d.GetFiles();
						// One RIPEMD160 instance is reused for every file of this document folder.
						RIPEMD160 hashAlgorithm = RIPEMD160.Create();
						foreach (var fileInfo in subFilesInfo)
						{
							FileStream fileStream;
							fileStream = fileInfo.Open(FileMode.Open);
							fileStream.Position = 0;
							byte[] hashValue = hashAlgorithm.ComputeHash(fileStream);
							Debug.Log(fileInfo.Name + ": ");
							PrintByteArray(hashValue);
							fileStream.Close();
							Debug.Log("add = " + fileInfo.FullName);
							// Every path is lowercased and then cut to its last segment by
							// GetLastPart, so .../model/ab/doc1/main.json records model, ab, doc1
							// and main.json, tagged WEB_SERVER.
							container.Add(CreateFileInfoByPath(DocumentFolderType.WEB_SERVER, dirName.ToLower(), subDirPath.ToLower(), documentDirName.ToLower(), fileInfo.FullName.ToLower(), hashValue));
						}
					}

				}
			}

			string errroMessage = string.Empty;
			// Save errors arrive in errroMessage instead of as exceptions, and the log below
			// reports them with the file count.
			Saver.instance.SaveObjectInFolder(DocumentFolderType.STREAMING_ASSETS, "fileinfocontainer", "initialdocs", "model", container, ref errroMessage);

			Debug.Log("There are  "+container.count+" files was added to file info container erroMessage = "+ errroMessage);
			return container;
		}

		/// <summary>
		/// Prints two uppercase hex digits per byte with a space after every fourth byte, so bytes
		/// 01 02 03 04 05 print as "01020304 05".
		/// </summary>
		public static void PrintByteArray(byte[] array)
		{
			string output = string.Empty;
			for (int i=0; i<array.Length; i++)
			{
				output +=string.Format("{0:X2}", array[i]);
				if (i % 4 == 3) output +=" ";
			}
			Debug.Log(output);
		}
		public  FileInfo CreateFileInfoByPath(DocumentFolderType documentFolderType, string modelName, string subFolderName, string documentName, string fileName, byte[] hashValue)
		{
			return new FileInfo(){ documentFolderType =  documentFolderType,
				modelName = GetLastPart(modelName),
				subFolderName = GetLastPart(subFolderName),
				documentName = GetLastPart(documentName),
				fileName = GetLastPart(fileName),
				hashValue = hashValue	};
		}

		/// <summary>
		/// Splits on both backslash and slash and keeps the last piece; a path ending in a
		/// separator, such as "a/b/", gives an empty string.
		/// </summary>
		private string GetLastPart(string path)
		{
			string PARTS_SEPARATOR = "\\/";
			string[] parts = path.Split(PARTS_SEPARATOR.ToCharArray());
			if (parts.Length > 0)
			{
				return parts[parts.Length - 1];
			}
			return path;
		}

		/// <summary>
		/// The folder type and path are ignored. The font is looked up by file name in FontManager,
		/// and the result is null when no FontManager is present.
		/// </summary>
		public Font LoadFontForCurrentDocument(DocumentFolderType documentFolderType, string folderPath, string fontFileName)
		{
			if (FontManager.instance == null)
			{
				Debug.LogError("Font manager not found please add prefab font manager to scene");
				return null;
			}
			return FontManager.instance.GetFont(fontFileName);
		}



    }
}
