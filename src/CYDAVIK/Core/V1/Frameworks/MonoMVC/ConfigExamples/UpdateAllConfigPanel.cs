/*
 * Test panel, drawn with immediate-mode GUI, that creates, downloads and shows configuration
 * objects and starts bulk updates of config files from a server. OnGUI draws a column of labels
 * and buttons on the left. Each button starts one flow: build and save a test FileInfoContainer,
 * fetch the container's main file, update every config file with progress, or run the
 * hash-comparison update. The download callbacks reload the container from the streaming-assets
 * folder, pass it to the property grid and keep it in m_fileInfoContainer. m_configText and
 * m_errorMessage are shared by all flows and are what the scroll view at the bottom shows.
 */
namespace CYDAVIK.Core.V1.Frameworks.MonoMVC.ConfigExamples
{
    using System;
    using CYDAVIK.Core.V1.Forms;
    using CYDAVIK.Core.V1.Frameworks.Serialization;
    using CYDAVIK.WebServices.V1.Network;
    using UnityEngine;

    public class UpdateAllConfigPanel : MonoBehaviour
    {
        /// <summary>
        /// Filled by Saver and Loader through their ref parameter. It is shown above the config
        /// text only when it is non-empty and differs from that text.
        /// </summary>
        public string m_errorMessage = string.Empty;
        /// <summary>
        /// Last text from the saver, a download or an error. Its newline count sets the height of
        /// the scrollable text area.
        /// </summary>
        private string m_configText = string.Empty;

        public SerializableObject objectLoadedFromConfig { get; set; }

        /// <summary>
        /// Updated by OnProgressAllFilesUpdated from the x of the progress Point and shown as "x /
        /// y" beside the update-all button.
        /// </summary>
        public int loadedFileNumber { get; set; }

        /// <summary>
        /// Total from the y of the progress Point. For example, (3, 10) shows " 3 / 10".
        /// </summary>
        public int allFileNumber { get; set; }

        /// <summary>
        /// Assigned in the inspector. Every load flow hands it the loaded object, and OnGUI sets
        /// its rect each frame.
        /// </summary>
        [SerializeField]
        private PropertyGridNativeGui m_propertyGrid;

        /// <summary>
        /// Bound to a text field in OnGUI, which writes back whatever the user types.
        /// </summary>
        private string m_hostName;
        private string m_linkForServerTest = "http://test-server.example/streamingassets/configexamplemodel/initialdocs/model/main.json";
        private string m_folderPathInServer = "/home/test.user/sites/site/public/streamingassets/configexamplemodel/initialdocs/model/main.json";
        /// <summary>
        /// Kept between frames because GUI.BeginScrollView returns the updated position, which must
        /// be stored for scrolling to persist.
        /// </summary>
        private Vector2 scrollPosition = Vector2.zero;

        private void Start()
        {
        }

        /// <summary>
        /// Builds the test container and saves it to streaming assets under "fileinfocontainer",
        /// "initialdocs" and "model". Whatever the saver returns becomes the displayed text, and
        /// save errors go to m_errorMessage.
        /// </summary>
        private void CreateAndSaveTestFileInfoList()
        {
            this.objectLoadedFromConfig = FileInfoContainer.Test_CreateTest();

            this.m_configText = CYDAVIK.Core.V1.Frameworks.Serialization.Saver.instance.SaveObjectInFolder(
                DocumentFolderType.STREAMING_ASSETS,
                "fileinfocontainer",
                "initialdocs",
                "model",
                this.objectLoadedFromConfig,
                ref this.m_errorMessage);

            this.m_propertyGrid.SetData(this.objectLoadedFromConfig);
        }

        /// <summary>
        /// Requests the container's main.json. On success SetFileInfoConfig runs; on failure only
        /// an error is logged.
        /// </summary>
        private void UpdateCurrentConfigList()
        {
            FilesNetworkModule.UpdateOneConfigFileFromServer(
                "fileinfocontainer",
                "initialdocs",
                "model",
                "main.json",
                this.SetFileInfoConfig,
                text => Debug.LogError("Fail load file"));
        }

        /// <summary>
        /// The downloaded text is only displayed. The object itself is loaded from the
        /// streaming-assets folders, not parsed from the text argument. The error is cleared first
        /// so the loader's message belongs to this load. The result is kept as a FileInfoContainer,
        /// or null if the loaded object is some other type.
        /// </summary>
        public void SetFileInfoConfig(string text)
        {
            this.m_configText = text;
            this.m_errorMessage = string.Empty;

            this.objectLoadedFromConfig = CYDAVIK.Core.V1.Frameworks.Serialization.Loader.instance.LoadObjectInFolder(
                DocumentFolderType.STREAMING_ASSETS,
                "fileinfocontainer",
                "initialdocs",
                "model",
                ref this.m_errorMessage,
                null);

            this.m_propertyGrid.SetData(this.objectLoadedFromConfig);

            this.m_fileInfoContainer = this.objectLoadedFromConfig as FileInfoContainer;
        }

        /// <summary>
        /// Point.x is the number of files loaded so far and Point.y is the total.
        /// </summary>
        public void OnProgressAllFilesUpdated(Point xFilesLoadedFromY)
        {
            this.loadedFileNumber = xFilesLoadedFromY.x;
            this.allFileNumber = xFilesLoadedFromY.y;
        }

        public void OnAllFilesUpdatedCompleet(Point xFilesLoadedFromY)
        {
        }

        public void OnAllFilesUpdatedFail(string erorr)
        {
        }

        private FileInfoContainer m_localFileInfoContainer;
        private FileInfoContainer m_fileInfoContainer;

        private void UpdateCurrentConfigFromTestInstance()
        {
            foreach (FileInfo fileInfo in this.m_fileInfoContainer.children.Values)
            {
                FilesNetworkModule.UpdateOneConfigFileFromServer(
                    fileInfo.modelName,
                    fileInfo.subFolderName,
                    fileInfo.documentName,
                    fileInfo.fileName,
                    this.OnAnyConfigLoaded,
                    text => Debug.LogError("Fail load file"));
            }
        }

        /// <summary>
        /// Replaces the shown text with the latest downloaded file and clears any earlier error, so
        /// the result that arrives last is the one displayed.
        /// </summary>
        public void OnAnyConfigLoaded(string text)
        {
            this.m_configText = text;
            this.m_errorMessage = string.Empty;
        }

        /// <summary>
        /// Rows are panelH = 30 pixels tall and i counts them. Six info rows (0–5) come first, then
        /// buttons at rows 6, 7, 8 and 9, so i ends at 10.
        /// </summary>
        private void OnGUI()
        {
            int panelW = 75;
            int panelH = 30;

            int i = 0;

            // i++ puts each widget on its own row. The label is at y = 0 and the link field at y =
            // 30.
            GUI.Label(new Rect(0 * panelW, panelH * i++, Screen.width / 2, panelH), "Try this link in browser to enshure that server is online");
            GUI.TextField(new Rect(0 * panelW, panelH * i++, Screen.width / 2, panelH), m_linkForServerTest);

            GUI.Label(new Rect(0 * panelW, panelH * i++, Screen.width / 2, panelH), "Put your files to test server here ( in NetworkController  hostName )");
            GUI.TextField(new Rect(0 * panelW, panelH * i++, Screen.width / 2, panelH), m_folderPathInServer);

            GUI.Label(new Rect(0 * panelW, panelH * i++, Screen.width / 2, panelH), "set your server in NetworkControlle  hostName):");
            m_hostName = GUI.TextField(new Rect(0 * panelW, panelH * i++, Screen.width / 2, panelH), m_hostName);

            // The buttons below are drawn tinted yellow until the color is reset to white after
            // them.
            GUI.color = Color.yellow;

            if (GUI.Button(new Rect(0 * panelW, panelH * i++, 4 * panelW, panelH), "CreateTest FileInfoContainer"))
            {
                this.CreateAndSaveTestFileInfoList();
            }

            if (GUI.Button(new Rect(0 * panelW, panelH * i++, 4 * panelW, panelH), "Update current config LIST from server"))
            {
                this.UpdateCurrentConfigList();
            }

            // This button does not advance i, so the progress label drawn next shares its row,
            // starting at x = 4 * panelW = 300.
            if (GUI.Button(new Rect(0 * panelW, panelH * i, 4 * panelW, panelH), "Update All config in list"))
            {
                UpdateAllConfigInServer();
            }

            // The i++ here moves to the next row for both the button and this label.
            GUI.Label(new Rect(4 * panelW, panelH * i++, 2 * panelW, panelH), " " + this.loadedFileNumber + " / " + this.allFileNumber);

            if (GUI.Button(new Rect(0 * panelW, panelH * i++, 4 * panelW, panelH), "Update configs in if hash changed"))
            {
                this.UpdateConfigsIfHashChanged();
            }

            GUI.color = Color.white;

            // The grid takes the right half of the width left after 2 * panelW. For example, a
            // 1070-pixel screen gives width (1070 - 150) / 2 = 460 at x = 150 + 460 = 610.
            m_propertyGrid.rect = new Rect(panelW * 2 + (Screen.width - 2 * panelW) / 2, 0, (Screen.width - 2 * panelW) / 2, Screen.height);

            // Starts below the last button row (i = 10, y = 300) at x = 150 and fills the rest of
            // the screen height.
            Rect visibleArea = new Rect(2 * panelW, panelH * i, (Screen.width - 2 * panelW) / 2, Screen.height - i * panelH);
            Rect scrollArea = visibleArea;

            // The content height is 30 pixels per newline. For example, text with 4 '\n'
            // characters gives 120 pixels. The label below uses at least the visible height.
            int newLinesCount = this.m_configText.Split('\n').Length - 1;
            scrollArea.height = newLinesCount * 30;

            this.scrollPosition = GUI.BeginScrollView(visibleArea, this.scrollPosition, scrollArea);

            // When the error equals the text, which happens after the hash flow copies the error
            // into m_configText, it is shown once rather than twice.
            string shownText = string.IsNullOrEmpty(this.m_errorMessage) || this.m_errorMessage == this.m_configText ? this.m_configText : this.m_errorMessage + "\n" + this.m_configText;
            GUI.Label(new Rect(scrollArea.x, scrollArea.y, scrollArea.width, Mathf.Max(scrollArea.height, visibleArea.height)), shownText);

            GUI.EndScrollView();
        }

        /// <summary>
        /// Hands the network module three callbacks: progress, completion and failure.
        /// </summary>
        private void UpdateAllConfigInServer()
        {
            FilesNetworkModule.UpdateAllConfigFiles(
                OnProgressAllFilesUpdated,
                OnAllFilesUpdatedCompleet,
                OnAllFilesUpdatedFail);
        }

        /// <summary>
        /// The local container is read from streaming assets as a FileInfoContainer before the
        /// server copy is requested, so m_localFileInfoContainer holds the copy present before this
        /// request. OnGetFileInfoConfig then compares it with the server copy.
        /// </summary>
        private void UpdateConfigsIfHashChanged()
        {
            this.m_localFileInfoContainer = CYDAVIK.Core.V1.Frameworks.Serialization.Loader.instance.LoadObjectInFolder(
                DocumentFolderType.STREAMING_ASSETS,
                "fileinfocontainer",
                "initialdocs",
                "model",
                ref this.m_errorMessage,
                typeof(FileInfoContainer)) as FileInfoContainer;

                FilesNetworkModule.UpdateOneConfigFileFromServer(
                    "fileinfocontainer",
                    "initialdocs",
                    "model",
                    "main.json",
                    this.OnGetFileInfoConfig,
                    text => Debug.LogError("Fail load file"));

            // A loader error from the local read replaces the displayed text.
            if (this.m_errorMessage != null && this.m_errorMessage != string.Empty)
            {
                this.m_configText = this.m_errorMessage;
            }
        }

        /// <summary>
        /// Reloads the container, shows any error, updates the grid, then passes the earlier local
        /// copy and the newly loaded copy to UpdateConfigFilesIfHashChanged together with the
        /// progress callbacks.
        /// </summary>
        public void OnGetFileInfoConfig(string text)
        {
            this.m_errorMessage = string.Empty;
            this.objectLoadedFromConfig = CYDAVIK.Core.V1.Frameworks.Serialization.Loader.instance.LoadObjectInFolder(
                DocumentFolderType.STREAMING_ASSETS,
                "fileinfocontainer",
                "initialdocs",
                "model",
                ref this.m_errorMessage,
                null);

            if (this.m_errorMessage != null && this.m_errorMessage != string.Empty)
            {
                this.m_configText = this.m_errorMessage;
            }

            this.m_propertyGrid.SetData(this.objectLoadedFromConfig);

            this.m_fileInfoContainer = this.objectLoadedFromConfig as FileInfoContainer;

            FilesNetworkModule.UpdateConfigFilesIfHashChanged(
                this.m_localFileInfoContainer,
                this.m_fileInfoContainer,
                this.OnProgressAllFilesUpdated,
                this.OnAllFilesUpdatedCompleet,
                this.OnAllFilesUpdatedFail);
        }
    }
}
