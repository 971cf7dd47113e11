// Stand-in for Unity's Texture and TextureWrapMode (not Unity's code): the base of every texture.
using System;

namespace UnityEngine
{
    public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }

    public class Texture : Object
    {
        internal int m_Width, m_Height;

        // Texture2D cannot change its size this way; a render texture overrides both.
        public virtual int width { get { return m_Width; } set { throw new NotImplementedException(); } }
        public virtual int height { get { return m_Height; } set { throw new NotImplementedException(); } }
        public TextureWrapMode wrapMode { get; set; }
    }
}
