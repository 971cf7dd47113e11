namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    // Update model in facade
    // Post-Initializion: No
    // Deserialization: No
    // Clear: No
    public class UpdateModelOC : OutputCommand
    {
        public UpdateModelOC()
        { }

        public UpdateModelOC(Model model)
        {
            this.model = model;
        }

        public Model model { get; set; }

        protected override float Execute(View view)
        {
            return 0.0f;
        }
    }
}
