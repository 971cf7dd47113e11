/*
 * Works on colour arrays laid out row by row with index y * w + x. It blends one image over
 * another by alpha, rotates or flips an image, and reads or writes single pixels.
 */
using CYDAVIK.Core.V1.Doodle;
using UnityEngine;
using UnityEngine.UI;

namespace CYDAVIK.Core.V1.Doodle
{
    public class PixelHelper
    {
        public PixelHelper()
        {
        }


        //compose composite pixel on base image and return result
        public static Color32[] MergePixel32(Color32[] basePixels, Color32[] compositePixels)
        {
            // resultPixels is the same array as basePixels, so the base is blended in place and
            // the caller gets its own array back. compositePixels needs at least as many entries
            // as the base.
            var resultPixels = basePixels;
            var n = resultPixels.Length;
            for (var i = 0; i < n; i++)
            {
                // Blends by the composite's alpha: 255 takes the composite colour, 0 keeps the
                // base colour and about 128 gives a roughly even mix.
                resultPixels[i] = Color32.Lerp(basePixels[i], compositePixels[i], compositePixels[i].a / 255f);
            }

            return resultPixels;
        }

        //compose composite pixel on base image and return result
        public static void MergePixel(ref Color[] baseImage, Color[] compositeImage, int w, int h)
        {
            for (var y = 0; y < h; y++)
            {
                for (var x = 0; x < w; x++)
                {
                    var compositeColor = GetColor(compositeImage, x, y, w, h);
                    var baseColor = GetColor(baseImage, x, y, w, h);
                    var alpha = compositeColor.a;
                    var resultColor = Color.Lerp(baseColor, compositeColor, alpha);
                    // SetColor takes a Color32, so each blended colour is rounded to 8 bits per
                    // channel on its way back into the float array.
                    SetColor(ref baseImage, x, y, w, h, resultColor);
                }
            }
        }

        static public Color[] FlipRight(Color[] pix, int w, int h)
        {
            Color[] flip = new Color[pix.Length];

            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    Color c = GetColor(pix, x, y, w, h);
                    // The output is h wide and w tall. Source pixel (x, y) lands at column y, row
                    // w - 1 - x, so with w = 3 the pixel (0, 0) ends up in row 2.
                    SetColor(ref flip, y, w - 1 - x, h, w, c);
                }

            return flip;
        }

        static public Color[] FlipVertically(Color[] pix, int w, int h)
        {
            int y, invY, srcRow;

            Color[] flip = new Color[pix.Length];

            int i = 0;
            while (i < pix.Length)
            {
                // i walks the source row by row, and row y is copied to row h - 1 - y; with h = 4,
                // row 0 becomes row 3. pix.Length must equal w * h.
                y = i / w;
                invY = h - y;
                srcRow = (invY - 1) * w;
                for (int j = srcRow; j < srcRow + w; j++, i++)
                {
                    flip[j] = pix[i];
                }
            }
            return flip;
        }

        public static Color GetColor(Color[] pix, int x, int y, int w, int h)
        {
            // These accessors ignore h; only w is needed to compute the row-major index.
            return pix[y * w + x];
        }

        public static void SetColor(ref Color[] pix, int x, int y, int w, int h, Color32 c)
        {
            pix[y * w + x] = c;
        }

        public static Color32 GetColor32(Color32[] pix32, int x, int y, int w, int h)
        {
            return pix32[y * w + x];
        }

        public static void SetColor32(ref Color32[] pix32, int x, int y, int w, int h, Color32 c)
        {
            pix32[y * w + x] = c;
        }
    }
}
