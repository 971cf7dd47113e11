/*
 * Attribute that attaches one name string to whatever it marks.
 */
using UnityEngine;
using System;


namespace CYDAVIK.Core.V1.Forms
{
    public class AlternativeFormObjectName : Attribute
    {
        public string name;

        public AlternativeFormObjectName(string name)
        {
            this.name = name;
        }
    }

}
