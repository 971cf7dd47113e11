/*
 * Serializable model of one drawing: canvas size, layer and label containers, the selected layer
 * id, a palette, and the primary and secondary colours.
 */
using System.Xml.Serialization;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using UnityEngine;

namespace CYDAVIK.Core.V1.Doodle
{
    public class DrawingDocument : Document
    {
        public DrawingDocument()
        {
        }

        public int width { get; set; }
        public int height { get; set; }
        public LayerContainer layers { get; set; }
        public LabelContainer labels { get; set; }

        public int selectedLayerId { get; set; }
        public ColorInfoContainer palette { get; set; }

        public Color primaryColor { get; set; }
        public Color secondaryColor { get; set; }

        /// <summary>
        /// Looks up the layer whose id is selectedLayerId, so changing that id is how the active
        /// layer changes.
        /// </summary>
        public Layer GetActiveLayer()
        {
            return layers.GetById(selectedLayerId);
        }

        /// <summary>
        /// Canvas bounds in pixels from the origin; for example, width 800 and height 600 give (0,
        /// 0, 800, 600).
        /// </summary>
        public Rect GetDocumentRect()
        {
            return new Rect(0, 0, width, height);
        }
    }
}
