/*
 * Base for configuration objects kept as JSON files under Config/ in the DATA folder, with the
 * file named after the config's name. Subclasses extend JsonExportWork and JsonImport to add their
 * own keys next to "name". ConfigLoad first imports <name>.json, then passes <name>.debug.json, if
 * present, to JsonImportDebugOnly, which is empty in this base. A missing or empty file is skipped
 * silently, and an unparsable one only produces a console message.
 */
using System;
using CYDAVIK.Core.V1.Frameworks.Serialization;

namespace CYDAVIK.Core.V1.Frameworks.MonoMVC.ExternalConfigSystem
{
	public class ConfigBase : ISerializableExplicitly
	{
		private const string CONFIG_NAME = "config";

		public const string EXTENSION = ".json";

		public const string EXTENSION_DEBUG = ".debug.json";

		public const string PATH_RELATIVE = "Config/";

		private const string JSON_KEY_NAME = "name";


		#region member variables

		#region serialized variables

		private string m_name;
	
		#endregion
		
		#endregion
		
		#region constructors

		public ConfigBase( )
		{
			// This virtual call from the constructor runs an override before the subclass's
			// constructor body, so the override must not rely on fields set there.
			this.Initialize( );
		}
		#endregion
		

		public string name
		{
			get
			{
				return m_name;
			}

			set
			{
				m_name = value;
			}
		}

		#region methods
		
		public virtual void Initialize( )
		{
			m_name = ConfigBase.CONFIG_NAME;
		}

		public virtual void JsonExportWork( LitJson.JsonData aJsonData )
		{
			aJsonData[ConfigBase.JSON_KEY_NAME] = m_name;
		}

		public virtual LitJson.JsonData JsonExport( )
		{
			LitJson.JsonData o = new LitJson.JsonData();

			this.JsonExportWork(o);
			return o;
		}

		public virtual void JsonImport( LitJson.JsonData aJsonData )
		{
            m_name = CYDAVIK.Core.V1.Utils.JsonDataUtil.StringGet( aJsonData, JSON_KEY_NAME, m_name );
		}

		public virtual void JsonImportDebugOnly( LitJson.JsonData aJsonData )
		{
		}
		
		public void ConfigSave( )
		{		
			LitJson.JsonData o = this.JsonExport( );

            // With the default name this writes Config/config.json, overwriting the key set with
            // the current field values.
            FileSystem.instance.SaveFile(
                DocumentFolderType.DATA, 
				ConfigBase.PATH_RELATIVE + m_name + ConfigBase.EXTENSION, 
				o.ToJson(),
				false 
			);
		}

		public void ConfigLoad( )
		{
			string pathWithoutExtension = 
				ConfigBase.PATH_RELATIVE + m_name;
			// Both paths are built from the name before anything is imported, so a different name
			// read from the main file does not change which debug file is read.
			string pathMain = pathWithoutExtension + ConfigBase.EXTENSION;

            if ( FileSystem.instance.IsFileExist(DocumentFolderType.DATA, pathMain ) == true )
			{

                string jsonText = FileSystem.instance.GetFileContent(DocumentFolderType.DATA, pathMain );

				// An empty file is skipped without any message, keeping the current values.
				if (0 < jsonText.Length)
				{
					try
					{
						// Parsing happens before JsonImport is called, so a parse error leaves
						// every field unchanged.
						LitJson.JsonData o = LitJson.JsonMapper.ToObject ( jsonText );
						this.JsonImport ( o );
					}	
					catch ( Exception)
					{
						UnityEngine.Debug.Log( "Config File: " + pathMain + " is malformed." );
					}		
				}
			}

			string pathDebugOnly = 
				pathWithoutExtension + 
				ConfigBase.EXTENSION_DEBUG;

            if ( FileSystem.instance.IsFileExist( DocumentFolderType.DATA, pathDebugOnly ) == true )
			{
                string jsonText = FileSystem.instance.GetFileContent(DocumentFolderType.DATA, pathDebugOnly);
				
				if (0 < jsonText.Length)
				{
					try
					{
						LitJson.JsonData o = LitJson.JsonMapper.ToObject ( jsonText );
						this.JsonImportDebugOnly ( o );
					}	
					catch ( Exception)
					{
						UnityEngine.Debug.Log( "Config File: " + pathDebugOnly + " is malformed." );
					}		
				}
			}
		}
		#endregion
	}
}
