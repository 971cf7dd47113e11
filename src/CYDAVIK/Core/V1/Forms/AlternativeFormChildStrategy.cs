/*
 * Attribute whose Type names the child-build strategy that FormChildBuilder creates for the view
 * class it marks.
 */
using UnityEngine;
using System;

namespace CYDAVIK.Core.V1.Forms
{
    public class AlternativeFormChildStrategy : Attribute
    {
        public Type type;

        public AlternativeFormChildStrategy(Type type)
        {
            this.type = type;
        }
    }
}
