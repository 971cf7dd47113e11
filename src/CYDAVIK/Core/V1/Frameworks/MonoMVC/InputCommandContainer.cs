namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    using UnityEngine;

    // Contain serializable children for InputCommand objects
    // Post-Initializion:- Create children container
    // Deserialization: - Load children container
    // Clear: Children container, destoyed by Unity
    public class InputCommandContainer : SerializableContainer<InputCommand>
    {}
}
