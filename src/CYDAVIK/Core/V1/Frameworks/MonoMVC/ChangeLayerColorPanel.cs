/*
 * IMGUI panel with four buttons; each runs a ChangeLayerColorIC through the Facade with -1 as its
 * first argument and red, green, blue or yellow as its colour. Start fills eight folder and
 * document-name properties: the two load folders come from Facade.currentFolderNameABtesting, and
 * the rest get fixed names. The window is rebuilt from the screen width on every OnGUI call.
 */
using CYDAVIK.Core.V1.Doodle;

using UnityEngine;
using CYDAVIK.Core.V1.Utils;

namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    public class ChangeLayerColorPanel : MonoBehaviour
    {
        public Rect windowRect = new Rect(220, 50, 50, 300);


        public string FolderLoadFromStrSA{ get; set; }
        public string FolderLoadFromStrPD{ get; set; }
        public string FolderSaveToStrSA{ get; set; }
        public string FolderSaveToStrPD{ get; set; }

        public string LoadFromStrSA{ get; set; }
        public string LoadFromStrPD{ get; set; }
        public string SaveToStrSA{ get; set; }
        public string SaveToStrPD{ get; set; }



        void Start()
        {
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

            // Rebuilt every frame, so the windowRect set in the inspector is replaced by a 70 by
            // 160 window placed 80 px left of the screen's quarter mark, at x = 400 on a screen
            // 1920 wide.
            windowRect = new Rect((Screen.width / 4) - 80, 0, 70, 160);
            GUI.Window(1755, windowRect, DoMyWindow, string.Empty);

        }

        void DoMyWindow(int windowID)
        {
            int ind = -1;

            // Buttons take half the window width less margins, (70 - 10) / 2 = 30 px.
            float widthButton = (windowRect.width - 10)/2;
            // ind starts at -1 and is pre-incremented, so the label and the four buttons fall at y
            // = 0, 30, 60, 90 and 120.
            GUI.Label(new Rect(5, (++ind) * 30, windowRect.width - 5, 30), "@");
            if (GUI.Button(new Rect(5, (++ind) * 30, widthButton, 30), "R"))
            {


                Facade.instance.Run(new ChangeLayerColorIC(-1, Color.red));
            }



            if (GUI.Button(new Rect(5, (++ind) * 30, widthButton, 30), "G"))
            {


                Facade.instance.Run(new ChangeLayerColorIC(-1, Color.green));
            }
            if (GUI.Button(new Rect(5, (++ind) * 30, widthButton, 30), "B"))
            {


                Facade.instance.Run(new ChangeLayerColorIC(-1, Color.blue));
            }
            if (GUI.Button(new Rect(5, (++ind) * 30, widthButton, 30), "Y"))
            {

                Facade.instance.Run(new ChangeLayerColorIC(-1, Color.yellow));
            }


        }
    }
}
