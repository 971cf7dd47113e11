namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    using System.Collections.Generic;

    // Command for creation(but not start) of activity document
    // Post-Initializion: model and document are created, but Activity not started
    // Deserialization: model and document loaded, but Activity not started
    // Clear: No
    public class CreateNewDocumentIC : InputCommand
    {
        public override bool IsCommandForHistory()
        {
            return false;
        }

        public override string ToString()
        {
            return this.GetType().Name + " - shoud be overrided for custom activity";
        }

        protected override List<OutputCommand> Execute(Model model)
        {
            Document doc = Document.Create_TestBaseDocument();
            model.activeDocument = doc;
            List<OutputCommand> outputCommands = new List<OutputCommand>
            {
                new StartActivityOC(model.activeDocument)
            };
            return outputCommands;
        }

        protected override List<OutputCommand> UnExecute(Model model)
        {
            List<OutputCommand> outputCommands = new List<OutputCommand>();
            return outputCommands;
        }
    }
}
