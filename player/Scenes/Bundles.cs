// The prefabs the asset bundles hold, registered where the app's Resources keep their stand-ins for bundles
// (the default variant folder VariantSelector falls back to); a bundle on the backend stand-in's CDN names
// them in its .prefab entries. The font prefabs carry a FontContainer with blank fonts and TextMesh Pro font
// assets (the foreign set lacks the headline font), the ShellUI prefab texts tagged with the fonts they use,
// and StudentHomeLandingUI is blank.
using CYDAVIK.Fonts.V1;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static partial class Scenes
    {
        public const string BundlePrefabs = "!PrefabsForBundlesOnly/AnyPlatform/international/AnyCountry/sdpi/NoEvent/NoRotation/";

        [Prefab(BundlePrefabs + "EnglishFonts/EnglishFonts")]
        static GameObject EnglishFonts() { return Fonts("EnglishFonts", "Headline", "Body"); }

        [Prefab(BundlePrefabs + "Fonts/ForeignFonts")]
        static GameObject ForeignFonts() { return Fonts("ForeignFonts", "Body"); }

        static GameObject Fonts(string name, params string[] fonts)
        {
            FontContainer container = Build.Add<FontContainer>(name);
            container.m_fonts = new List<Font>();
            container.m_fontAssets = new List<TMP_FontAsset>();
            foreach (string font in fonts)
            {
                container.m_fonts.Add(new Font(font));
                container.m_fontAssets.Add(new TMP_FontAsset { name = font });
            }
            return container.gameObject;
        }

        [Prefab(BundlePrefabs + "ShellUI/ShellUI")]
        static GameObject ShellUI()
        {
            GameObject shell = Build.Obj("ShellUI", null, typeof(Canvas));
            Tagged(Build.Add<Text>("Title", shell.transform), "Headline");
            Tagged(Build.Add<Text>("Caption", shell.transform), "Body");
            return shell;
        }

        [Prefab(BundlePrefabs + "StudentHomeLandingUI/StudentHomeLandingUI")]
        static GameObject StudentHomeLandingUI() { return new GameObject("StudentHomeLandingUI"); }

        static void Tagged(Text text, string font)
        {
            FontInfo info = text.gameObject.AddComponent<FontInfo>();
            info.m_fontName = font;
            info.m_isFont = true;
        }
    }
}
