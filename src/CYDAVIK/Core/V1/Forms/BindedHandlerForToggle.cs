/*
 * Attribute that attaches one name string to whatever it marks.
 */
using UnityEngine;
using System;

namespace CYDAVIK.Core.V1.Forms
{
    public class BindedHandlerForToggle : Attribute
    {
        public string name;

        public BindedHandlerForToggle(string name)
        {
            this.name = name;
        }
    }

}
