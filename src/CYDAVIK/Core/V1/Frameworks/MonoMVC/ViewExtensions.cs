/*
 * Small helpers for views and loaders: ToInt reads an int from text, 0 when the text is not one
 * (the JSON loader tells numeric child keys from property names by that), and
 * FindInTwoLevelChild finds a child or grandchild by name (the layout markers of the forms).
 */
using UnityEngine;

namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    public static class ViewExtensions
    {
        public static int ToInt(string text)
        {
            int result;
            return int.TryParse(text, out result) ? result : 0;
        }

        public static Transform FindInTwoLevelChild(this Transform transform, string name)
        {
            foreach (Transform child in transform)
            {
                if (child.name == name)
                {
                    return child;
                }
            }
            foreach (Transform child in transform)
            {
                foreach (Transform grandChild in child)
                {
                    if (grandChild.name == name)
                    {
                        return grandChild;
                    }
                }
            }
            return null;
        }
    }
}
