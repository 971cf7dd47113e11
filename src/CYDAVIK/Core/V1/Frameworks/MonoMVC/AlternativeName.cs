namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    using System;
    using UnityEngine;

    // Use to serialize any object with Enabled property to Attribute with name thats class name
    public class AlternativeName : System.Attribute
    {
        public string name;

        public AlternativeName(string name)
        {
            this.name = name;
        }
    }
}
