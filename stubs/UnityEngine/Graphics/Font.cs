// Stand-in for Unity's Font and CharacterInfo (not Unity's code). A Font here has no real glyphs:
// every requested character gets the same plain box (size x size pixels, advance size) and an empty
// atlas area (uv 0x0), so text layout code runs and draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct CharacterInfo
    {
        public int index;
        public int size;
        [System.Obsolete]
        public Rect uv;
        [System.Obsolete]
        public Rect vert;
        [System.Obsolete]
        public float width;
        [System.Obsolete]
        public bool flipped;
    }

    public class Font : Object
    {
        readonly HashSet<long> m_requested = new HashSet<long>();

        public Font() { }
        public Font(string name) { this.name = name; }

        public int fontSize { get; internal set; } = 16;
        public Material material { get; set; }

        int SizeOf(int size) { return size > 0 ? size : fontSize; }

        public void RequestCharactersInTexture(string characters, int size = 0)
        {
            foreach (char c in characters) m_requested.Add(((long)SizeOf(size) << 16) | c);
        }

        // As in Unity, only characters requested at this size are found; others give false and an empty info.
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size = 0)
        {
            info = new CharacterInfo();
            int s = SizeOf(size);
            if (!m_requested.Contains(((long)s << 16) | ch)) return false;
            info.index = ch;
            info.size = s;
            info.uv = new Rect(0f, 0f, 0f, 0f);
            info.vert = new Rect(0f, s, s, -s);
            info.width = s;
            return true;
        }
    }
}
