/*
 * Singleton MonoBehaviour on the drawing surface image that turns pointer events into strokes of
 * the current Tool. Pointer down converts the screen position to texture pixels and starts the
 * stroke, each drag feeds the stroke tool, and pointer up ends it. When the tool reports a change,
 * pointer up also runs an UpdateLayerTextureIC through Facade. The class also listens for output
 * commands that pick the tool and colours, block or unblock input, and set up the drawing texture
 * when an activity starts. That StartActivityOC setup must happen before any pointer input, since
 * it creates m_drawingTexture and m_drawingImage.
 */
using System.Collections;
using System.Collections.Generic;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CYDAVIK.Core.V1.Doodle
{
    public class DrawingController : MonoBehaviour,
        IPointerDownHandler,
        IPointerUpHandler,
        IDragHandler,
        IMonoListener<SelectToolOC>,
        IMonoListener<SelectColorOC>,
        IMonoListener<BlockDrawingInputOC>,
        IMonoListener<SetLevelDifficultyOC>,
        IMonoListener<UpdateLayerTextureOC>,
        IMonoListener<StartActivityOC>
    {
        [SerializeField] protected GameObject m_backObject;

        protected Image m_drawingImage;
        protected Texture2D m_drawingTexture;
        /// <summary>
        /// Copy of the active layer's texture, made at stroke start for tools that need the active
        /// layer; the layer view is switched to show it.
        /// </summary>
        protected Texture2D m_clonedActiveLayerTexture;
        /// <summary>
        /// CPU-side pixel buffer of m_drawingTexture with width * height entries, refilled and
        /// uploaded by FillDrawingSurfaceOneColor.
        /// </summary>
        protected Color32[] m_pixellArrayForDrawing;
        /// <summary>
        /// True between a pointer down and its pointer up; drags and ends are ignored while false.
        /// </summary>
        protected bool m_pointerDown;
        protected ActiveToolView m_activeToolView;
        protected LayerView currentMaskLayer;
        protected RenderTexture m_renderTexture;
        /// <summary>
        /// Set at stroke start. When the stroke changed a texture, it stays set until
        /// UpdateLayerTextureOC arrives, so no new stroke begins while that update is pending.
        /// </summary>
        bool m_isDrawing;
        // the tool the stroke under way began with: a tool selected meanwhile draws from the next stroke
        protected Tool m_strokeTool;

        public static DrawingController instance { get; private set; }


        void Awake()
        {
            // The most recently awoken controller becomes instance; OnDestroy sets it back to
            // null.
            instance = this;
        }

        void OnDestroy()
        {
            m_pixellArrayForDrawing = null;
            activeTool = null;
            m_activeToolView = null;
            m_drawingImage = null;
            m_drawingTexture = null;
            m_clonedActiveLayerTexture = null;
            currentMaskLayer = null;
            m_renderTexture = null;

            instance = null;
        }

        #region Properties

        public Tool activeTool { get; set; }
        public Color primaryColor { get; set; }
        public Color secondaryColor { get; set; }
        public bool isBlocked { get; set; }

        public int width { get; protected set; }
        public int height { get; protected set; }

        public RenderTexture renderTexture { get { return m_renderTexture; } }

        #endregion

        #region Init

        public virtual void InitializeForNewDocumentSize(int width, int height)
        {
        }

        /// <summary>
        /// Clears isBlocked after interval seconds; started by HandleOC(BlockDrawingInputOC).
        /// </summary>
        IEnumerator UnlockDrawing(float interval)
        {
            yield return new WaitForSeconds(interval);
            isBlocked = false;
        }

        public void ClearDrawingSurface()
        {
            // Alpha is 0, so the cleared surface shows nothing over the layers.
            FillDrawingSurfaceOneColor(new Color(0.5f, 0.5f, 0.5f, 0.0f));
        }

        /// <summary>
        /// Writes the colour into every entry of the shared buffer, uploads it to m_drawingTexture
        /// and returns that same buffer, not a copy; IniDrawingTexture must have run first.
        /// </summary>
        public Color32[] FillDrawingSurfaceOneColor(Color32 color)
        {
            for (int i = 0; i < m_pixellArrayForDrawing.Length; i++)
            {
                m_pixellArrayForDrawing[i] = color;
            }

            m_drawingTexture.SetPixels32(m_pixellArrayForDrawing);
            m_drawingTexture.Apply();

            return m_pixellArrayForDrawing;
        }

        #endregion

        /// <summary>
        /// Fills a document-sized texture with white and installs it as the back object's sprite,
        /// destroying the previous sprite and its texture first.
        /// </summary>
        private void GenerateBackSurface(DrawingDocument doc)
        {
            var backImage = m_backObject.GetComponent<Image>();

            Texture2D surf = new Texture2D(doc.width, doc.height);
            var arr = surf.GetPixels32();
            for (int i = 0; i < arr.Length; i++)
            {
                arr[i] = Color.white;
            }

            surf.SetPixels32(arr);
            surf.Apply();

            if (backImage != null && backImage.sprite != null)
            {
                DestroyImmediate(backImage.sprite.texture);
                DestroyImmediate(backImage.sprite);
            }

            var sprite = Sprite.Create(surf,
                new Rect(0.0f, 0.0f, surf.width, surf.height),
                new Vector2(doc.width / 2.0f, doc.height / 2.0f));

            sprite.name = "BackSprite";
            backImage.sprite = sprite;
            backImage.color = Color.white;
        }

        /// <summary>
        /// Gives obj's Image a sprite over the whole texture and sets its RectTransform size to
        /// width x height, so one texture pixel spans one UI unit; e.g. 640x480 gives sizeDelta
        /// (640, 480). A null tex is replaced by a new ARGB32 texture of that size, and that
        /// texture is what is returned.
        /// </summary>
        public static Texture2D AdjustImageSize(GameObject obj, Texture2D tex, int width, int height)
        {
            if (tex == null)
            {
                tex = new Texture2D(width, height, TextureFormat.ARGB32, false);
            }

            var image = obj.GetComponent<Image>();
            if (image == null)
            {
                Debug.LogError(obj.name + " Image component not found");
            }

            Rect rect = new Rect(0.0f, 0.0f, width, height);

            image.sprite = Sprite.Create(tex, rect, new Vector2(0.5f, 0.5f));
            image.sprite.name = "sprite_adjust_image_size" + obj.name;
            image.rectTransform.sizeDelta = rect.size;

            return tex;
        }

        public Vector2 ConvertScreenToTextureCoord(Vector3 pointerPosition)
        {
            var position = new Vector2(pointerPosition.x, pointerPosition.y);

            if (m_drawingImage == null)
            {
                Debug.LogError("Screen point is out of DrawingSurface");
            }

            Vector2 localPoint;
            // With a null camera the screen point is mapped as for an overlay canvas; on failure
            // the error is logged and the local origin is used.
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(
                m_drawingImage.rectTransform, position, null, out localPoint))
            {
                Debug.LogError("Screen point is out of DrawingSurface");
                localPoint = Vector2.zero;
            }

            // Local coordinates are measured from the rect's pivot, and adding half the size moves
            // the origin to the lower-left corner when the pivot is centred. For a 640x480 rect,
            // local (-320, -240) becomes pixel (0, 0) and local (0, 0) becomes (320, 240).
            return localPoint + new Vector2(m_drawingImage.rectTransform.rect.width / 2.0f,
                       m_drawingImage.rectTransform.rect.height / 2.0f);
        }

        public Vector2 ConvertDotPositionToScreen(Vector3 dotPosition)
        {
            // Projects a world position to the screen through Camera.main.
            Vector2 result = RectTransformUtility.WorldToScreenPoint(Camera.main, dotPosition);
            return result;
        }

        public void StartDrawInTextureCoord(Vector2 positionIntexture)
        {
            m_pointerDown = true;
            m_strokeTool = activeTool;
            var activeLayerView = LayerViewSet.instance.GetActiveLayerView();

            // Tools that need the active layer draw into a copy of its texture, which LayerViewSet
            // then shows as the active texture during the stroke. For other tools
            // m_clonedActiveLayerTexture keeps whatever value it had before.
            if (activeTool.DoesNeedActiveLayerForDraw())
            {
                m_clonedActiveLayerTexture = Instantiate(activeLayerView.texture);
                m_clonedActiveLayerTexture.name = "clonedActiveLayerTexture";

                LayerViewSet.instance.SetActiveTexture(m_clonedActiveLayerTexture);
            }

            var activeView = LayerViewSet.instance.GetActiveLayerView();
            // The masking layer is picked once, at the start position, and stays fixed for the
            // whole stroke.
            currentMaskLayer = activeView.GetMaskingLayer(positionIntexture);

            activeTool.InitDrawingTool(
                positionIntexture,
                m_drawingTexture,
                m_clonedActiveLayerTexture,
                activeView,
                currentMaskLayer,
                LayerViewSet.instance.activeLayerId,
                primaryColor,
                secondaryColor,
                activeView.rect);

            activeTool.OnDrawingBegin(positionIntexture);
        }

        protected virtual void StartDraw(PointerEventData data)
        {
            // Ignores a new pointer down while a stroke or its pending layer update is still under
            // way.
            if (m_isDrawing)
            {
                return;
            }

            m_isDrawing = true;
            var pos = ConvertScreenToTextureCoord(data.position);
            StartDrawInTextureCoord(pos);
        }


        protected virtual void DrawWhenDrag(PointerEventData data)
        {
            // Drags that did not begin with an accepted pointer down are dropped.
            if (!m_pointerDown)
            {
                return;
            }

            var newpos = ConvertScreenToTextureCoord(data.position);

            DragDrawInTextureCoord(newpos);
        }

        public virtual void DragDrawInTextureCoord(Vector2 positionIntexture)
        {
            m_strokeTool.OnDraw(positionIntexture);
        }

        protected virtual void EndDraw(PointerEventData data)
        {
            var positionIntexture = ConvertScreenToTextureCoord(data.position);
            EndDrawInTextureCoord(positionIntexture);
        }


        public void EndDrawInTextureCoord(Vector3 positionIntexture)
        {
            if (!m_pointerDown)
            {
                return;
            }

            m_pointerDown = false;

            // The stroke tool returns the changed texture, or null when there is nothing to
            // commit.
            var textureChangeInfo = m_strokeTool.OnDrawingEnd(positionIntexture);

            if (textureChangeInfo != null)
            {
                // The change is applied over its full size to the layer the stroke started on,
                // e.g. a 640x480 result gives (0, 0, 640, 480) as both the source and the
                // destination rect.
                var rect = new Rect(0, 0, textureChangeInfo.width, textureChangeInfo.height);
                Facade.instance.Run(new UpdateLayerTextureIC(textureChangeInfo, m_strokeTool.origLayerId, rect, rect));
            }
            else
            {
                // With nothing to commit, a new stroke may start at once; otherwise m_isDrawing
                // stays set until HandleOC(UpdateLayerTextureOC).
                m_isDrawing = false;
            }
        }


        #region IMonoListener

        public virtual float HandleOC(UpdateLayerTextureOC command)
        {
            // The layer update has been applied, so the temporary surface is wiped and new strokes
            // are allowed.
            ClearDrawingSurface();
            m_isDrawing = false;
            return 0.0f;
        }

        public virtual float HandleOC(SelectToolOC command)
        {
            activeTool = command.activeTool;
            return 0.0f;
        }

        public virtual float HandleOC(SetLevelDifficultyOC command)
        {
            isBlocked = false;
            return 0.0f;
        }

        public virtual float HandleOC(SelectColorOC command)
        {
            // Index 0 sets the primary colour; any other index sets the secondary one.
            if (command.colorIndex == 0)
            {
                primaryColor = command.newColor;
            }
            else
            {
                secondaryColor = command.newColor;
            }

            return 0.0f;
        }

        public virtual float HandleOC(BlockDrawingInputOC command)
        {
            isBlocked = command.isBlocked;
            // A positive interval also schedules unblocking after that many seconds, e.g. 1.5
            // blocks input for 1.5 s. Otherwise the state lasts until the next such command or a
            // SetLevelDifficultyOC.
            if (command.interval > 0.0f)
            {
                StartCoroutine(UnlockDrawing(command.interval));
            }

            return 0.0f;
        }

        /// <summary>
        /// Sizes the controller to the document, makes a fresh drawing texture and its pixel
        /// buffer, and fits this object's Image to it; m_drawingImage is read back afterwards for
        /// coordinate conversion.
        /// </summary>
        public void IniDrawingTexture(DrawingDocument doc)
        {
            width = doc.width;
            height = doc.height;

            m_drawingTexture = Layer.CreateMonoColorTexture(width, height);
            m_pixellArrayForDrawing = m_drawingTexture.GetPixels32();

            DrawingController.AdjustImageSize(gameObject, m_drawingTexture, width, height);

            m_drawingImage = gameObject.GetComponent<Image>();
        }

        public virtual float HandleOC(StartActivityOC command)
        {
            var doc = command.document as DrawingDocument;
            IniDrawingTexture(doc);

            if (m_activeToolView == null)
            {
                // Looked up under View.instance only the first time.
                m_activeToolView = View.instance.GetComponentInChildren<ActiveToolView>();
            }

            // Hook for subclasses, called after the texture and size are set up; empty here.
            InitializeForNewDocumentSize(width, height);
            return 0;
        }

        #endregion

        public void OnPointerDown(PointerEventData data)
        {
            // While blocked the event is dropped entirely, including the forward to
            // ActiveToolView.
            if (isBlocked)
            {
                return;
            }

            if (m_activeToolView == null)
            {
                // Falls back to the ActiveToolView singleton if StartActivityOC has not found one.
                m_activeToolView = ActiveToolView.instance;
            }

            if (m_activeToolView)
            {
                // The tool view receives the event before the stroke starts.
                m_activeToolView.OnPointerDown(data);
            }

            StartDraw(data);
        }

        public void OnDrag(PointerEventData data)
        {
            if (isBlocked)
            {
                return;
            }

            if (m_activeToolView)
            {
                m_activeToolView.OnDrag(data);
            }

            DrawWhenDrag(data);
        }

        public void OnPointerUp(PointerEventData data)
        {
            if (isBlocked)
            {
                return;
            }

            if (m_activeToolView)
            {
                m_activeToolView.OnPointerUp(data);
            }

            EndDraw(data);
        }
    }
}
