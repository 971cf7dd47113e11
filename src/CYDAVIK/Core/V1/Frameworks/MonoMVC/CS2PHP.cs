/*
 * Attribute with no members; code that looks for it decides what it means.
 */
using System;

namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    public class cs2php : Attribute
	{
		public cs2php() : base() {}
	}
}
