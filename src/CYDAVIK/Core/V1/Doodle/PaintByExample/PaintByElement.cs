/*
 * Serializable record of one colour region: a palette colour id, a position for its number, and
 * the texture pixel that is sampled to judge whether a stroke painted the region.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle.PaintByExample
{
    public class PaintByElement : SerializableObject
	{
        public PaintByElement()
		{
		}

        public PaintByElement(int colorIndex, Vector2 numberPosition, Vector2 pixelPosition)
		{
            this.colorIndex = colorIndex;
            this.numberPosition = numberPosition;
            this.pixelPosition = pixelPosition;
            isPainted = false;
		}

        public int colorIndex { get; set; }
        public Vector2 numberPosition { get; set; }
        public Vector2 pixelPosition { get; set; }
        public bool isPainted { get; set; }
	}

	
}
