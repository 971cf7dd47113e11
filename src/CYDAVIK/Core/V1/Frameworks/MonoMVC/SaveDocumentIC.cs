/*
 * Saves the active document, or the model itself when documentName is exactly "model", under the
 * model type's lowercased name. It reports the outcome, including the saver's returned path, as a
 * ShowMessageOC.
 */
namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    using System;
    using System.Collections.Generic;
    using CYDAVIK.Core.V1.Frameworks.Serialization;

    // Use this command for Saving document to file
    // Post-Initializion: No
    // Deserialization: No
    // Clear: No
    public class SaveDocumentIC : InputCommand
    {
        public SaveDocumentIC()
        { }

        /// <summary>
        /// Unlike the load commands there is no fallback subfolder, so subFoldertName and
        /// documentName must be non-null when Execute runs.
        /// </summary>
        public SaveDocumentIC(DocumentFolderType type, string subFoldertName, string documentName)
        {
            this.subFoldertName = subFoldertName;
            this.documentName = documentName;
            this.documentFolderType = type;
        }

        public DocumentFolderType documentFolderType { get; set; }

        public String subFoldertName { get; set; }

        public String documentName { get; set; }

        public override bool IsCommandForHistory()
        {
            //Model loaded than clear history   
            return false;
        }

        protected override List<OutputCommand> Execute(Model model)
        {
            string error = string.Empty;
            SerializableObject objectToSave = model.activeDocument;
            // The comparison is case-sensitive: "Model" saves the document to a file named
            // "model".
            if (documentName.Equals("model"))
            {
                objectToSave = model;
            }

            string path = CYDAVIK.Core.V1.Frameworks.Serialization.Saver.instance.SaveObjectInFolder(documentFolderType, model.GetType().Name.ToLower(), subFoldertName.ToLower(), documentName.ToLower(), objectToSave, ref error);

            List<OutputCommand> outputList = new List<OutputCommand>();
            // error starts empty, so a saver that leaves it null or empty counts as success.
            if (error == null || error == string.Empty)
            {
                string message = "Save file OK!  \n file = \n" + path;
                outputList.Add(new ShowMessageOC("Notify", message));
            }
            else
            {
                string message = "Save file Fail! \n Error  = \n " + error;
                outputList.Add(new ShowMessageOC("Notify", message));
            }

            return outputList;
        }
    }
}
