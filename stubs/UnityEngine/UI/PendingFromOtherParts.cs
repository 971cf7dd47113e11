// Stand-in placeholders (not Unity's code) for Camera, Material and Shader, which another part of the
// stand-in provides: only so that this branch builds alone. DELETE this file when the parts are merged.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main { get { return null; } }
        public float nearClipPlane { get; set; } = 0.3f;
        public Vector3 WorldToScreenPoint(Vector3 p) { return p; }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
    }

    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; }
        public Shader shader { get; set; }
    }
}
