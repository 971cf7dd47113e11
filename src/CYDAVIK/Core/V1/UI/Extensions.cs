/*
 * Maps a pixel in an Image's sprite to a viewport point or a world point, and adds child-search
 * and dictionary-printing helpers. The mapping starts from the sprite's pixel size and works out
 * its drawn size, letterboxed when preserveAspect is set. It finds the drawn centre from the
 * pivot, offsets the pixel from the bottom-left corner, and rotates it with the image about its
 * rect position. The result is then converted to viewport coordinates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CYDAVIK.Core.V1.UI { 
    public static class Extensions
    {
        /// <summary>
        /// point must hold at least two values, x then y, in sprite pixels counted from the
        /// bottom-left; camera falls back to Camera.main.
        /// </summary>
        public static Vector2 TextureToCanvasPoint(this Image image, int[] point, Camera camera = null)
        {
            if (camera == null)
            {
                camera = Camera.main;
            }

            var renderMode = image.canvas.renderMode;

            var sprite = image.sprite;

            // Recovers the sprite size in pixels as world bounds times pixels per unit.
            var spriteSize = new Vector2(
                sprite.bounds.size.x * sprite.pixelsPerUnit,
                sprite.bounds.size.y * sprite.pixelsPerUnit);

            var spriteRatio = spriteSize.x / spriteSize.y;

            var imageSize = GetImageSize(image, spriteRatio);
            var imagePosition = GetImagePosition(image, camera, imageSize);

            var pointPosition = GetPointPosition(imagePosition, spriteSize, imageSize, point);
            var pointRotation = RotatePointAroundPivot(pointPosition, image.rectTransform.position, image.transform.rotation.eulerAngles);

            // In ScreenSpaceCamera mode the point is a world position, so it is set to the image's
            // depth and projected to screen pixels; in other modes it is passed on as screen
            // pixels.
            if (renderMode == RenderMode.ScreenSpaceCamera)
            {
                pointRotation.z = imagePosition.z;
                pointRotation = camera.WorldToScreenPoint(pointRotation);
            }

            var screenPoint = camera.ScreenToViewportPoint(pointRotation);

            return screenPoint;
        }

        /// <summary>
        /// z is the distance in front of the camera at which the viewport point is placed, 100 by
        /// default.
        /// </summary>
        public static Vector3 TextureToWorldPoint(this Image image, int[] point, Camera camera = null, float z = 100)
        {
            if(camera == null)
            {
                camera = Camera.main;
            }
    
            var viewPoint = TextureToCanvasPoint(image, point, camera);

            var viewPoint3 = (Vector3)viewPoint;

            viewPoint3.z = z;

            return camera.ViewportToWorldPoint(viewPoint3);
        }

        public static IEnumerable<Transform> FindChildrenWithName(this Transform root, string name, bool includeInactive)
        {
            // GetComponentsInChildren includes root itself, so root is returned too when its name
            // matches; results are produced lazily as the sequence is enumerated.
            Transform[] allChildren = root.GetComponentsInChildren<Transform>(includeInactive);
            if(allChildren != null)
            {
                for(int i = 0; i < allChildren.Length; i++)
                {
                    if(allChildren[i].gameObject.name == name)
                    {
                        yield return allChildren[i];
                    }
                }
            }
        }

        public static IEnumerable<Transform> FindChildrenWithPartialName(this Transform root, string name, bool includeInactive)
        {
            Transform[] allChildren = root.GetComponentsInChildren<Transform>(includeInactive);
            if(allChildren != null)
            {
                for(int i = 0; i < allChildren.Length; i++)
                {
                    // Contains is an ordinal, case-sensitive substring test.
                    if(allChildren[i].gameObject.name.Contains(name))
                    {
                        yield return allChildren[i];
                    }
                }
            }
        }

        private static Vector2 GetImageSize(Image image, float spriteRatio)
        {
            var imageSize = new Vector2();

            var width = image.rectTransform.rect.width * image.rectTransform.lossyScale.x;
            var height = image.rectTransform.rect.height * image.rectTransform.lossyScale.y;

            // Example: a 200 by 100 rect with a square sprite has ratio 2 > 1, so the drawn size
            // is 100 by 100, fitted to the height.
            if (image.preserveAspect)
            {
                var imageRatio = width / height;
                if (imageRatio > spriteRatio)
                {
                    imageSize.y = height;
                    imageSize.x = imageSize.y * spriteRatio;
                }
                else
                {
                    imageSize.x = width;
                    imageSize.y = imageSize.x / spriteRatio;
                }
            }
            else
            {
                imageSize = new Vector2(width, height);
            }

            return imageSize;
        }

        private static Vector3 GetImagePosition(Image image, Camera camera, Vector3 size)
        {
            var imagePosition = image.rectTransform.position;
            var anchorBiasePercent = (Vector3)image.rectTransform.pivot;
            // Example: pivot (0,0) and size 100 by 100 give an offset of (50,50,0), which moves
            // the rect position from its corner to the drawn centre.
            var anchorBiase = new Vector3(0.5f, 0.5f, 0) - anchorBiasePercent;
            anchorBiase.Scale(size);
            imagePosition += anchorBiase;
            return imagePosition;
        }

        private static Vector3 GetPointPosition(Vector3 center, Vector2 spriteSize, Vector2 imageSize, int[] point)
        {
            var tempPosition = center;
            tempPosition.x -= imageSize.x / 2;
            tempPosition.y -= imageSize.y / 2;
            // Gives sprite pixels per drawn unit. Example: a sprite 512 pixels wide drawn 256 wide
            // gives xScale 2, so point[0] = 100 lands 50 units right of the left edge.
            var xScale = spriteSize.x / imageSize.x;
            var yScale = spriteSize.y / imageSize.y;
            var pointPosition = tempPosition + (Vector3.right * (point[0] / xScale)) + (Vector3.up * (point[1] / yScale));
            return pointPosition;
        }

        private static Vector3 RotatePointAroundPivot(Vector3 screenPortPoint, Vector3 pivot, Vector3 rotation)
        {
            var dir = screenPortPoint - pivot; // get point direction relative to pivot
            dir = Quaternion.Euler(rotation) * dir; // rotate it
            var temp = pivot + dir;
            // Depth is always reset to 10; the ScreenSpaceCamera branch of TextureToCanvasPoint
            // overwrites it.
            temp.z = 10;
            return temp; // calculate rotated point
        }

        public static string Dump(this Dictionary<string,string> map)
        {
            System.String returnString = string.Empty;
            foreach (KeyValuePair<string, string> kvp in map)
            {
                // Writes one "key : value" line per entry in the dictionary's enumeration order;
                // an empty map gives an empty string.
                returnString += kvp.Key + " : " + kvp.Value + Environment.NewLine;
            }
            return returnString;
        }
    }
}
