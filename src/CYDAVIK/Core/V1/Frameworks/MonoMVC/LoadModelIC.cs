/*
 * Loads a model from the file "model" inside the folder named by modelName and the subfolder, and
 * returns that model's start commands. Facade.Run looks in those start commands for the
 * UpdateModelOC that replaces its current model.
 */
namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    using System;
    using System.Collections.Generic;
    using CYDAVIK.Core.V1.Frameworks.Serialization;

    // Use this for load model from file
    // Post-Initializion: No
    // Deserialization: Model
    // Clear: No
    public class LoadModelIC : ChangeModelIC
    {
        public LoadModelIC()
        { }

        public LoadModelIC(DocumentFolderType type, string modelName, Type modelType)
        {
            this.DocumentFolderType = type;
            this.modelName = modelName;
            this.modelType = modelType;
        }

        public DocumentFolderType DocumentFolderType { get; set; }

        public String modelName { get; set; }

        public String subFoldertName { get; set; }

        public String documentName { get; set; }

        public Type modelType { get; set; }

        public override bool IsCommandForHistory()
        {
            //Model loaded than clear history   
            return false;
        }

        /// <summary>
        /// modelOld is not used; Facade may pass null here before any model exists.
        /// </summary>
        protected override List<OutputCommand> Execute(Model modelOld)
        {
            string errorMessage = null;

            // The default subfolder is stored on the command, so the failure message names it.
            if (subFoldertName == null || subFoldertName == string.Empty)
            {
                subFoldertName = Facade.currentFolderNameABtesting;
            }

            // Example: modelName "Quiz" with no subfolder and the default folder reads "quiz",
            // "initialdocs" and "model". modelType is passed to the loader as given.
            Model model = CYDAVIK.Core.V1.Frameworks.Serialization.Loader.instance.LoadObjectInFolder(
                this.DocumentFolderType,
                modelName.ToLower(),
                subFoldertName.ToLower(),
                "model",
                ref errorMessage,
                modelType) as Model;

            // A failed load returns only a message. With no UpdateModelOC in the output, Facade
            // logs an error and keeps its current model.
            if (model == null)
            {
                return new List<OutputCommand>() { new ShowMessageOC("Notify", errorMessage ?? "Load file Fail! \n model = \n " + subFoldertName + "/" + modelName) };
            }

            return model.GetStartModelCommands();
        }
    }
}
