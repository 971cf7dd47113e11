/*
 * Tags an object with the name of the font it should use, a flag that forces Arial, and flags
 * saying whether that font is regular or TextMesh Pro.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CYDAVIK.Fonts.V1
{
    /// <summary>
    /// Helps to select a font on the prefab, to which this script should be attached but
    /// not only, more generally for any GameObject which has the component with some font.
    /// </summary>
    public class FontInfo : MonoBehaviour
    {
#pragma warning disable CS0649

        public string m_fontName;
        
        public bool m_forceToArial;

        public bool m_isFont;
        public bool m_isTextMeshPro;
        
    #pragma warning restore CS0649

    }
}
