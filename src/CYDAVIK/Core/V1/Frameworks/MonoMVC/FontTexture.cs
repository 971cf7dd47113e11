namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    using System;

    // Use this attribute in InputCommand class to destroy elemnt of type Texture2D inside this class
    // Clear: Only if after ReleaseMemory event
    public class FontTexture : System.Attribute
    {}
}
