/*
 * Attribute naming a type convertor by string, with an optional parameter object passed through
 * the second constructor.
 */
using UnityEngine;
using System;

namespace CYDAVIK.Core.V1.Forms
{
    public class AlternativeFormTypeConvertor : Attribute
    {
        public string typeConvertorName;
        /// <summary>
        /// Stays null when the single-argument constructor is used.
        /// </summary>
        public object typeConvertorParam;

        public AlternativeFormTypeConvertor(string name)
        {
            this.typeConvertorName = name;
        }

        public AlternativeFormTypeConvertor(string name, object param)
        {
            this.typeConvertorName = name;
            this.typeConvertorParam = param;
        }
    }

}
