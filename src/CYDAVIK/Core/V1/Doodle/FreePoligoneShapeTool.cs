/*
 * A polygon outline of the tool's radius. With points (CreateRelativePoint: a shape in the box from -1 to 1,
 * closed by repeating its first point) the shape is laid into the box from the point where the stroke began
 * to the pointer (or around the first point when fromCenter; square when keepAspectRatio) and drawn anew at
 * each drag position. Without points the polygon is the path the pointer takes, closed when the stroke ends.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CYDAVIK.Core.V1.Doodle
{
    public class FreePoligoneShapeTool : Tool
    {
        List<Vector2> m_path;

        public FreePoligoneShapeTool()
        {
            hardness = 1;
        }

        public FreePoligoneShapeTool(int id, int size)
            : base(id, size)
        {
            hardness = 1;
        }

        public FreePoligoneShapeTool(int id, int size, float angle, bool keepAspectRatio, bool fromCenter, float hardness)
            : base(id, size)
        {
            this.angle = angle;
            this.keepAspectRatio = keepAspectRatio;
            this.fromCenter = fromCenter;
            this.hardness = hardness;
        }

        public FreePoligoneShapeTool(int id, int size, float angle, bool keepAspectRatio, bool fromCenter, List<Vector2> cachedPoints, float hardness)
            : this(id, size, angle, keepAspectRatio, fromCenter, hardness)
        {
            this.cachedPoints = cachedPoints;
        }

        public float angle { get; set; }
        public bool keepAspectRatio { get; set; }
        public bool fromCenter { get; set; }
        public float hardness { get; set; }
        public List<Vector2> cachedPoints { get; set; }

        public virtual List<Vector2> CreateRelativePoint()
        {
            return cachedPoints;
        }

        // the corners of a regular polygon of radius 1 around (0, 0), the first at the angle, closed
        public List<Vector2> GetPointForRegularPolygoneR1In00(int cornerCount, float startAngle)
        {
            List<Vector2> points = new List<Vector2>();
            for (int i = 0; i <= cornerCount; i++)
            {
                float a = startAngle + 2 * Mathf.PI * i / cornerCount;
                points.Add(new Vector2(Mathf.Cos(a), Mathf.Sin(a)));
            }
            return points;
        }

        public override void OnDrawingBegin(Vector2 pixel)
        {
            m_lastPixel = pixel;
            m_path = new List<Vector2>() { pixel };
        }

        public override void OnDraw(Vector2 pixel)
        {
            List<Vector2> shape = CreateRelativePoint();
            if (shape == null)
            {
                if (m_path == null)
                {
                    m_path = new List<Vector2>() { m_lastPixel };
                }
                m_path.Add(pixel);
                Drawing.PaintLine(m_lastPixel, pixel, size, m_primaryColor, hardness, m_drawingTexture);
            }
            else
            {
                Drawing.FillTextureOneColor(m_drawingTexture, Color.clear);
                Vector2 center = fromCenter ? startPixel : (startPixel + pixel) / 2;
                Vector2 half = fromCenter ? pixel - startPixel : (pixel - startPixel) / 2;
                half = new Vector2(Mathf.Abs(half.x), Mathf.Abs(half.y));
                if (keepAspectRatio)
                {
                    half.x = half.y = Mathf.Max(half.x, half.y);
                }
                for (int i = 1; i < shape.Count; i++)
                {
                    Vector2 from = center + new Vector2(shape[i - 1].x * half.x, shape[i - 1].y * half.y);
                    Vector2 to = center + new Vector2(shape[i].x * half.x, shape[i].y * half.y);
                    Drawing.PaintLine(from, to, size, m_primaryColor, hardness, m_drawingTexture);
                }
            }
            m_lastPixel = pixel;
            m_drawingTexture.Apply();
        }

        public override Texture2D OnDrawingEnd(Vector2 pixel)
        {
            if (CreateRelativePoint() == null && m_path != null && m_path.Count > 2)
            {
                Drawing.PaintLine(m_lastPixel, m_path[0], size, m_primaryColor, hardness, m_drawingTexture);
            }
            m_path = null;
            return base.OnDrawingEnd(pixel);
        }
    }
}
