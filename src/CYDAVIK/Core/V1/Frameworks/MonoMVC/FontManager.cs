/*
 * Scene component that exposes one instance through a static property and maps fonts and font
 * textures by name. Awake stores the instance and builds both maps from the serialized lists,
 * pairing each font with the texture at the same index. Lookups return the named entry, or log an
 * error and fall back to the default font or texture.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    public class FontManager : MonoBehaviour
    {
        public static FontManager instance { get; private set; }

        [SerializeField] protected Font m_defaultFont;
        [SerializeField] protected Texture2D m_defaultFontTexture;

        [SerializeField] protected List<Font> m_fonts;
        [SerializeField] protected List<Texture2D> m_fontTextures;

        protected Dictionary<string, Font> m_fontMap;
        protected Dictionary<string, Texture2D> m_fontTextureMap;

        private void Awake()
        {
            // The last FontManager to wake becomes the instance. Lookups need Awake to have run,
            // because the maps are null until then.
            instance = this;
            Init();
        }

        private void Init()
        {
            m_fontMap = new Dictionary<string, Font>();
            m_fontTextureMap = new Dictionary<string, Texture2D>();
            for (var i = 0; i < m_fonts.Count; i++)
            {
                var font = m_fonts[i];
                if (font == null)
                {
                    Debug.LogError("Null font in FontManager index=" + i);
                    continue;
                }
                // A duplicate font name is skipped together with its paired texture, because
                // continue skips the texture step.
                if (m_fontMap.ContainsKey(font.name))
                {
                    Debug.LogError("Two protoView with sane protoiId found protoId = " + font.name +
                                   " (second object will be ignored obj)");
                    continue;
                }
                m_fontMap.Add(font.name, font);

                // A texture list shorter than the font list yields null here, which is logged like
                // a missing texture. For example, three fonts and two textures leave the third
                // font without a texture.
                var fontTexture = i < m_fontTextures.Count ? m_fontTextures[i] : null;
                if (fontTexture == null)
                {
                    Debug.LogError("Null font in FontManager index=" + i);
                    continue;
                }
                if (m_fontTextureMap.ContainsKey(fontTexture.name))
                {
                    Debug.LogError("Two fontTexture with sane name found protoId = " + fontTexture +
                                   " (second object will be ignored obj= )");
                    continue;
                }
                m_fontTextureMap.Add(fontTexture.name, fontTexture);
            }
        }

        public Font GetFont(string name = null)
        {
            // A null or unknown name, including the default null argument, logs an error and
            // returns m_defaultFont.
            if (name != null && m_fontMap.ContainsKey(name))
            {
                return m_fontMap[name];
            }
            Debug.LogError("Try to get font with name = " + name + " but font with name not found in ProtoViewFactory");
            return m_defaultFont;
        }

        public Texture2D GetFontTexture(string name = null)
        {
            if (name != null && m_fontTextureMap.ContainsKey(name))
            {
                return m_fontTextureMap[name];
            }
            Debug.LogError("Try to get font texture with name = " + name +
                           " but font texture with name not found in ProtoViewFactory");
            return m_defaultFontTexture;
        }

        public Font GetDefaultFont()
        {
            return m_defaultFont;
        }

        /// <summary>
        /// The name argument is ignored, and the default texture is always returned.
        /// </summary>
        public Texture2D GetDefaultFontTexture(string name = null)
        {
            return m_defaultFontTexture;
        }
    }
}
