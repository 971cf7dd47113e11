/*
 * Builds scene objects for a drawing document: a LayerView per layer, registered with
 * LayerViewSet, and a UI Text object per label, both placed relative to the document centre.
 * BuildNewDocument rebuilds everything from a DrawingDocument after clearing the existing layer
 * views. An AddLayerOC adds a single layer view unless one with that id already exists. The
 * instance is a singleton set in Awake and cleared in OnDestroy, and Start supplies a label parent
 * and a label template when none were assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using CYDAVIK.Core.V1.Doodle;


namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    public class DrawingViewBuilder : ViewBuilder, IMonoListener<AddLayerOC>
    {
        #region instance
        public static DrawingViewBuilder instance { get; private set; }
        #endregion
        [SerializeField]
        protected GameObject m_backObject = null;
        [SerializeField]
        protected GameObject m_layerPrefab = null;
        [SerializeField]
        protected GameObject m_layerParent = null;
        [SerializeField]
        protected GameObject m_defaulLabelPrefab;
        [SerializeField]
        protected GameObject m_labelParent = null;
        void Awake()
        {
            instance = this;
        }
        void Start()
        {
            // Without an assigned parent, labels go under a new child placed at this object's
            // origin with unit scale and no rotation.
            if (m_labelParent == null)
            {
                m_labelParent = new GameObject();
                m_labelParent.name = "labels";
                m_labelParent.transform.SetParent(transform);
                m_labelParent.transform.localPosition = Vector3.zero;
                m_labelParent.transform.localScale = Vector3.one;
                m_labelParent.transform.localRotation = Quaternion.identity;
            }
            // The fallback template sits far off screen at (-10000,-10000) and carries a Text
            // component, which BuildNewLabel looks up in each copy.
            if (m_defaulLabelPrefab == null)
            {
                m_defaulLabelPrefab = new GameObject();
                m_defaulLabelPrefab.name = "default_tex_";
                m_defaulLabelPrefab.transform.SetParent(transform);
                m_defaulLabelPrefab.transform.localPosition = new Vector3(-10000, -10000, 0);
                m_defaulLabelPrefab.transform.localScale = new Vector3(1,1,1);
                m_defaulLabelPrefab.transform.localRotation = Quaternion.identity;
                m_defaulLabelPrefab.AddComponent<Text>();
                
            }
        }
        protected virtual void OnDestroy()
        {
            instance = null;
        }
        public float HandleOC(AddLayerOC command)
        {

            // Skipping known ids keeps a repeated command from creating a second view for the same
            // layer.
            if (GetLayerViewById(command.newLayer.id) == null)
                BuildNewLayer(command.newLayer,command.width,command.height);
            
            return 0;
        }
        public override void BuildNewDocument(Document docBase)
        {
            // Any previous layer views are cleared and the selected layer made active before
            // rebuilding; layers and labels are built in the order their dictionaries enumerate.
            DrawingDocument document = docBase as DrawingDocument;
            if (LayerViewSet.instance != null)
            {
                LayerViewSet.instance.ClearAllLayers();
                LayerViewSet.instance.activeLayerId = document.selectedLayerId;
            }
            LayerContainer layers = document.layers;
            foreach (Layer layer in layers.children.Values)
            {
                // Text layers get their text rendered into the texture, while all other layers use
                // the plain build.
                if (layer is TextLayer)
                {
                    LayerView textLayerView = BuildNewTextLayer(layer as TextLayer, document.width, document.height);
                }
                else
                {
                    LayerView layerView = BuildNewLayer(layer,document.width,document.height);
                }
            }
            LabelContainer labelContainer = document.labels;
            if (labelContainer != null)
            {
                foreach (Label label in labelContainer.children.Values)
                {
                    BuildNewLabel(label, document.width, document.height);
                }
            }

        }
        public virtual LayerView BuildNewTextLayer(TextLayer textLayer, int width, int height) {
            LayerView layerView = BuildNewLayer(textLayer, width, height);
            // Draws the text at the layer's integer-truncated position with its font, size and
            // colour, and uses the result as the texture.
            layerView.SetTexture(TextureHelper.DrawText(layerView.texture, textLayer.text,(int) textLayer.position.x, (int)textLayer.position.y, textLayer.ttfFont, textLayer.fontTexture, textLayer.fontSize, textLayer.color));
			// After drawing, x and y are reset to 0 and only z is kept, then the rect is applied
			// and the tint set to white.
			layerView.transform.localPosition = new Vector3 (0 , 0, layerView.transform.localPosition.z);
			layerView.SetRect (textLayer.rect); 
			layerView.SetColor (Color.white);
			return layerView;
		}
        public virtual LayerView BuildNewLayer(Layer layer, int docWidth, int docHeight)
        {
            // The view is cloned from m_backObject; m_layerPrefab only supplies the scale.
            GameObject newFrame = GameObject.Instantiate(m_backObject);
            LayerView layerView = newFrame.AddComponent<LayerView>();
            layerView.transform.SetParent(m_layerParent.transform);
            layerView.transform.localScale = m_layerPrefab.transform.localScale;
            // Centres the document at the origin. Example: in a 1024 by 768 document, a rect
            // centred at (512,384) lands at (0,0).
            layerView.transform.localPosition = layer.rect.center- new Vector2(0.5f*docWidth,0.5f*docHeight);
            layerView.id= layer.id;
            layerView.docWidth = docWidth;
			layerView.docHeight = docHeight;
			layerView.rect = layer.rect;
			layerView.isMask = layer.isMask;
            layerView.drawingMode = layer.drawingMode;
            layerView.tagMarker = layer.tagMarker;
            layerView.SetTextureRect(layer.textureRect);
            layerView.SetTexture(layer.texture);


            // The view is registered with LayerViewSet before naming and activation, and its name
            // reads id:name.
            LayerViewSet.instance.AddLayer(layerView);

            newFrame.name = layer.id + ":" + layer.name;

            layerView.gameObject.SetActive(!layer.isHided);
            layerView.SetColor(layer.color);
            return layerView;
        }
        public virtual Text BuildNewLabel(Label label, int docWidth, int docHeight)
        {
            GameObject newLabel = GameObject.Instantiate<GameObject>(m_defaulLabelPrefab);
            Text layerText = newLabel.GetComponentInChildren<Text>();
            newLabel.transform.SetParent(m_labelParent.transform);
            newLabel.transform.localScale = m_layerPrefab.transform.localScale;
            // docWidth/2 is integer division, so an odd width of 1025 is halved to 512.
            newLabel.transform.localPosition = (Vector3)(label.rect.center-new Vector2(docWidth/2,docHeight/2));
            layerText.text = label.text;
            layerText.color = label.color;
            newLabel.name = label.name;
            // Hidden labels deactivate the Text object, which may be a child of the copy rather
            // than the copy itself.
            layerText.gameObject.SetActive(!label.isHided);
            return layerText;
        }

        public LayerView GetLayerViewById(int id)
        {
                return LayerViewSet.instance.GetLayerViewById(id);
        }
    }
}
