/*
 * Pixel-level helpers for a doodle canvas that work on flat, row-major colour arrays, where pixel
 * (x, y) sits at index y * width + x. FloodFill and FloodFillSlow both repaint the 4-connected
 * region of exactly matching colour around a start point. FloodFill does this one pixel at a time,
 * and FloodFillSlow does it one horizontal run at a time. FillByTexture paints a rectangle of a
 * drawing texture with a colour shaded by a filling pattern, limits the change to where a base
 * image has alpha, and writes the result back into the texture. MaskAlpha sets a pixel's alpha
 * from a colour match.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace CYDAVIK.Core.V1.Doodle {
	public class TextureUtilities {
		/// <summary>
		/// Pixel coordinate queued by the fills. Because it is a struct, Enqueue stores a copy, so
		/// a fill loop can reuse one variable for every neighbour.
		/// </summary>
		private struct FillStruct {
			
			public int x,y;

			public FillStruct(int _x, int _y) {
				x = _x;
				y = _y;
			}
		}
		
		/// <summary>
		/// Breadth-first fill that paints each pixel when it is enqueued, not when it is dequeued.
		/// A painted pixel stops matching startColor, so it can never be queued twice. The start
		/// pixel is painted without checking its colour. pixels is changed in place, and width and
		/// height must describe its layout.
		/// </summary>
		public static void FloodFill(int startX, int startY, int width, int height, Color32 startColor, Color32 newColor, ref Color32[] pixels) {
			// This return is required: with equal colours, painted pixels would still match
			// startColor and the loop would keep re-queuing them forever.
			if (startColor.Equals(newColor)) {
				return;
			}
			pixels[startY * width + startX] = newColor;
			FillStruct fs = new FillStruct(startX, startY);
			Queue<FillStruct> queue = new Queue<FillStruct>();
			queue.Enqueue(fs);
			
			FillStruct temp,t;
			int x = 0;
			int y = 0;
			
			// Example on a 3x1 row of startColor, starting at x = 1: the start paints x = 1;
			// dequeuing it paints and queues x = 0 and x = 2; dequeuing those finds no matching
			// neighbours, and the queue empties.
			while (queue.Count > 0) {
				temp = queue.Dequeue();
				x = temp.x;
				y = temp.y;
				
				//left
				if (x > 0) {
					// Each bound check keeps the neighbour inside the grid, so an index never
					// wraps onto the adjacent row.
					if (pixels[(y) * width + (x-1)].Equals(startColor)) {
						pixels[(y) * width + (x-1)] = newColor;
						t.x = x-1;
						t.y = y;
						queue.Enqueue(t);
					}
				}
				
				//up
				if (y > 0) {
					if (pixels[(y-1) * width + (x)].Equals(startColor)) {
						pixels[(y-1) * width + (x)] = newColor;
						t.x = x;
						t.y = y-1;
						queue.Enqueue(t);
					}
				}
				
				//right
				if (x < width-1) {
					if (pixels[(y) * width + (x+1)].Equals(startColor)) {
						pixels[(y) * width + (x+1)] = newColor;
						t.x = x+1;
						t.y = y;
						queue.Enqueue(t);
					}
				}
				
				//down
				if (y < height-1) {
					if (pixels[(y+1) * width + (x)].Equals(startColor)) {
						pixels[(y+1) * width + (x)] = newColor;
						t.x = x;
						t.y = y+1;
						queue.Enqueue(t);
					}
				}
			}
		}

		/// <summary>
		/// pixelsBase is indexed relative to the rectangle, with baseTextureWidth pixels per row.
		/// pixelsFill is indexed by absolute canvas coordinates, with fillingTextureWidth pixels
		/// per row. The drawing texture is also indexed by absolute coordinates. Only pixels whose
		/// base alpha is above zero are changed; the rest keep the drawing texture's colour.
		/// pixelsFill may be null, in which case the pattern lookup is skipped.
		/// </summary>
		public static void FillByTexture(Rect baseRect, int fillingTextureWidth, int fillingTextureHeight, Color newColor, ref Color[] pixelsBase, ref Color32[] pixelsFill, Texture2D drawingTexture, int baseTextureWidth, int baseTextureHeight, FillingTextureRotation textureRotation = FillingTextureRotation.NO_ROTATION, bool applyTexture = true) {
			Color32[] pixelsFromDrawing = drawingTexture.GetPixels32();
			int drawingTextureWidth = drawingTexture.width;

			// The loop covers baseTextureWidth x baseTextureHeight pixels starting at the
			// rectangle's minimum corner; the rect's own width and height are not read.
			int xInterval = (int)baseRect.xMin;
			int yInterval = (int)baseRect.yMin;
			int xIntervalTo = xInterval + baseTextureWidth; //max xInterval, but outside of interval
			int yIntervalTo = yInterval + baseTextureHeight; //max yInterval, but outside of interval
			int baseIndex = 0;
			int fillingIndex = 0;
			int drawingIndex = 0;
			int drawingRowIndex = 0;
			int tempIndex = 0;
			Color pixelToSet = Color.white;
			
			// Rect.x and Rect.xMin read the same value, and so do Rect.y and Rect.yMin.
			// drawingIndex therefore works out to y * drawingTextureWidth + x, the same absolute
			// pixel in the drawing texture.
			int xBaseMod = (int)baseRect.x;
			int yBaseMod = (int)baseRect.y;
			int pixelsFillLength = 0;
			
			if (pixelsFill != null) {
				pixelsFillLength = pixelsFill.Length;
			}

			for (int y = yInterval; y < yIntervalTo; y++) {
				tempIndex = (y-yInterval) * baseTextureWidth;
				drawingRowIndex = (y-yInterval+yBaseMod) * drawingTextureWidth;
				
				for (int x = xInterval; x < xIntervalTo; x++) {
					// Example: with the rect corner at (10, 20), baseTextureWidth 5 and pixel (12,
					// 21), baseIndex is 1 * 5 + 2 = 7 and drawingIndex is 21 * drawingTextureWidth
					// + 12.
					baseIndex = tempIndex + x - xInterval;
					
					drawingIndex = drawingRowIndex + x - xInterval + xBaseMod;
					
					// Maps the canvas pixel onto the pattern. For example, FLIP_HORIZONTALLY with
					// fillingTextureWidth 100 reads column 99 for x = 0 and column 0 for x = 99.
					// The 90 and 270 cases swap the roles of x and y.
					switch(textureRotation) {
						case FillingTextureRotation.NO_ROTATION: 
							fillingIndex = (y * fillingTextureWidth) + x;
						break;
						
						case FillingTextureRotation.FLIP_HORIZONTALLY: 
							fillingIndex = (y * fillingTextureWidth) + (fillingTextureWidth-1-x);
						break;
						
						case FillingTextureRotation.FLIP_VERTICALLY: 
							fillingIndex = ((fillingTextureHeight-1-y) * fillingTextureWidth) + x;
						break;
						
						case FillingTextureRotation.ROTATE_180: 
							fillingIndex = ((fillingTextureHeight-1-y) * fillingTextureWidth) + fillingTextureWidth - 1 - x;
						break;
						
						case FillingTextureRotation.ROTATE_270:
							fillingIndex = (x * fillingTextureWidth) + (fillingTextureWidth-1-y);
						break;
						
						case FillingTextureRotation.ROTATE_90:
							fillingIndex = ((fillingTextureHeight-1-x) * fillingTextureWidth) + y;
						break;

					}
					
					//set final pixels
					
					if (pixelsFill != null) {
						// An index inside the pattern is read directly. An index strictly between
						// one and two pattern lengths wraps back by one length. Any other index
						// leaves pixelToSet as it was for the previous pixel.
						if (fillingIndex >= 0 && fillingIndex < pixelsFillLength) {
							pixelToSet = pixelsFill[fillingIndex];
						} else if (fillingIndex > pixelsFillLength && (fillingIndex - pixelsFillLength) >= 0 && (fillingIndex - pixelsFillLength) < pixelsFillLength) {
							pixelToSet = pixelsFill[fillingIndex - pixelsFillLength];
						}
					}
					
					float basePixelAlpha = pixelsBase[baseIndex].a;
					
					// The colour is a lerp from white to newColor by the pattern's alpha: alpha 0
					// gives white, 1 gives newColor, and 0.5 gives the midpoint. The base alpha
					// then replaces the result's alpha, so the base image's coverage carries into
					// the drawing.
					if (basePixelAlpha > 0) {
						float fillingPixelAlpha = pixelToSet.a;
					
						pixelToSet = Color.Lerp(Color.white, newColor, fillingPixelAlpha);
						pixelToSet.a = basePixelAlpha;
						// The Color result is converted to Color32 when it is stored.
						pixelsFromDrawing[drawingIndex] = pixelToSet;
					}
				}
			}

			// The whole array is written back. When applyTexture is false, the caller must call
			// Apply itself before the change reaches the GPU and shows on screen.
			drawingTexture.SetPixels32(pixelsFromDrawing);

			if (applyTexture) {
				drawingTexture.Apply();
			}
		}
		
		/// <summary>
		/// Scanline variant. Each dequeued seed grows left and right to the full run of startColor
		/// on its row, paints that run, and queues every matching pixel directly above and below
		/// it. Unlike FloodFill, it returns early when the start pixel does not match startColor.
		/// </summary>
		public static void FloodFillSlow(int startX, int startY, int width, int height, Color32 startColor, Color32 newColor, ref Color32[] pixels) {
			if (startColor.Equals(newColor)) {
				return;
			}
			FillStruct fs = new FillStruct(startX, startY);
			if (!pixels[fs.y * width + fs.x].Equals(startColor)) {
				return;
			}
			Queue<FillStruct> queue = new Queue<FillStruct>();
			queue.Enqueue(fs);
			
			FillStruct node;
			
			int x = 0;
			int y = 0;
			
			while (queue.Count > 0) {
				node = queue.Dequeue();
				x = node.x;
				y = node.y;
				
				// The same pixel can be queued by several runs. Once an earlier entry has painted
				// it, the pixel no longer matches and later entries are skipped here.
				if (!pixels[(y) * width + (x)].Equals(startColor)) {
					continue;
				}
				
				// xThen and xTo become the inclusive bounds of the run. For example, on a row
				// holding startColor at x = 2..6 with a seed at x = 4, xTo climbs to 6 and xThen
				// falls to 2.
				int xTo = x;
				int xThen = x;
				//movesRight
				while (xTo < width - 1) {
					if (!pixels[(y) * width + (xTo + 1)].Equals(startColor)) {
						break;
					}
					xTo++;
				}
				
				while (xThen > 0) {
				    if (!pixels[(y) * width + (xThen - 1)].Equals(startColor)) {
						break;
					}
					xThen--;
				}
				
				// Neighbours are checked before their own rows are painted, so one run can add
				// many seeds for the same neighbouring run; the check at the top of the loop
				// discards the extras.
				for (int i = xThen; i <= xTo; i++) {
					pixels[(y) * width + (i)] = newColor;
					
					if (y > 0 && pixels[(y - 1) * width + i].Equals(startColor)) {
						queue.Enqueue(new FillStruct(i, y - 1));
					}
					
					if (y < height - 1 && pixels[(y + 1) * width + i].Equals(startColor)) {
						queue.Enqueue(new FillStruct(i, y + 1));
					}
				}
			}
		}
		
		/// <summary>
		/// Only alpha changes, and the byte is scaled to 0..1, so 255 gives 1 and 128 gives about
		/// 0.502. The pixel's own colour takes no part in the test.
		/// </summary>
		public static void MaskAlpha(ref Color pixel, Color maskColor, Color testColor, byte successAlpha, byte failAlpha) {
			pixel.a = ((maskColor == testColor) ? successAlpha : failAlpha) / 255f;
		}
		
		
		public static bool CompareColors(Color currentColor, Color white, float s, bool b) {
			return true;
		}
		
		public static void FloodFillTolerance(int i, int i2, int wIDTH, int hEIGHT, Color32 color32, Color32 color322, ref Color32[] pixels, float s, bool b) {
		}
	}
}
