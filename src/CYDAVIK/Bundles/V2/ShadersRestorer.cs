/*
 * Reassigns each material's shader to the one Shader.Find returns for the same name, so materials
 * coming from a bundle use the shader instance available at runtime.
 */
namespace CYDAVIK.Bundles.V2
{
    using UnityEngine;
    using UnityEngine.UI;

    public static class ShadersRestorer
    {
        public static Material RefreshShader(Material material)
        {
            Material mat = material;

            if (mat != null && mat.shader != null)
            {
                var shaderName = mat.shader.name;
                var newShader = Shader.Find(shaderName);

                if (newShader != null)
                {
                    // The material is changed in place; a name that cannot be found leaves the old
                    // shader and only logs a warning.
                    mat.shader = newShader;
                }
                else
                {
                    Debug.LogWarning("unable to refresh shader: " + shaderName + " in material " + mat.name);
                }
            }

            return mat;
        }

        public static void RefreshSharedMaterials(GameObject gameObj)
        {
            // Only one Renderer on this object is handled; children are not visited.
            var renderer = gameObj.GetComponent<Renderer>();
            if (renderer == null)
            {
                return;
            }

            for (var i = 0; i < renderer.sharedMaterials.Length; i++)
            {
                renderer.sharedMaterials[i] = RefreshShader(renderer.sharedMaterials[i]);
            }
        }
    }
}
