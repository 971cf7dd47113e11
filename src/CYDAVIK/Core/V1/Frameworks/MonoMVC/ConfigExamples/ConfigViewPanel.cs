/*
 * Debug panel that shows one config document both as a property grid and as raw JSON text, and
 * moves it between a built-in sample, the STREAMING_ASSETS folder and a server. The four path
 * fields (model, sub-folder, document, file) are shared state: each load, save and server request
 * reads them at the moment it runs, and ResetConfig or UpdateModelConfig overwrite them. Start
 * resets to the ConfigExampleModel sample and fills the model-name list that OnGUI draws. Server
 * requests report back through SetConfigText, which reloads the object from local storage.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using CYDAVIK.Core.V1.Forms;
using CYDAVIK.Core.V1.Frameworks.Serialization;

namespace CYDAVIK.Core.V1.Frameworks.MonoMVC.ConfigExamples
{
    public class ConfigViewPanel : MonoBehaviour
    {

        [SerializeField]
        private PropertyGridNativeGui m_propertyGrid;

        public string errorMessage = string.Empty;
        private string modelNameTestExample    = "ConfigExampleModel";
        /// <summary>
        /// Read once when the component is created, so a later change of the A/B folder in Facade
        /// is not seen by ResetConfig.
        /// </summary>
        private string subFolderNameTestExample = Facade.currentFolderNameABtesting;
        private string docNameTestExample       = "model";
        private string fileNameTestExample = "main.json";

        //default  values
        private string modelName1    = "DotToDotModel";
        private string subFolderName = "initialdocs";
        private string docName       = "doc_1";
        private string fileName = "main.json";

        string configText = string.Empty;
        public bool updateConfigInSA{get;set;}

        public int selectedModel{get;set;}
        public int selectedDocument{get;set;}
        public SerializableObject objectLoadedFromConfig{get;set;}

        List<string> allModelSubclasses;
        string hostName;

        void Start ()
        {
            ResetConfig();
            InitAllModelSubclasses();
        }

        /// <summary>
        /// Overwrites all four path fields with the sample values, writes a fresh
        /// ConfigExampleModel to STREAMING_ASSETS, shows the text returned by the save, and hands
        /// the same object to the grid; any earlier edits are lost.
        /// </summary>
        void ResetConfig()
        {
            modelName1    = modelNameTestExample;
            subFolderName = subFolderNameTestExample;
            docName       = docNameTestExample;
            fileName = fileNameTestExample;

            objectLoadedFromConfig = ConfigExampleModel.Test_Create();
            configText = Saver.instance.SaveObjectInFolder( DocumentFolderType.STREAMING_ASSETS, modelName1, subFolderName, docName, objectLoadedFromConfig, ref errorMessage );
            m_propertyGrid.SetData( objectLoadedFromConfig );
        }

        void UpdateCurrentConfigFromServer()
        {
            CYDAVIK.WebServices.V1.Network.FilesNetworkModule.UpdateOneConfigFileFromServer( modelName1, subFolderName, docName, fileName, SetConfigText, ( text ) => { Debug.LogError( "Fail load file" ); } );
        }

        /// <summary>
        /// Success callback for server requests. The text argument only fills the text box; the
        /// object comes from Loader reading STREAMING_ASSETS at the current path fields, so the
        /// grid and the text agree only if that file matches the received text.
        /// </summary>
        public void SetConfigText(string text)
        {
            configText = text;
            errorMessage = string.Empty;
            objectLoadedFromConfig = Loader.instance.LoadObjectInFolder( DocumentFolderType.STREAMING_ASSETS, modelName1, subFolderName, docName, ref errorMessage );
            m_propertyGrid.SetData( objectLoadedFromConfig );
        }

        void UpdateCurrentConfigFromLocalStorage()
        {
            Load();
        }

        void UpdateCurrentConfigFromTestInstance()
        {
            ResetConfig();
        }
        string linkForServerTest = "http://devuser.test.example/streamingassets/configexamplemodel/initialdocs/model/main.json";
        string folderPathInServer = "/home/devuser/sites/app/public/streamingassets/configexamplemodel/initialdocs/model/main.json";

        Vector2 scrollPosition = Vector2.zero;
        void OnGUI()
        {
            // Fixed pixel units: s is a 75 px column and l a 30 px row, while counter counts rows
            // down from the top.
            var s = 75;
            var l = 30;
            int counter = 0;

            GUI.Label( new Rect( 0, l*counter++, Screen.width / 2, l ), "Try this link in browser to enshure that server is online" );
            // The return value is dropped, so this field only displays its text: anything typed
            // reverts on the next pass.
            GUI.TextField( new Rect( 0, l*counter++, Screen.width / 2, l ), linkForServerTest );
            GUI.Label( new Rect( 0, l*counter++, Screen.width / 2, l ), "Put your files to test server here ( in NetworkController  hostName )" );
            GUI.TextField( new Rect( 0, l*counter++, Screen.width / 2, l ), folderPathInServer );
            GUI.Label( new Rect( 0, l*counter++, s, l ), "set your server in NetworkControlle  hostName):" );
            hostName = GUI.TextField( new Rect( 0, l*counter++, Screen.width / 2, l ), hostName );

            GUI.color = Color.yellow;
            if(GUI.Button( new Rect( 0, l*counter++, 4*s, l ), "Update current config from server" ))
            {
                UpdateCurrentConfigFromServer();
            }
            GUI.color = Color.green;
            if(GUI.Button( new Rect( 0, l*counter++, 4*s, l ), "Update current config from local storage" ))
            {
                UpdateCurrentConfigFromLocalStorage();
            }
            GUI.color = Color.red;
            if(GUI.Button( new Rect( 0, l*counter++, 4*s, l ), "re create current config from test instance" ))
            {
                UpdateCurrentConfigFromTestInstance();
            }
            GUI.color = Color.white;

            GUI.Label( new Rect( 0,  l*counter,     s,      l), " Model" );
            modelName1    = GUI.TextField( new Rect( s,    l*counter++, s*2,    l), modelName1 );
            GUI.Label( new Rect( 0,  l*counter,     s,      l), " subFolder" );
            subFolderName = GUI.TextField( new Rect( s,    l*counter++, s*2,    l), subFolderName );
            GUI.Label( new Rect( 0,  l*counter,     s,      l), " doc_1" );
            docName       = GUI.TextField( new Rect( s,    l*counter++, s*2,    l), docName );
            GUI.Label( new Rect( 0,  l*counter,     s,      l), " file" );
            fileName       = GUI.TextField( new Rect( s,    l*counter++, s*2,    l), fileName );

            // The grid takes the right half of the width that lies past the first 2*s; at 1150 px
            // wide that gives x = 650 and width 500.
            m_propertyGrid.rect = new Rect( s*2 + ( Screen.width - 2*s )/2, 0, ( Screen.width - 2*s )/2, Screen.height );

            var outterRect = new Rect(2*s, l*counter, (Screen.width - 2*s)/2, Screen.height - counter*l);
            var innerRect = outterRect;
            // The scroll height comes from the line count: text with 11 newlines splits into 12
            // parts, giving 11 rows of 30 px, 330 in all.
            var height = configText.Split( '\n').Length - 1;
            innerRect.height = height * 30;
            scrollPosition = GUI.BeginScrollView( outterRect, scrollPosition , innerRect );
            configText = GUI.TextField( innerRect , configText );
            GUI.EndScrollView();

            // Save and Load share one row; only Load advances counter.
            if(GUI.Button( new Rect( 0,   l*counter,      s,     l ), "Save" ))
            {
                Save();
            }
            if(GUI.Button( new Rect( s,  l*counter++,    s,      l ), "Load" ))
            {
                Load();
            }
            if(GUI.Button( new Rect( 0,  l*counter++,    2*s,    l ), "Reset Test Config" ))
            {
                ResetConfig();
            }

            updateConfigInSA = GUI.Toggle( new Rect( 0,  l*counter++,    2*s,   l ), updateConfigInSA, "update in SA?(PD)" );

             if(GUI.Button( new Rect( s/2,  l*counter++,    s,      l ), "Update All" ))
            {
                UpdateAllConfig();
            }

            foreach( var item in allModelSubclasses )
            {
                if(GUI.Button( new Rect( 0,  l*counter++,    2*s,    l ), item ))
                {
                    UpdateModelConfig( item );
                }
            }
        }

        /// <summary>
        /// Loads the object through Loader, then reads the raw text from
        /// model/subFolder/doc/main.json; that last name is fixed, so the fileName field plays no
        /// part in this path.
        /// </summary>
        private void Load()
        {
            objectLoadedFromConfig = Loader.instance.LoadObjectInFolder( DocumentFolderType.STREAMING_ASSETS, modelName1, subFolderName, docName, ref errorMessage );
            var configPath     = System.IO.Path.Combine( modelName1, subFolderName );
            var configDocPath  = System.IO.Path.Combine( configPath, docName );
            var configFilePath = System.IO.Path.Combine( configDocPath, "main.json" );
            configText = FileSystem.instance.GetFileContent( DocumentFolderType.STREAMING_ASSETS, configFilePath );
            m_propertyGrid.SetData( objectLoadedFromConfig );
        }

        /// <summary>
        /// Saves objectLoadedFromConfig to the current path and discards the returned text, so the
        /// text box keeps its old contents until the next Load.
        /// </summary>
        private void Save()
        {
            Saver.instance.SaveObjectInFolder( DocumentFolderType.STREAMING_ASSETS, modelName1, subFolderName, docName, objectLoadedFromConfig, ref errorMessage );
        }

        /// <summary>
        /// Sends one request per listed model, and each request reuses the current sub-folder,
        /// document and file fields.
        /// </summary>
        private void UpdateAllConfig()
        {
            foreach( var item in allModelSubclasses )
            {
                UpdateModelConfig( item );
            }
        }

        /// <summary>
        /// These names drive the per-model update buttons in OnGUI and the loop in UpdateAllConfig.
        /// </summary>
        void InitAllModelSubclasses()
        {
            allModelSubclasses = new List<string>();
            allModelSubclasses.Add( "DotToDotModel" );
            allModelSubclasses.Add( "PaintByModel" );
            allModelSubclasses.Add( "ConfigExampleModel" );
            allModelSubclasses.Add( "DrawingModel" );
            allModelSubclasses.Add( "questioncardmodel" );
        }


        /// <summary>
        /// Sets modelName1 before the request, and SetConfigText reads it when the reply arrives;
        /// any reply that arrives after UpdateAllConfig's loop therefore loads the last listed
        /// model, questioncardmodel.
        /// </summary>
        void UpdateModelConfig( string modelName )
        {
            modelName1 = modelName;
            CYDAVIK.WebServices.V1.Network.FilesNetworkModule.UpdateOneConfigFileFromServer( modelName1, subFolderName, docName, fileName, SetConfigText, ( text ) => { Debug.LogError( "Fail load file" ); } );
        }
    }
}
