/*
 * Extension helpers for rectangles, canvases and reflection: a bounding union of two rects,
 * mapping a world point to centred canvas coordinates, walking a type's base chain for generic
 * definitions or arguments, attribute checks, and destroying a transform's children.
 */
using UnityEngine;
using System;

namespace CYDAVIK.Core.V1.Frameworks.MonoMVC{
	public static class CanvasExtensions{
	    /// <summary>
	    /// Returns the smallest rect covering both inputs. Example: (0,0,10,10) and (5,5,10,2) give
	    /// (0,0,15,10).
	    /// </summary>
	    public static Rect GetEmbracingRect(this Rect r1, Rect r2){
	        if (r1 == r2) return r1;
	        float left_x = Mathf.Min(r1.x, r2.x);
	        float left_y = Mathf.Min(r1.y, r2.y);
	        float maxX = Mathf.Max(r1.x + r1.width, r2.x + r2.width);
	        float maxY = Mathf.Max(r1.y + r1.height, r2.y + r2.height);
	        var result = new Rect(left_x, left_y, maxX - left_x, maxY - left_y);
	        return result;
	    }
		/// <summary>
		/// Walks from toCheck up the base chain, comparing each type's open generic definition, or
		/// the type itself, with generic.
		/// </summary>
		private static bool IsSubclassOfRawGeneric(Type generic, Type toCheck) {
		    while (toCheck != null && toCheck != typeof(object)) {
		        var cur = toCheck.IsGenericType ? toCheck.GetGenericTypeDefinition() : toCheck;
		        if (generic == cur) {
		            return true;
		        }
		        toCheck = toCheck.BaseType;
		    }
		    return false;
		}
		public static Vector2 WorldToCanvas(
            this Canvas canvas,
            Vector3 world_position,
            Camera camera = null) {

            if (camera == null) {
                camera = Camera.main;
            }

            Vector3 viewport_position = camera.WorldToViewportPoint(world_position);
            RectTransform canvas_rect = canvas.GetComponent<RectTransform>();

            // Viewport values run from 0 to 1, and scaling by the canvas size then subtracting
            // half of it puts the origin at the centre. Example: an 800 by 600 canvas maps
            // viewport (1,1) to (400,300).
            return new Vector2(
                (viewport_position.x * canvas_rect.sizeDelta.x) - (canvas_rect.sizeDelta.x * 0.5f),
                (viewport_position.y * canvas_rect.sizeDelta.y) - (canvas_rect.sizeDelta.y * 0.5f));
        }
        /// <summary>
        /// Checks t itself first, then its bases, and returns the first type argument of the
        /// nearest generic type, or null if none is generic.
        /// </summary>
        public static Type GetFirstGenericArgumentInHierarchy(this Type t)
        {       
            while (t != null)
            {
                if (t.IsGenericType)
                {
                    Type[] args = t.GetGenericArguments();
                    if (args != null && args.Length > 0)
                        return args[0];
                }
                t = t.BaseType;
            }
            return null;
        }

        public static bool IsClassMarkedByAttibute(this Type t, Type atrType)
        {
   
            var attrs = t.GetCustomAttributes(atrType,true);
            return attrs.Length > 0;
            
        }

        public static bool IsPropertyMarkedByAttibute(this System.Reflection.PropertyInfo t, Type atrType)
        {
            var attrs = t.GetCustomAttributes(atrType, true);
            return attrs.Length > 0;
        }
        private static void RemoveAllChild(this Transform parentTransform)
        {
            if (parentTransform.childCount > 0)
            {
                for (int i = 0; i < parentTransform.childCount; i++)
                {
                    // Destroy takes effect at the end of the frame, so childCount and the child
                    // indices stay stable during the loop.
                    UnityEngine.Object.Destroy(parentTransform.GetChild(i).gameObject);
                }
            }
        }
    }

}
