namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    using System.Collections.Generic;

    // Command for creation of new model, not load it from document of something, SwitchModelController or something else
    // Post-Initializion: New model
    // Deserialization: New model
    // Clear: No
    public class CreateNewModelIC : ChangeModelIC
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
            Model newModel = new Model { maxNumberOpenedDocument = 10 };
            List<OutputCommand> outputCommands = newModel.GetStartModelCommands();
            return outputCommands;
        }

        protected override List<OutputCommand> UnExecute(Model model)
        {
            List<OutputCommand> outputCommands = new List<OutputCommand>();
            return outputCommands;
        }
    }
}
