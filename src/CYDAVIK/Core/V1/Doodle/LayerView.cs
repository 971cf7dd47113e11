/*
 * MonoBehaviour for one drawable layer shown through a UI Image. It holds the layer's texture, its
 * rectangle in document space and its mode flags, and turns the texture into a sprite for display.
 * UpdateLayerTextureOC calls SetTextureRect and SetRect before SetTexture. SetTexture then reads
 * both rectangles, puts a full-document or full-texture rectangle in place of an empty one, and
 * clamps the sub-rectangle to the texture before it creates the sprite. The two hit-test methods
 * walk LayerViewSet's shared list in order, looking for a layer whose pixel under a point has
 * alpha of at least 0.1.
 */
using UnityEngine;
using UnityEngine.UI;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using System.Collections.Generic;

namespace CYDAVIK.Core.V1.Doodle
{
    public class LayerView : MonoBehaviour
    {
		Image m_image;

        public int id
        {
            get;
            set;
        }


        public Texture2D texture
        {
            get;
            set;
        }

		public Rect rect{
			get;
			set;

		}

		public Rect textureRect{
			get;
			set;
		}

		public int docWidth{
			get;
			set;
		}
		public int docHeight{
			get;
			set;
		}

		public bool isMask{
			get;
			set;
		}

		public string tagMarker{
			get;
			set;
		}

        private void Awake()
		{
			this.m_image = this.gameObject.GetComponent<Image> ();
        }


		public void SetColor(Color color){
			this.m_image.color = color;
		}
		public Color GetColor(){
			return this.m_image.color;
		}



		public DrawingMode drawingMode{
			get;
			set;
		}


		public void SetRect(Rect rect)
		{
			this.rect = rect;
			// Position is the rect centre minus half the document, with integer halves. For
			// example, docWidth 100, docHeight 80 and rect (10, 10, 20, 20) give localPosition
			// (-30, -20), and a rect centred on the document sits at the local origin.
			transform.localPosition = rect.center -  new Vector2(this.docWidth/2, this.docHeight/2);



			// Without an Image component, only the position changes.
			if (this.m_image != null){
				this.m_image.rectTransform.sizeDelta = rect.size;
			}
		}

		public void SetTextureRect(Rect textureRect){
			this.textureRect = textureRect;
		}
			
		public void SetTexture ( Texture2D tex){

			// A null texture leaves the layer exactly as it was.
			if (tex == null) {
				return;
			}

			this.texture = tex;


			// Looks the Image up again in case it was not found in Awake; if it is still missing,
			// the error is logged.
			if (this.m_image == null) {
				
				this.m_image = this.gameObject.GetComponent<Image> ();
				if (this.m_image == null) {
					Debug.LogError (this.name + " Image component not found");
				}
			}

			this.rect = this.rect;
			// An all-zero rect falls back to the whole document, (0, 0, docWidth, docHeight).
			if (this.rect == new Rect()) {
				this.rect = new Rect (0f,0f,docWidth, docHeight);
			}

			Rect texRect = this.textureRect;
			// An unset texture rect means the whole texture.
			if (this.textureRect == new Rect ()) {
				texRect = new Rect (0f,0f,tex.width, tex.height);

			}

			//Fix texRect
			if (texRect.x < 0) {
				// A negative x or y counts back from the texture's far edge, so x = -16 on a
				// texture 256 wide becomes 240.
				texRect.x = texRect.x + tex.width;
			}
			if (texRect.y < 0) {
				texRect.y = texRect.y + tex.height;
			}


			// Width and height are trimmed so the rect ends at the texture edge. For example, x
			// 240 with width 32 on a texture 256 wide gives width 16.
			if (texRect.x + texRect.width > tex.width) {
				texRect.width = tex.width - texRect.x;
			}
			if (texRect.y + texRect.height > tex.height) {
				texRect.height = tex.height- texRect.y;
			}

			// The pivot sits at the sprite's centre.
			this.m_image.sprite = Sprite.Create (this.texture, texRect,  new Vector2(0.5f,0.5f));
			this.m_image.sprite.name = "LayerViewSprite_" + this.texture.name;

			// The image is sized to the document rect, not to texRect, so a sub-rectangle is
			// stretched to fill that size.
			this.m_image.rectTransform.sizeDelta = rect.size;
			// Turning off raycastTarget keeps this layer's image from catching UI pointer events.
			this.m_image.raycastTarget =false;
		}

		public void DestroySprite(){

			// Destroys the texture behind the sprite as well as the sprite itself, so that texture
			// must not still be in use by another layer.
			if (this.m_image != null && this.m_image.sprite != null) {
				Destroy (this.m_image.sprite.texture);
				Destroy (this.m_image.sprite);
			}

		}


		public LayerView GetMaskingLayer(Vector2 clickedPoint){

			LayerView resultView = null;

			// In NORMAL mode no mask is searched for and the result is null.
			if (this.drawingMode == DrawingMode.NORMAL){
				return null;
			}


			List<LayerView> views = LayerViewSet.instance.GetAllLayers ();
			LayerView layerView = null;
			for (int i = 0; i < views.Count; i++) {
				layerView = views [i];
				
				// The point is made relative to each layer's rect, and only isMask layers with the
				// point inside their rect are sampled. For example, point (50, 60) over rect (40,
				// 40, 100, 100) samples pixel (10, 20).
				float x = clickedPoint.x - layerView.rect.x;
				float y = clickedPoint.y - layerView.rect.y;

				if (layerView.isMask) {
					if ( x >= 0){
						if (x <= layerView.rect.width) {
							if (y >= 0) {
								if (y <= layerView.rect.height) {
									Color c = layerView.texture.GetPixel ((int)x, (int)y);
									float alpha = c.a;
									// Alpha from 0.1 up counts as covered, and the first such
									// layer in list order wins.
									if (alpha >= 0.1f) {
										resultView = layerView;
										break;
									}
								}
							}
						}
					}


				}
			}
			return resultView;
		}

		public LayerView GetLayerWithNotTransparentPixelUnderPoint(Vector2 clickedPoint)
		{

			LayerView resultView = null;
			List<LayerView> views = LayerViewSet.instance.GetAllLayers ();
			LayerView layerView = null;
			for (int i = 0; i < views.Count; i++) {
				layerView = views [i];
				// Here the point is used directly as texture pixel coordinates, with no rect
				// offset. A point outside the current layer's texture ends the whole search with
				// null rather than trying the next layer.
				if (clickedPoint.x < 0 || clickedPoint.x >= layerView.texture.width ||
					clickedPoint.y < 0 || clickedPoint.y >= layerView.texture.height) {
					break;

				}
				Color c = layerView.texture.GetPixel ((int)clickedPoint.x, (int)clickedPoint.y);
				float alpha = c.a;
				if (alpha >= 0.1f) {
					resultView = layerView;
					break;
				}

			}
			return resultView;
		}



    }
}
