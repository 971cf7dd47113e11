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

        /// <summary>
        /// Only slot 0 is ever turned into an instance here, through `material`; this stub has no
        /// `materials` property, while Unity's gives instances of every slot.
        /// </summary>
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
        /// <summary>
        /// Only vertices and colors are kept here, unlike Unity's Mesh, which also holds triangles,
        /// normals and UVs.
        /// </summary>
        Vector3[] m_vertices = new Vector3[0];
        Color[] m_colors = new Color[0];

        public Vector3[] vertices { get { return (Vector3[])m_vertices.Clone(); } set { m_vertices = (Vector3[])value.Clone(); } }
        public Color[] colors { get { return (Color[])m_colors.Clone(); } set { m_colors = (Color[])value.Clone(); } }
        public Bounds bounds { get; set; }

        public void RecalculateBounds()
        {
            if (m_vertices.Length == 0) { bounds = new Bounds(); return; }
            Vector3 min = m_vertices.Aggregate(Vector3.Min), max = m_vertices.Aggregate(Vector3.Max);
            bounds = new Bounds((min + max) * 0.5f, max - min);
        }

        internal override Object InstantiateClone()
        {
            Mesh copy = (Mesh)base.InstantiateClone();
            copy.m_owner = null;
            return copy;
        }
    }
}
