/*
 * Test screen, drawn with immediate-mode GUI, that reads files from the streaming-assets folder in
 * several ways and shows the result. Two labels show the path tried and the loaded text, and a
 * button shows a loaded texture. Each click sets fullPath and loadedText (or tex), and the labels
 * read these on the next OnGUI pass. Loads go either through WWW, waited for inside the same OnGUI
 * call, or through FileSystem.instance.
 */
using System.IO;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AndroidPathTest : MonoBehaviour {

    /// <summary>
    /// Last loaded texture, shown as the content of the texture button; null until a png load runs.
    /// </summary>
    Texture tex;
    string loadedText = "no data";
    string fullPath = "??";
    
    /// <summary>
    /// Maps STREAMING_ASSETS to Application.streamingAssetsPath; every other folder type gets
    /// Application.persistentDataPath.
    /// </summary>
    public string GetPath(DocumentFolderType documentFolderType) {
        if (documentFolderType == DocumentFolderType.STREAMING_ASSETS)
            return Application.streamingAssetsPath;

        return Application.persistentDataPath;
    }


    void OnGUI() {
        // buttonN is the row index: each label and button below takes y = buttonH * buttonN and
        // then advances it. Rows therefore stack 50 px apart from y = 50: path label 50, text
        // label 100, load png 150, texture button 200, load xml 250.
        int buttonN = 1;
        int buttonH = 50;

        // Height of the top-left scene button, one tenth of the screen; on a 1080-pixel-high
        // screen that is 108.
        int actualHeight = Screen.height / 10;

        GUI.Label(new Rect(5, (buttonH*(buttonN++)), 410, buttonH), fullPath);
        GUI.Label(new Rect(5,(buttonH*(buttonN++)),410,buttonH), loadedText);

        if (GUI.Button(new Rect(0,0,buttonH,actualHeight), "to locale"))
        {
            SceneManager.LoadScene("TestLFHandler");
        }

        if (GUI.Button(new Rect(5,(buttonH*(buttonN++)),410,buttonH),"load png")) {
            loadedText = "empty";
            fullPath = Path.Combine(GetPath(DocumentFolderType.STREAMING_ASSETS),"drawingmodel/initialdocs/doc_1/painthole_1.png");
            
            WWW txtFile = new WWW(fullPath);
            // Spins inside this OnGUI call until the request finishes, so the bytes read below are
            // the whole response.
            while (!txtFile.isDone)  {}
            
            // The 2x2 size is a placeholder; LoadImage resizes the texture to the decoded image.
            Texture2D returnTexture = new Texture2D(2,2,TextureFormat.ARGB32,false);
            returnTexture.LoadImage(txtFile.bytes);
            tex = returnTexture;
        }
        
        // Only displays tex; the click handler is empty.
        if (GUI.Button(new Rect(5, (buttonH*(buttonN++)), 410, buttonH), tex))
        {
        }
        
        if (GUI.Button(new Rect(5,(buttonH*(buttonN++)),410,buttonH),"load xml")) {
            loadedText = "empty";
            fullPath = Path.Combine(GetPath(DocumentFolderType.STREAMING_ASSETS),"drawingmodel/initialdocs/doc_1/main.json");
            
            WWW txtFile = new WWW(fullPath);
            while (!txtFile.isDone)  {}
            
            loadedText = System.Text.Encoding.UTF8.GetString(txtFile.bytes);
        }
        
        if (GUI.Button(new Rect(5,(buttonH*(buttonN++)),410,buttonH),"load not  existed file")) {
            loadedText = "empty";
            fullPath = Path.Combine(GetPath(DocumentFolderType.STREAMING_ASSETS),"drawingmodel/b.txt");
            
            WWW txtFile = new WWW(fullPath);
            while (!txtFile.isDone)  {}
            
            // The text becomes whatever bytes the request returned, decoded as UTF-8; an empty
            // result is shown as "empty string".
            loadedText = System.Text.Encoding.UTF8.GetString(txtFile.bytes);

            if (loadedText == null)
            {
                loadedText = "null";
            }
            if (loadedText == string.Empty)
            {
                loadedText = "empty string";
            }
            
        }

        if (GUI.Button(new Rect(5, (buttonH * (buttonN++)), 410, buttonH),
            "load file in editor(win)"))
        {
            loadedText = "empty";
            fullPath = "file://" + GetPath(DocumentFolderType.STREAMING_ASSETS) + 
                   "/drawingmodel/initialdocs/model/main.json";

            WWW txtFile = new WWW(fullPath);
            while (!txtFile.isDone)  {}
            
            loadedText = System.Text.Encoding.UTF8.GetString(txtFile.bytes);
            
        }
        
        if (GUI.Button(new Rect(5, (buttonH * (buttonN++)), 410, buttonH),
            "load file in editor(win)"))
        {
            loadedText = "empty";
            fullPath = "file://" + GetPath(DocumentFolderType.STREAMING_ASSETS) + 
                       "/drawingmodel/initialdocs/model/main.json";

            WWW txtFile = new WWW(fullPath);
            while (!txtFile.isDone)  {}
            
            loadedText = System.Text.Encoding.UTF8.GetString(txtFile.bytes);
        }
        
        if (GUI.Button(new Rect(5, (buttonH * (buttonN++)), 410, buttonH),
            "FileSystem GetFileContent"))
        {
            loadedText = "empty";
            // Same file as the URL buttons, requested through FileSystem with each folder passed
            // as a separate segment; the return value replaces loadedText.
            loadedText = FileSystem.instance.GetFileContent(DocumentFolderType.STREAMING_ASSETS,
                "drawingmodel",
                "initialdocs",
                "model",
                "main.json");
        }
        
        if (GUI.Button(new Rect(5, (buttonH * (buttonN++)), 410, buttonH),
            "FileSystem GetFileContent Up"))
        {
            loadedText = "empty";
            // Same segments as the previous button, except that "Drawingmodel" and "Model" start
            // with capitals.
            loadedText = FileSystem.instance.GetFileContent(DocumentFolderType.STREAMING_ASSETS,
                "Drawingmodel",
                "initialdocs",
                "Model",
                "main.json");
        }
        
        if (GUI.Button(new Rect(5, (buttonH * (buttonN++)), 410, buttonH),
            "FileSystem png"))
        {
            // Asks FileSystem for the png by folder and a name without extension; the result
            // replaces tex, which the texture button shows.
            tex = FileSystem.instance.LoadTextureForCurrentDocument(DocumentFolderType.STREAMING_ASSETS,
                "drawingmodel/initialdocs/doc_1",
                "painthole_1"
                );
        }
    }
}
