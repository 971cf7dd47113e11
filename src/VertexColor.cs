/*
 * Tints a mesh's vertex colours with one colour or a two-colour gradient. It colours its own
 * object or colorObject, working on a per-object mesh so shared mesh assets stay untouched.
 * ColorVertices projects each vertex onto an axis set by direction and colorAngle, shifts it by
 * colorPercentage, and blends the two colours by the result.
 */
using UnityEngine;

public class VertexColor : MonoBehaviour
{
    public GameObject colorObject;
    public gradientDirection direction;
    public Color color1;
    public Color color2;

    public bool isGradient;
    public float colorPercentage;
	public float colorAngle;

    private Mesh m_meshObject;
    private Mesh m_oldMeshSkinnedMeshRenderer;
    private float m_lerpAmount;

    /// <summary>
    /// Defaults to true, which makes VertexColorMesh, including the call from Start, change nothing
    /// until it is cleared.
    /// </summary>
    public bool dontOverrideVertexColor = true;

    void Start()
    {
        VertexColorMesh(color1, color2);
    }

    
    /// <summary>
    /// Give a specific color (or two colors if gradient is active), this function will add color to the specified mesh.  It will replace the current mesh, so if you are having issues with
    /// a transparency issue, that is probably why.
    /// </summary>
    public void VertexColorMesh(Color color1, Color color2)
    {
        if (dontOverrideVertexColor == false)
        {
            if (colorObject == null)
            {
                colorObject = gameObject;
            }

            if (colorObject.GetComponent<MeshFilter>() == null)
            {
                if (colorObject.GetComponent<SkinnedMeshRenderer>() == null)
                {
                    Debug.LogError("No renderer on this object");
                }
                else
                {
                    // The shared mesh is copied once and the copy installed, so only this renderer gets
                    // the new colours.
                    if (m_meshObject == null || colorObject.GetComponent<SkinnedMeshRenderer>().sharedMesh != m_meshObject)
                    {
                        m_oldMeshSkinnedMeshRenderer = colorObject.GetComponent<SkinnedMeshRenderer>().sharedMesh;

                        m_meshObject = Instantiate(m_oldMeshSkinnedMeshRenderer);

                        colorObject.GetComponent<SkinnedMeshRenderer>().sharedMesh = m_meshObject;
                    }
                }
            }
            else
            {
                // MeshFilter.mesh returns a mesh owned by this filter alone, copying the shared
                // one on first access.
                m_meshObject = colorObject.GetComponent<MeshFilter>().mesh;
            }

            Vector3[] vertices = m_meshObject.vertices;

            Color[] colors = new Color[vertices.Length];

            if (isGradient)
            {
                colors = ColorVertices(vertices, colors, color1, color2);
            }
            else
            {
                colors = ColorVertices(vertices, colors, color1, color1);
            }

            m_meshObject.colors = colors;
        }
    }

    public Color[] ColorVertices(Vector3[] vertices, Color[] colors, Color firstColor, Color secondColor)
    {
        // The enum names are compared. X uses sine on x and cosine on y; any other value swaps the
        // axes.
        if (direction.ToString() == gradientDirection.X.ToString())
        {
            for (int i = 0; i < vertices.Length; i++)
            {
                m_lerpAmount = vertices[i].x * Mathf.Sin(colorAngle * Mathf.Deg2Rad) + vertices[i].y * Mathf.Cos(colorAngle * Mathf.Deg2Rad);
                // For example, with colorAngle 0 and direction X, the projection is the vertex y.
                // At colorPercentage 0.5, t is y clamped to 0..1, so y 0 gets the first colour, y
                // 0.25 a quarter blend, and y 1 the second. At colorPercentage 0, the blend moves
                // to y 1 to 2.
                m_lerpAmount = Mathf.Clamp01((m_lerpAmount - 1) + (2 * colorPercentage));
                colors[i] = Color.Lerp(firstColor, secondColor, m_lerpAmount);
            }
        }
        else
        {
            for (int i = 0; i < vertices.Length; i++)
            {
                m_lerpAmount = vertices[i].y * Mathf.Sin(colorAngle * Mathf.Deg2Rad) + vertices[i].x * Mathf.Cos(colorAngle * Mathf.Deg2Rad);
                m_lerpAmount = Mathf.Clamp01((m_lerpAmount - 1) + (2 * colorPercentage));
                colors[i] = Color.Lerp(firstColor, secondColor, m_lerpAmount);
            }
        }

        return colors;
    }
}
