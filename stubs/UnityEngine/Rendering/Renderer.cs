// Stand-in for Unity's Renderer, MeshRenderer, SkinnedMeshRenderer, MeshFilter and Mesh (not Unity's code): they
// keep their materials, meshes and flags and draw nothing. `material` and `mesh` give this component its own copy
// of the shared asset on first use, as in Unity.
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] m_materials = new Material[0];

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";

        public Material sharedMaterial
        {
            get { return m_materials.Length > 0 ? m_materials[0] : null; }
            set { if (m_materials.Length == 0) m_materials = new Material[1]; m_materials[0] = value; }
        }

        public Material[] sharedMaterials { get { return (Material[])m_materials.Clone(); } set { m_materials = (Material[])(value ?? new Material[0]).Clone(); } }

        public Material material
        {
            get { if (m_materials.Length == 0) m_materials = new Material[1]; return Own(0); }
            set { sharedMaterial = value; if (value != null) value.m_owner = this; }
        }

        public Material[] materials
        {
            get { for (int i = 0; i < m_materials.Length; i++) Own(i); return (Material[])m_materials.Clone(); }
            set { sharedMaterials = value; foreach (Material m in m_materials.Where(m => m != null)) m.m_owner = this; }
        }

        Material Own(int i)
        {
            Material m = m_materials[i];
            if (m != null && ReferenceEquals(m.m_owner, this)) return m;
            m = m == null ? new Material(Shader.Find("Standard")) { name = "Default-Material (Instance)" } : new Material(m) { name = m.name + " (Instance)" };
            m.m_owner = this;
            return m_materials[i] = m;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
    }

    public sealed class MeshFilter : Component
    {
        Mesh m_mesh;

        public Mesh sharedMesh { get { return m_mesh; } set { m_mesh = value; } }

        public Mesh mesh
        {
            get
            {
                if (m_mesh == null) m_mesh = new Mesh();
                else if (!ReferenceEquals(m_mesh.m_owner, this)) { string n = m_mesh.name; m_mesh = Instantiate(m_mesh); m_mesh.name = n + " Instance"; }
                m_mesh.m_owner = this;
                return m_mesh;
            }
            set { m_mesh = value; }
        }
    }

    /// <summary>Arrays are copied in and out, as Unity's are.</summary>
    public sealed class Mesh : Object
    {
        internal Component m_owner;
        Vector3[] m_vertices = new Vector3[0], m_normals = new Vector3[0];
        Color[] m_colors = new Color[0];
        Vector2[] m_uv = new Vector2[0];
        int[] m_triangles = new int[0];

        public Vector3[] vertices { get { return (Vector3[])m_vertices.Clone(); } set { m_vertices = (Vector3[])value.Clone(); } }
        public Vector3[] normals { get { return (Vector3[])m_normals.Clone(); } set { m_normals = (Vector3[])value.Clone(); } }
        public Color[] colors { get { return (Color[])m_colors.Clone(); } set { m_colors = (Color[])value.Clone(); } }
        public Vector2[] uv { get { return (Vector2[])m_uv.Clone(); } set { m_uv = (Vector2[])value.Clone(); } }
        public int[] triangles { get { return (int[])m_triangles.Clone(); } set { m_triangles = (int[])value.Clone(); } }
        public int vertexCount { get { return m_vertices.Length; } }
        public Bounds bounds { get; set; }

        public void RecalculateBounds()
        {
            if (m_vertices.Length == 0) { bounds = new Bounds(); return; }
            Vector3 min = m_vertices.Aggregate(Vector3.Min), max = m_vertices.Aggregate(Vector3.Max);
            bounds = new Bounds((min + max) * 0.5f, max - min);
        }

        public void Clear()
        {
            m_vertices = new Vector3[0]; m_normals = new Vector3[0]; m_colors = new Color[0]; m_uv = new Vector2[0]; m_triangles = new int[0];
        }

        internal override Object InstantiateClone()
        {
            Mesh copy = (Mesh)base.InstantiateClone();
            copy.m_owner = null;
            return copy;
        }
    }
}
