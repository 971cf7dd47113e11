/*
 * Extends DrawingDocument with one settable elements property holding a PaintByElementContainer.
 */
using UnityEngine;
using System.Xml.Serialization;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle.PaintByExample
{
	public class PaintByDocument : DrawingDocument
	 {
		public PaintByDocument()
		{
		}

		public PaintByElementContainer elements { get; set;}
	}
}
