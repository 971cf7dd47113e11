/*
 * Holds the document's colour regions and judges a finished stroke. For each region it compares
 * one sample pixel in the layer texture before and after painting.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle.PaintByExample
{
    public class PaintByElementContainer : SerializableContainer<PaintByElement>
	{
		public PaintByElementContainer()
		{
		}

		/// <summary>
		/// Returns true at the first region whose pixel changed to that region's palette colour. It
		/// returns false if some region pixel changed to another colour and none matched. It
		/// returns true when no region pixel changed at all, so a stroke outside every sample pixel
		/// counts as correct.
		/// </summary>
		public bool DoesChangedPixelCorrect(Texture2D newLayerTexture, Texture2D currentlayerTexture, ColorInfoContainer palette)
		{
			bool isRequiredColorAppears = false;
			int counter = 0;
			foreach (SerializableObject element in children.Values)
			{
				PaintByElement region = element as PaintByElement; 
                Color colorBeforePaint = currentlayerTexture.GetPixel((int)region.pixelPosition.x, (int)region.pixelPosition.y);
                Color colorAfterPaint = newLayerTexture.GetPixel((int)region.pixelPosition.x, (int)region.pixelPosition.y);

                ColorInfo colourInfo = palette.GetById(region.colorIndex);

                // A region whose colour id is missing from the palette is skipped before its
                // pixels are compared, so it can never make the result false.
                if (colourInfo == null)
				{
                    Debug.LogError("Element has color number that not find in pallete");
					continue;
				}
                Color requiredColor = colourInfo.color;
                if (colorBeforePaint != colorAfterPaint)
                {
                    counter++;
                    // A second changed region means one stroke reached several regions. This is
                    // logged, but judging continues.
                    if (counter > 1)
                    {
                        Debug.LogError("To number in one painted area in source image");
                    }

                    if (colorAfterPaint == requiredColor)
                    {
                        return true;
                    }
                    else if (colorAfterPaint != colorBeforePaint)
                    {
                        isRequiredColorAppears = true;
                    }
                }
            }
			return !isRequiredColorAppears;
		}

	}
}
