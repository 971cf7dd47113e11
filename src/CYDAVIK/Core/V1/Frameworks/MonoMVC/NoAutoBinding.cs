namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    using System;

    // Use only within AlternativeChildrenName attribue usage to stop auto bind available classes
    // only for fille array properties
    public class NoAutoBinding : System.Attribute
    {}
}
