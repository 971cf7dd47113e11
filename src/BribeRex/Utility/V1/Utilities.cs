/*
 * Static helpers shared by the app. They walk up the hierarchy, produce random values and easing
 * curves, render a camera into a reusable texture and build solid-colour textures. They also
 * format numbers, decide when to show a rating prompt and compute the scale that makes content
 * fill a target size.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace BribeRex.Utility.V1
{
    public static class Utilities
    {

	//======================= Components =======================

        public static Transform FindFirstParentWithComponent<T>(Transform transform) where T : class
        {
            // Starts at the parent, so the given transform itself is never checked; returns null
            // once the root is passed without a match.
            while (transform.parent != null)
            {
                T c = transform.parent.gameObject.GetComponent<T>();
                if (c != null)
                {
                    return transform.parent;
                }

                transform = transform.parent;
            }

            return null;
        }

        //======================= General =======================

        public static float RandomFloat(float minimum, float maximum)
        {
            // The float overload of Random.Range includes both ends of the range.
            return UnityEngine.Random.Range(minimum, maximum);
        }

        public static float RandomFloatAndSign(float minimum, float maximum)
        {
            return (UnityEngine.Random.Range(minimum, maximum) * RandomSign());
        }

        public static bool RandomBool()
        {
            // The int overload excludes the maximum, so the result is 0 or 1 with even odds.
            return (UnityEngine.Random.Range(0, 2) == 0);
        }

        public static float RandomSign()
        {
            return (RandomBool()) ? -1 : 1;
        }

        public static float EaseInOut(float value)
        {
            // Cosine S-curve: 0 maps to 0, 0.5 to 0.5 and 1 to 1, slow at both ends.
            return (1.0f - Mathf.Cos(value * Mathf.PI)) / 2.0f;
        }

        public static float EaseIn(float value)
        {
            // Starts slow and ends fast: 0 maps to 0 and 1 to 1 - cos(π/2) = 1.
            return 1.0f - Mathf.Cos(value * Mathf.PI / 2.0f);
        }

        public static float EaseOut(float value)
        {
            // Equal to sin(value·π/2), so it starts fast and slows near 1; 0 maps to 0 and 1 maps
            // to 1.
            return -Mathf.Cos(Mathf.PI / 2.0f + (value * Mathf.PI / 2.0f));
        }

        //======================= Rendering =======================

        public static RenderTexture CreateFullScreenRenderTexture(Camera camera)
        {
            int textureWidth = camera.pixelWidth;
            int textureHeight = camera.pixelHeight;

            // Sized to the camera's pixel rectangle, with a 24-bit depth buffer.
            RenderTexture texture = new RenderTexture(textureWidth, textureHeight, 24 /* Depth */, RenderTextureFormat.ARGB32);

            texture.Create();

            return texture;
        }

        public static RenderTexture RenderCameraToTexture(Camera camera)
        {
            RenderTexture texture = null;

            // Starts from null, so every call allocates a new texture that the caller owns.
            RenderCameraToTexture(camera, ref texture);

            return texture;
        }

        public static void RenderCameraToTexture(Camera camera, ref RenderTexture renderTexture)
        {
            //
            // Ensure the render texture
            if (renderTexture == null)
            {
                renderTexture = CreateFullScreenRenderTexture(camera);
            }
            else
            {
                int textureWidth = camera.pixelWidth;
                int textureHeight = camera.pixelHeight;

                // Recreated only when the size differs, e.g. after the screen turns from 1024x768
                // to 768x1024; the old texture is released and destroyed first.
                if ((renderTexture.width != textureWidth) || (renderTexture.height != textureHeight))
                {
                    renderTexture.Release();
                    UnityEngine.Object.Destroy(renderTexture);
                    renderTexture = CreateFullScreenRenderTexture(camera);
                }
            }

            //
            // Cache the target texture
            RenderTexture existingRenderTexture = camera.targetTexture;

            // Redirects the camera for this one render, then puts back whatever target it had
            // before.
            camera.targetTexture = renderTexture;
            camera.Render();

            //
            // Restore the cache
            camera.targetTexture = existingRenderTexture;
        }

        //======================= Textures =======================
     
        //
        // Blank Avatars (1x1 px transparent texture)
        public static Texture2D CreateBlankAvatarTexture()
        {
            // 1x1 white pixel with zero alpha.
            return CreateTexture(new Color(1, 1, 1, 0), 1, 1);
        }

        public static Texture2D CreateTransparentTexture(int width, int height)
        {
            return CreateTexture(new Color(1, 1, 1, 0), width, height);
        }

        public static Texture2D CreateTexture(Color color, int width, int height)
        {
            Color[] colors = new Color[width*height];
            for (int i = 0; i < width * height; ++i)
            {
                colors[i] = color;
            }

            Texture2D texture;

            // Only a fully opaque colour uses RGB24, which has no alpha channel; any alpha below 1
            // needs ARGB32.
            if (color.a == 1)
            {
                texture = new Texture2D(width, height, TextureFormat.RGB24, false);
            }
                
            else
            {               
	            texture = new Texture2D(width, height, TextureFormat.ARGB32, false);
            }

            texture.SetPixels(colors);
            texture.Apply();

            return texture;
        }

        public static string FormatNumber(int number)
        {
            // Group separators and no decimals, e.g. 1234567 becomes "1,234,567" under the
            // invariant culture.
            return string.Format("{0:n0}", number);
        }

        /// <summary>
        /// Runs only while the saved rating version differs from the app version. It stops if the
        /// user declined or a prompt date equal to today is stored; otherwise it records today and
        /// bumps the counter. It returns true only when the counter reaches exactly 4, and then
        /// resets the counter.
        /// </summary>
        public static bool ProcessRatingPrompt()
        {
            string currentVersion = SaveData.ratingVersion;
            string newVersion = CYDAVIK.Core.V1.AppData.AppData.AppVersion;

            // The last-show date is compared as text against this MM/dd/yyyy string.
            string currentDate = DateTime.Now.ToString("MM/dd/yyyy");
            string lastShow = SaveData.ratingPromptLastShowDate;

            bool setrating = false;

            if (!currentVersion.Equals(newVersion))
            {
                //
                // User wants to be left alone.
                if (SaveData.ratingPromptNoThanks == true)
                {
                    return false;
                }

                //
                // Already shown today , quit..
                if (lastShow.Equals(currentDate))
                {
                    return false;
                }

                SaveData.SetRatingPromptDate();

                //
                // Increment Counter
                SaveData.IncrementRatingPromptCounter();

                int counter = SaveData.ratingPromptCounter;
                // Calls on four different days move the counter 1, 2, 3, 4; only the fourth
                // returns true.
                if (counter == 4)
                {
                    setrating = true;
                }
            }

            if (setrating)
            {
                SaveData.ResetRatingPromptCounter();
            }

            return setrating; 
        }

   /// <summary>
   /// Returns the scale that makes the data cover the target. For a 200x100 target and 100x100
   /// data, 1 &lt;= 2 so the width rules: 200/100 = 2, giving 200x200. For 400x100 data, 4 &gt; 2
   /// so the height rules: 100/100 = 1, giving 400x100.
   /// </summary>
   public static float GetFillMultiplyFactor( Vector2 inCurrData, Vector2 inTarget )
   {
    
    float    fFillFactor = inTarget.x / inTarget.y;
    float    fDataFactor = inCurrData.x / inCurrData.y;

    //  What is the long side of the final outcome?
    //
    if( fDataFactor <= fFillFactor)
        return inTarget.x / inCurrData.x;
        else
        return inTarget.y / inCurrData.y;

        }


	
    }
}
