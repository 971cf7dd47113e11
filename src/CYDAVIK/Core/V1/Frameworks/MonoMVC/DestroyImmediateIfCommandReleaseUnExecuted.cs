namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    using System;

    // Use this attribute in InputCommand class to destroy elemnt of type UnityEngine.Texture2D inside this class
    // Clear: Only if after ReleaseMemory event
    public class DestroyImmediateIfCommandReleaseUnExecuted : System.Attribute
    {}
}
