/*
 * Declares an attribute class with no members, used only as a marker.
 */
namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    using System;
    using UnityEngine;

    public class AllowRootAsArray : System.Attribute
    {}
}
