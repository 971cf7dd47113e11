namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    // WARNING: Is base class, please use CreateNewModelIC or LoadModelIC
    // Base command for creation of model on start of Activity
    // Post-Initializion: No
    // Deserialization: No
    // Clear: No
    public class ChangeModelIC : InputCommand
    {}
}
