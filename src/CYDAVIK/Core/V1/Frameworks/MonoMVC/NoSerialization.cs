namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    using System;

    // Use this attribute in SerializableObject class to revark it from serialialization
    public class NoSerialization : System.Attribute
    {}
}
