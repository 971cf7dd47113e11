/*
 * Lets a player paint on a texture shown by a UI Image. Initialize must run first: it builds or
 * adopts the texture, fills the shared m_pixels buffer, derives the blocked-pixel mask and
 * attaches a sprite. Pointer events then convert the screen position to pixel coordinates. In
 * pencil mode the code paints into m_pixels, uploads the buffer after every step and joins
 * successive drag positions with lines. In bucket mode a single press passes the buffer to
 * TextureUtilities.FloodFill. m_mouseIsPressed and m_line carry the stroke state between the down,
 * drag and up calls.
 */
#pragma warning disable 67

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CYDAVIK.Core.V1.Doodle
{
    /// <summary>
    /// A plain hue, saturation and value triple; ToString prints it as {H,S,V}.
    /// </summary>
    public struct HsvColor
    {
        public double H;
        public double S;
        public double V;

        public HsvColor(double h, double s, double v)
        {
            H = h;
            S = s;
            V = v;
        }

        public override string ToString()
        {
            return "{" + H + "," + S + "," + V + "}";
        }
    }

    /// <summary>
    /// Class for handle pointer input and dynamic drawing
    /// </summary>
    public class DrawingSurface : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
    {
        /// <summary>
        /// Subscribers receive the raw pointer data before the surface does any drawing of its own.
        /// </summary>
        public delegate void DrawingSurfaceDelegate(PointerEventData eventData);

        public event DrawingSurfaceDelegate OnPointerDownEvent;
        public event DrawingSurfaceDelegate OnPointerUpEvent;
        public event DrawingSurfaceDelegate OnDragEvent;

        protected Texture2D m_texture;
        protected Texture2D m_maskTexture;
        /// <summary>
        /// A row-major copy of the texture, indexed y * width + x. Drawing writes here, and
        /// SetPixels32 followed by Apply makes the change visible.
        /// </summary>
        protected Color32[] m_pixels;
        /// <summary>
        /// Stays null when there is no mask. Every reader guards it with a check on m_maskTexture
        /// or a null test.
        /// </summary>
        protected bool[] m_blockedPixels;

        /// <summary>
        /// Opaque green until something changes it.
        /// </summary>
        private Color32 m_activeColor = new Color32(0, 255, 0, 255);
        private int m_width;
        private int m_height;
        private Image m_image;
        private ToolMode m_toolMode;
        private bool m_mouseIsPressed;
        /// <summary>
        /// True once the current stroke has a previous pixel, so the next pixel is joined to
        /// m_lastPixel by a line.
        /// </summary>
        private bool m_line;
        private Vector2 m_lastPixel;

        public int Width
        {
            get { return m_width; }
        }

        public int Height
        {
            get { return m_height; }
        }

        private void Awake()
        {
        }

        /// <summary>
        /// Initialize dynamic texture form drawing
        /// </summary>
        /// <param name="width">Width of image</param>
        /// <param name="height">Height of image</param>
        public virtual void Initialize(float width, float height, Texture2D maskTexture = null)
        {
            m_maskTexture = maskTexture;

            // A mask's own size overrides width and height. Without a mask the floats are floored,
            // so 99.7 becomes 99 pixels.
            m_width = m_maskTexture == null ? Mathf.FloorToInt(width) : m_maskTexture.width;
            m_height = m_maskTexture == null ? Mathf.FloorToInt(height) : m_maskTexture.height;

            //по этому вопросу можно еще посмотреть http://answers.unity3d.com/questions/621695/texture2d-is-always-slightly-brighter-when-different.htm
            m_texture = m_maskTexture == null ? new Texture2D(m_width, m_height, TextureFormat.ARGB32, false) : m_maskTexture;

            // With a mask, the mask texture itself is also the drawing texture, so strokes are
            // written into that same texture object.
            if (m_maskTexture != null)
            {
                m_pixels = m_maskTexture.GetPixels32();
                m_blockedPixels = new bool[m_pixels.Length];

                for (var i = 0; i < m_blockedPixels.Length; i++)
                {
                    // Any pixel with alpha above 1 is protected. ClearSurface and the pencil both
                    // skip protected pixels, so the mask's visible shapes stay as they are.
                    m_blockedPixels[i] = m_pixels[i].a > 1;
                }

                m_texture.SetPixels32(m_pixels);
                m_texture.Apply();
            }
            else
            {
                m_pixels = m_texture.GetPixels32();
            }

            // Whitens every unprotected pixel, so a masked surface starts as the mask's shapes on
            // a white background.
            ClearSurface();

            m_image = gameObject.GetComponent<Image>();
            if (m_image == null)
            {
                Debug.LogError(name + " Image component not found");
            }


            var rect = new Rect(0f, 0f, m_width, m_height);
            m_image.sprite = Sprite.Create(m_texture, rect, new Vector2(0.5f, 0.5f));
            m_image.sprite.name = "drawing_surface_sprite_" + m_texture.name;

            // The displayed size uses the unfloored width and height, while the texture keeps its
            // own pixel size. Pointer positions map one to one onto pixels only when the two
            // match.
            m_image.rectTransform.sizeDelta = new Vector2(width, height);
        }

        public bool isCorrectPixelCoordinates(Vector2 pixel)
        {
            // The upper bounds are exclusive, so x = Width already counts as outside.
            return pixel.x >= 0 && pixel.y >= 0 && pixel.x < Width && pixel.y < Height;
        }

        public bool isBlockedPixel(Vector2 pixel)
        {
            // Expects coordinates that have already passed isCorrectPixelCoordinates. Fractional
            // values are truncated toward zero before indexing.
            return m_maskTexture != null && m_blockedPixels[((int) pixel.y * Width) + (int) (pixel.x)];
        }


        public Vector2 GetPixelPosition(Vector2 pointerPosition)
        {
            Vector2 localPoint;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(m_image.rectTransform, pointerPosition,
                Camera.main,
                out localPoint))
            {
                // When the point can't be mapped, the stroke is stopped and the local point falls
                // back to the rect's pivot.
                Debug.LogError("Screen point is out of DrawingSurface");
                m_mouseIsPressed = false;
                localPoint = Vector2.zero;
            }

            // Adds half the rect size so that, with a centred pivot, the bottom-left corner maps
            // to (0, 0). For a 200 × 100 rect, the centre comes out as (100, 50).
            return localPoint + new Vector2(m_image.rectTransform.rect.width / 2, m_image.rectTransform.rect.height / 2);
        }


        public void ClearSurface()
        {
            for (var i = 0; i < m_pixels.Length; i++)
            {
                //don't reset blocked pixels
                if (m_blockedPixels == null || !m_blockedPixels[i])
                {
                    m_pixels[i] = new Color32(255, 255, 255, 255);
                }
            }
            // Uploads the whole buffer at once; the texture on screen changes only after Apply.
            m_texture.SetPixels32(m_pixels);
            m_texture.Apply();
        }


        private void PaintAt(int x, int y)
        {
            // Only the pencil paints individual pixels here. BRUSH has no case and only logs an
            // error, and BUCKET is handled in the pointer handlers, so it never reaches this
            // method.
            switch (m_toolMode)
            {
                case ToolMode.PENCIL:
                {
                    ApplyPencilAt(y*m_width + x);
                    break;
                }
                default:
                {
                    Debug.LogError("Tool not implemented:" + m_toolMode);
                    break;
                }
            }
        }

        private void ApplyPencilAt(int i)
        {
            //Don'n draw on blocked pixels
            if (m_maskTexture != null && m_blockedPixels[i])
            {
                return;
            }

            m_pixels[i] = m_activeColor;
        }


        private void DrawPixel(Vector2 pixel)
        {
            // During a drag this ends the stroke: m_mouseIsPressed goes false, and later drag
            // events are ignored until the next press.
            if (!isCorrectPixelCoordinates(pixel))
            {
                Debug.LogError("pixel is out of image");
                m_mouseIsPressed = false;
                return;
            }

            // Joining from the previous pixel fills the gaps that fast pointer movement would
            // otherwise leave between drag events.
            if (m_line)
            {
                DrawLine((int) m_lastPixel.x, (int) m_lastPixel.y, (int) pixel.x, (int) pixel.y);
            }
            else
            {
                PaintAt((int) pixel.x, (int) pixel.y);
            }

            m_lastPixel = pixel;

            // The full buffer is uploaded after every pixel or segment, so each drag step costs
            // one full texture upload.
            m_texture.SetPixels32(m_pixels);
            m_texture.Apply();

            if (!m_line)
            {
                m_line = true;
            }
        }

        private void SwapInt(ref int lhs, ref int rhs)
        {
            var tmp = lhs;
            lhs = rhs;
            rhs = tmp;
        }

        private void DrawLine(int x0, int y0, int x1, int y1)
        {
            // Swaps coordinates so the walk always steps one pixel at a time along the longer
            // axis, from left to right. The slope is added up to decide when the other coordinate
            // moves by one.
            var steep = false;
            if(Mathf.Abs(x0 - x1) < Mathf.Abs(y0 - y1))
            {
                SwapInt(ref x0, ref y0);
                SwapInt(ref x1, ref y1);
                steep = true;
            }
            if(x0 > x1)
            {
                SwapInt(ref x0, ref x1);
                SwapInt(ref y0, ref y1);
            }
            var dx = x1 - x0;
            var dy = y1 - y0;
            // der is the slope magnitude, at most 1 after the swaps. From (0,0) to (4,2) it is
            // 0.5, and the pixels painted are (0,0), (1,0), (2,1), (3,1) and (4,2). For a single
            // point dx is 0 and der is NaN; the comparison below is then false, so only that one
            // pixel is painted.
            var der = Mathf.Abs((float)dy/(float)dx);
            var error = 0.0f;
            var y = y0;
            for(var x = x0; x <= x1; x++)
            {

                if (steep)
                {
                    // Steep lines had their coordinates swapped, so they are swapped back when
                    // painting.
                    PaintAt(y, x);
                }
                else
                {
                    PaintAt(x, y);
                }
                    
                error += der;
                if(error > 0.5f)
                {
                    y += y1 > y0 ? 1 : -1;
                    error -= 1;
                }
            }
        }


        public void OnPointerDown(PointerEventData eventData)
        {
            // Subscribers are notified before any drawing happens, even for presses that then fail
            // to map to a pixel.
            if (OnPointerDownEvent!=null)
            {
                OnPointerDownEvent(eventData);
            }

            var pixelPosition = GetPixelPosition(eventData.position);

            switch (m_toolMode)
            {
                case ToolMode.PENCIL:
                {
                    // DrawPixel also starts the stroke by setting m_line, so the following drags
                    // draw joined lines.
                    DrawPixel(pixelPosition);
                    m_mouseIsPressed = true;
                    break;
                }
                    
                case ToolMode.BUCKET:
                {
                    var fx = (int) pixelPosition.x;
                    var fy = (int) pixelPosition.y;
                    // The seed colour is the current colour of the pressed pixel, read with the
                    // same y * width + x index.
                    TextureUtilities.FloodFill(fx, fy, m_width, m_height, m_pixels[fy*m_width + fx], m_activeColor,
                        ref m_pixels);
                    // Clearing the flag stops later drag events from this press from filling
                    // again.
                    m_mouseIsPressed = false;
                    break;
                }
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (OnPointerUpEvent != null)
            {
                OnPointerUpEvent(eventData);
            }
            m_mouseIsPressed = false;
            // Clearing m_line makes the next stroke begin with a single pixel instead of joining
            // to this stroke's last point.
            m_line = false;
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (OnDragEvent != null)
            {
                OnDragEvent(eventData);
            }

            // The position is mapped before the pressed check, so a mapping failure is logged even
            // when no stroke is active.
            var pixelPosition = GetPixelPosition(eventData.position);
            if (!m_mouseIsPressed)
            {
                return;
            }
            switch (m_toolMode)
            {
                case ToolMode.PENCIL:
                {
                    DrawPixel(pixelPosition);
                    break;
                }
                case ToolMode.BUCKET:
                {
                    var fx = (int) pixelPosition.x;
                    var fy = (int) pixelPosition.y;
                    TextureUtilities.FloodFill(fx, fy, m_width, m_height, m_pixels[fy*m_width + fx], m_activeColor,
                        ref m_pixels);
                    m_mouseIsPressed = false;
                    break;
                }
            }
        }

        public enum ToolMode
        {
            PENCIL,
            BRUSH,
            BUCKET
        }
    }
}
