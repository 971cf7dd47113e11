namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    using System;

    // Use only within AlternativeChildrenName attribue usage to stop auto bind available classes
    // only for single elemnts
    public class SerializeNameOnly : System.Attribute
    {}
}
