/*
 * Lists the regular fonts and TextMesh Pro font assets held on a bundle prefab; FontHolder indexes
 * only the two font lists.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CYDAVIK.Fonts.V1
{
    public class FontContainer : MonoBehaviour
    {
#pragma warning disable CS0649

        public List<Font> m_fonts;
        public List<TMPro.TMP_FontAsset> m_fontAssets;

        public List<string> m_fontNames;
        public List<string> m_fontAssetNames;

    #pragma warning restore CS0649
    }
}
