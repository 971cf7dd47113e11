/*
 * Builds new textures by blending images and by drawing tinted text onto a background, and offers
 * two helpers that change a texture in place. DrawImage and DrawImage32 mix an overlay into a copy
 * of the background using the overlay's alpha. DrawText copies glyph blocks from a font atlas into
 * a transparent scratch texture that FloodFill has cleared. It then flips and tints that scratch
 * image, merges it onto the background pixels and calls ApplyFilterBorder to add a faint outline.
 * The helpers that write pixels end with Apply, so the GPU copy of each texture matches its pixel
 * data.
 */
using UnityEngine;
using System;

namespace CYDAVIK.Core.V1.Doodle
{
    public class TextureHelper
    {
        /// <summary>
        /// Each written pixel is (1 - a) * background + a * overlay per channel, with a as the
        /// overlay alpha and an output alpha of 1. For example, background red 1.0 with overlay red
        /// 0.0 at a = 0.25 gives 0.75.
        /// </summary>
        public static Texture2D DrawImage(Texture2D textureBg, int offsetX, int offsetY, Texture2D textureOverlay)
        {
            Texture2D textureToReturn = new Texture2D(textureBg.width, textureBg.height, TextureFormat.ARGB32, false);

            Color32[] pixelsBg = textureBg.GetPixels32();
            // Starting from the background copy means pixels that the loop never writes keep their
            // background colour.
            textureToReturn.SetPixels32(pixelsBg);

            float alpha, a;
            Color pixelTmp, pt;

            //use the height and width of the image to draw
            for (int y = 0; y < textureOverlay.height; y++)
            {
                for (int x = 0; x < textureOverlay.width; x++)
                {
                    if (x + offsetX < 0 || x + offsetX >= textureToReturn.width || y + offsetY < 0 || y + offsetY >= textureToReturn.height) continue;

                    pixelTmp = textureOverlay.GetPixel(x, y);

                    pt = textureToReturn.GetPixel(x + offsetX, y + offsetY);

                    alpha = pixelTmp.a;

                    a = (1 - alpha) * pt.r + alpha * pixelTmp.r;
                    float r = a;

                    a = (1 - alpha) * pt.g + alpha * pixelTmp.g;
                    float g = a;
                    a = (1 - alpha) * pt.b + alpha * pixelTmp.b;
                    float b = a;

                    Color newColor = new Color(r, g, b, 1.0f);

                    textureToReturn.SetPixel(x + offsetX, y + offsetY, newColor);
                }
            }

            textureToReturn.Apply();

            return textureToReturn;
        }

        //To draw using the GrayScale from the Texture.
        public static Texture2D DrawImage32(Texture2D textureBg, Texture2D textureOverlay)
        {
            Color32[] pixelsTextureBg = textureBg.GetPixels32();
            Color32[] pixelsTextureOverlay = textureOverlay.GetPixels32();

            if (pixelsTextureBg.Length != pixelsTextureOverlay.Length)
            {
                Debug.LogError("The two textures must have the same width and height");
                return null;
            }

            Texture2D textureToReturn = new Texture2D(textureBg.width, textureBg.height, TextureFormat.ARGB32, false);

            // This call is only used to get an array of the right length, since every entry is
            // overwritten below.
            Color32[] pixelsTextureToReturn = textureToReturn.GetPixels32();

            for (int i = 0; i < pixelsTextureToReturn.Length; i++)
            {
                pixelsTextureToReturn[i] = Color32.Lerp(pixelsTextureBg[i], pixelsTextureOverlay[i], pixelsTextureOverlay[i].a / 255f);
            }

            textureToReturn.SetPixels32(pixelsTextureToReturn);

            textureToReturn.Apply();
            return textureToReturn;
        }

        public static Texture2D DrawText(Texture2D textureBg, String textToPrint, int offsetX, int offsetY, Font ttfFont, Texture2D fontTexture, int fontSize, Color color, Action callback = null)
        {
            // Copy the original texture, to avoid changes to it.
            Texture2D textureToReturn = new Texture2D(textureBg.width, textureBg.height, TextureFormat.ARGB32, false);

            Color[] pixelsTextureBg = textureBg.GetPixels();

            Texture2D textureAux = new Texture2D(textureBg.width, textureBg.height, TextureFormat.ARGB32, false);

            // fill texture with transparent color
            textureAux = FloodFill(textureAux, textureAux.width, textureAux.height,
            new Color(0, 0, 0, 0));

            // Glyphs for these characters at fontSize must be in the font atlas before
            // GetCharacterInfo can return usable uv data.
            String availableChars = "abcdefghijklmnopqrstuvxywzABCDEFGHIJKLMNOPQRSTUVXYWZ `'~'^\"/?!@#$%^&*()[]{}<>.,;-_=+" +
                                    "áéíóúâêîôûàèìòùãẽĩõũçÇÁÉÍÓÚÂÊÎÔÛÃẼĨÕŨ";

            ttfFont.RequestCharactersInTexture(availableChars, fontSize);

            CharacterInfo characterInfo;

            char[] arrayToPrint = textToPrint.ToCharArray();

            Texture2D texturePixels = fontTexture; // font texture

            int x, y, w, h;
            // Pen position in pixels, advanced by each glyph's advance width.
            int ix = 0;

            // Loop through all characters
            for (int i = 0; i < arrayToPrint.Length; i++)
            {
                ttfFont.GetCharacterInfo(arrayToPrint[i], out characterInfo, fontSize); // we need this function

                x = (int)(texturePixels.width * characterInfo.uv.x);
                // The block is read from uv.y + uv.height with a height of -uv.height, so it has a
                // positive size only when uv.height is negative. For example, an atlas 256 high
                // with uv.y 0.5 and uv.height -0.25 gives y = 64 and h = 64.
                y = (int)(texturePixels.height * (characterInfo.uv.y + characterInfo.uv.height));

                w = (int)(texturePixels.width * characterInfo.uv.width);
                h = (int)(texturePixels.height * (-characterInfo.uv.height));

                // set char font texture and [uv] position..
                Color[] pixels = texturePixels.GetPixels(x, y, w, h);

                if (characterInfo.flipped)
                {
                    // A flipped glyph is stored rotated in the atlas, so its pixels are turned and
                    // its width and height swapped before it is placed.
                    pixels = PixelHelper.FlipRight(pixels, w, h);

                    x = ix;
                    y = (int)(-characterInfo.vert.y);

                    int xx = w;
                    w = h;
                    h = xx;
                }
                else
                {
                    x = ix + (int)(characterInfo.vert.x);
                    y = (int)(-characterInfo.vert.y);
                }

                // Adding the texture size before the modulo wraps a negative position back inside.
                // For example, width 512 and x + offsetX = -10 give ox = 502.
                int ox = (x + offsetX + textureToReturn.width) % textureToReturn.width;
                int oy = (y + offsetY + textureToReturn.height) % textureToReturn.height;

                // Drawing stops at the first glyph that fails this check, and no later characters
                // are drawn; the callback tells the caller that the text was cut short.
                if (ox + w > textureToReturn.width)
                {
                    if (callback != null)
                    {
                        callback();
                    }
                    break;
                }

                Color[] outlinePixels =  textureAux.GetPixels(ox, oy, w, h);

                for (int jj = 0; jj < pixels.Length; jj++)
                {
                    // Only the glyph's coverage (its alpha) is kept, and the requested colour
                    // replaces the atlas colour.
                    pixels[jj] = new Color(color.r, color.g, color.b, pixels[jj].a);
                }

                PixelHelper.MergePixel(ref outlinePixels, pixels, w, h);

                textureAux.SetPixels(ox, oy, w, h, outlinePixels);

                ix += (int)characterInfo.width; // advance by [char advance]
            }

            Color[] pixelsTextureToReturn = textureAux.GetPixels();

            pixelsTextureToReturn = PixelHelper.FlipVertically(pixelsTextureToReturn, textureAux.width, textureAux.height);

            UnityEngine.Object.Destroy(textureAux);

            // The whole scratch image is tinted again after the flip, so every pixel that gets
            // merged carries the requested colour.
            for (int jj = 0; jj < pixelsTextureToReturn.Length; jj++)
            {
                pixelsTextureToReturn[jj] = new Color(color.r, color.g, color.b, pixelsTextureToReturn[jj].a);
            }

            PixelHelper.MergePixel(ref pixelsTextureBg, pixelsTextureToReturn, textureToReturn.width, textureToReturn.height);

            textureToReturn.SetPixels(pixelsTextureBg);

            // The outline is added to the CPU pixel data before the single Apply below, so one
            // upload covers both the text and its border.
            TextureHelper.ApplyFilterBorder(textureToReturn, 1, 0.003921569f);

            textureToReturn.Apply();
            
            return textureToReturn;
        }

        /// <summary>
        /// Works in place and never calls Apply, so the caller must. Each pixel whose alpha is
        /// above boardOpacity colours every fully transparent neighbour within borderSize; a
        /// borderSize of 1 means the eight surrounding pixels. Those neighbours take the pixel's
        /// colour at alpha boardOpacity. Because seeding is decided from the pixels as they were
        /// before the scan, new border pixels never seed more border later in the same scan.
        /// </summary>
        public static void ApplyFilterBorder(Texture2D emptyImage, int borderSize = 1, float boardOpacity = 0.0078125f)
        {
            Color[] sourcePixels = emptyImage.GetPixels();

            for (int y = 0; y < emptyImage.height; y++)
            {
                for (int x = 0; x < emptyImage.width; x++)
                {
                    Color pixelColor = sourcePixels[y * emptyImage.width + x];

                    if (pixelColor.a > boardOpacity)
                    {

                        for (int ox = x - borderSize; ox <= x + borderSize; ox++)
                        {
                            for (int oy = y - borderSize; oy <= y + borderSize; oy++)
                            {
                                if (ox == x && oy == y) continue;

                                if (ox < 0 || oy < 0 || ox >= emptyImage.width || oy >= emptyImage.height) continue;

                                Color aux = emptyImage.GetPixel(ox, oy);

                                // Only pixels with alpha exactly 0 are changed, so existing
                                // content and border already written are left alone.
                                if (aux.a != 0) continue;

                                emptyImage.SetPixel(ox, oy, new Color(pixelColor.r, pixelColor.g, pixelColor.b, boardOpacity));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets every pixel in the w by h area to c, uploads it and returns the same texture object
        /// that was passed in.
        /// </summary>
        static public Texture2D FloodFill(Texture2D textureTofill, int w, int h, Color c)
        {
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    textureTofill.SetPixel(x, y, c);
                }
            }

            textureTofill.Apply();

            return textureTofill;
        }
    }
}
