namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    using System;

    // Use to serialize string with name from this attribute
    public class AlternativeChildrenName : System.Attribute
    {
        public string name;

        public AlternativeChildrenName(string name)
        {
            this.name = name;
        }
    }
}
