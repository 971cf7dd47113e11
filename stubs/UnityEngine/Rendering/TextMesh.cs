// Stand-in for Unity's TextMesh (not Unity's code): keeps its text and settings; nothing is drawn.
namespace UnityEngine
{
    [RequireComponent(typeof(MeshRenderer))]
    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; }
        public float characterSize { get; set; } = 1f;
        public bool richText { get; set; } = true;
    }
}
