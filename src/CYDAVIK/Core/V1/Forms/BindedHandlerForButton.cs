/*
 * Attribute that attaches one name string to whatever it marks.
 */
using UnityEngine;
using System;

namespace CYDAVIK.Core.V1.Forms
{
    public class BindedHandlerForButton : Attribute
    {
        public string name;

        public BindedHandlerForButton(string name)
        {
            this.name = name;
        }
    }

}
