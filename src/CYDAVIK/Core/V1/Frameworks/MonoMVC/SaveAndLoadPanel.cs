/*
 * Top-centre window with four rows, each a button plus a folder field and a document-name field,
 * for loading from or saving to streaming assets (SA) or persistent data (PD). A separate "Save
 * Model" button saves a fixed document. Start seeds the fields, and after that each GUI.TextField
 * result is written back on every pass, so the fields hold whatever the user typed. Each button
 * passes the current field values in a LoadDocumentIC or SaveDocumentIC to Facade.instance.Run.
 */
using UnityEngine;

namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
	public class SaveAndLoadPanel : MonoBehaviour
	{
		public Rect windowRect = new Rect(320, 50, 180, 300);
		
		public string FolderLoadFromStrSA {get;set;}
		public string FolderLoadFromStrPD {get;set;}
		public string FolderSaveToStrSA {get;set;}
		public string FolderSaveToStrPD {get;set;}
	
		
		public string LoadFromStrSA {get;set;}
		public string LoadFromStrPD {get;set;}
		
		public string SaveToStrSA {get;set;}
		public string SaveToStrPD {get;set;}

        private void Start()
        {
			// Loading starts from Facade.currentFolderNameABtesting, saving starts from a
			// "saveddocs" folder, and every name field starts as "doc_1".
			this.FolderLoadFromStrSA = Facade.currentFolderNameABtesting;
			this.FolderLoadFromStrPD = Facade.currentFolderNameABtesting;
			this.FolderSaveToStrSA = "saveddocs";
			this.FolderSaveToStrPD = "saveddocs";
            this.LoadFromStrSA = "doc_1";
            this.LoadFromStrPD = "doc_1";
            this.SaveToStrSA = "doc_1";
            this.SaveToStrPD = "doc_1";
        }

        void OnGUI()
        {
            // The window is rebuilt on every pass: half the screen width, centred horizontally,
            // 160 px tall, with an empty title.
            this.windowRect = new Rect(Screen.width / 4, 0, Screen.width/2, 160);
            GUI.Window(2019, this.windowRect, DoMyWindow, string.Empty);
        }

        void DoMyWindow(int windowID)
        {
            // lineIndex starts at -1 and is pre-incremented, so the label row is at y 0 and the
            // button rows are at 30, 60, 90 and 120.
            int lineIndex = -1;
            float firstColumnwidth = 100;
            // The remaining width is split into two equal text columns. For a window 800 px wide,
            // each column is (800-10-100)/2 = 345, so the folder field starts at x 105 and the
            // name field at x 450.
            float secondColumnwidth = (windowRect.width - 10 - firstColumnwidth) / 2;
            GUI.Label(new Rect(5, (++lineIndex) * 30, windowRect.width - 5, 30), "SA = Streaming Assets, PD = Persistent Data");

            // Each button is drawn before its text fields, so its command uses the text stored on
            // the previous GUI pass.
            if (GUI.Button(new Rect(5, (++lineIndex) * 30, firstColumnwidth, 30), "Load From SA:"))
            {
	                // The load constructor takes the document name before the folder, while
	                // SaveDocumentIC takes the folder before the name.
	                LoadDocumentIC command = new LoadDocumentIC(DocumentFolderType.STREAMING_ASSETS, this.LoadFromStrSA, Facade.instance.GetRecomendedDocumentType(), this.FolderLoadFromStrSA);
					Facade.instance.Run(command);

            }
			
            this.FolderLoadFromStrSA = GUI.TextField(new Rect(firstColumnwidth + 5, lineIndex * 30, secondColumnwidth, 30), this.FolderLoadFromStrSA);
			this.LoadFromStrSA = GUI.TextField(new Rect(secondColumnwidth + firstColumnwidth + 5, lineIndex * 30, secondColumnwidth, 30), this.LoadFromStrSA);

            if (GUI.Button(new Rect(5, (++lineIndex) * 30, firstColumnwidth, 30), "Load From PD:"))
            {
                LoadDocumentIC command = new LoadDocumentIC(DocumentFolderType.PERSISTENT_DATA, this.LoadFromStrPD, Facade.instance.GetRecomendedDocumentType(), this.FolderLoadFromStrPD);
				Facade.instance.Run(command);
            }
			
            this.FolderLoadFromStrPD = GUI.TextField(new Rect(firstColumnwidth + 5, lineIndex * 30, secondColumnwidth, 30), this.FolderLoadFromStrPD);
			this.LoadFromStrPD = GUI.TextField(new Rect(secondColumnwidth + firstColumnwidth + 5, lineIndex * 30, secondColumnwidth, 30), this.LoadFromStrPD);

            if (GUI.Button(new Rect(5, (++lineIndex) * 30, firstColumnwidth, 30), "Save To SA:"))
            {
                SaveDocumentIC command = new SaveDocumentIC(DocumentFolderType.STREAMING_ASSETS, this.FolderSaveToStrSA, this.SaveToStrSA);

				Facade.instance.Run(command);
            }
			
            this.FolderSaveToStrSA = GUI.TextField(new Rect(firstColumnwidth + 5, lineIndex * 30, secondColumnwidth, 30), this.FolderSaveToStrSA);
			this.SaveToStrSA = GUI.TextField(new Rect(secondColumnwidth + firstColumnwidth + 5, lineIndex * 30, secondColumnwidth, 30), this.SaveToStrSA);

            if (GUI.Button(new Rect(5, (++lineIndex) * 30, firstColumnwidth, 30), "Save To PD:"))
            {
                SaveDocumentIC command = new SaveDocumentIC(DocumentFolderType.PERSISTENT_DATA, this.FolderSaveToStrPD, this.SaveToStrPD);

				Facade.instance.Run(command);
            }
			
			
			this.FolderSaveToStrPD = GUI.TextField(new Rect(firstColumnwidth + 5, lineIndex * 30, secondColumnwidth, 30), this.FolderSaveToStrPD);
			this.SaveToStrPD = GUI.TextField(new Rect(secondColumnwidth + firstColumnwidth + 5, lineIndex * 30, secondColumnwidth, 30), this.SaveToStrPD);

			// The button sits over the second text column at y -2, in the window's title strip,
			// and it ignores the text fields: it always saves "model" to the "initialdocs" folder
			// in streaming assets.
			if (GUI.Button(new Rect(secondColumnwidth + firstColumnwidth + 5, -2, secondColumnwidth, 28), "Save Model"))
			{
				SaveDocumentIC command = new SaveDocumentIC(DocumentFolderType.STREAMING_ASSETS, "initialdocs", "model");

				Facade.instance.Run(command);
			}



		}
    }

}
