/*
 * Loads a document from a file into the model and starts its activity. The file is looked up by
 * folder type, the model type's name, a subfolder and the document name, all lowercased. On
 * failure the command returns a ShowMessageOC. On success it returns the output of
 * StartActivityIC.
 */
namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    using System;
    using System.Collections.Generic;
    using CYDAVIK.Core.V1.Frameworks.Serialization;

    // Use this command for loading document from files
    // Post-Initializion: No
    // Deserialization: Model(but not activity started);
    // Clear: No
    public class LoadDocumentIC : InputCommand
    {
        public LoadDocumentIC()
        { }

        /// <summary>
        /// documentType may be null; Execute then asks Facade for the recommended document type.
        /// </summary>
        public LoadDocumentIC(DocumentFolderType type, string documentName, Type documentType, string subFoldertName = null)
        {
            this.subFoldertName = subFoldertName;
            this.documentName = documentName;
            this.documentFolderType = type;
            this.documentType = documentType;
        }

        public DocumentFolderType documentFolderType { get; set; }

        public string subFoldertName { get; set; }

        public string documentName { get; set; }

        public Type documentType { get; set; }

        // Document is Serialized and Scene is full loaded
        public override bool IsCommandForHistory()
        {
            return false;
        }

        protected override List<OutputCommand> Execute(Model model)
        {
            string errorMessage = null;

            // The fallback is written into the command itself, so later runs and the failure
            // message also use it.
            if (subFoldertName == null || subFoldertName == string.Empty)
            {
                subFoldertName = Facade.currentFolderNameABtesting;
            }

            // Example: a model type named MyModel, no subfolder and document "Main" with the
            // default folder give the arguments "mymodel", "initialdocs" and "main".
            Document loadedDoc = CYDAVIK.Core.V1.Frameworks.Serialization.Loader.instance.LoadObjectInFolder(
                documentFolderType,
                model.GetType().Name.ToLower(),
                subFoldertName.ToLower(),
                documentName.ToLower(),
                ref errorMessage,
                documentType ?? Facade.instance.GetRecomendedDocumentType()) as Document;

            // Success requires both a loaded Document and an errorMessage still null. A loaded
            // object of another type becomes null through the as cast.
            if (loadedDoc != null && errorMessage == null)
                model.activeDocument = loadedDoc;
            return GenerateDefaultOutputCommandsForDocument(model, errorMessage, loadedDoc);
        }

        //Called also from GlobalContentController
        public List<OutputCommand> GenerateDefaultOutputCommandsForDocument(
            Model model,
            string errorMessage,
             Document loadedDoc)
        {
            List<OutputCommand> defaultCommands = new List<OutputCommand>();
            if (loadedDoc == null || errorMessage != null)
            {
                defaultCommands.Add(new ShowMessageOC("Notify", errorMessage ?? "Load file Fail! \n document = \n " + subFoldertName + "/" + documentName));
            }
            else
            {
                model.activeDocument = loadedDoc;
                defaultCommands.AddRange(new StartActivityIC().Invoke(model));
            }

            return defaultCommands;
        }
    }
}
