/*
 * Output command that puts a new texture on one layer view. Execute finds the view by id in
 * LayerViewSet, then applies the texture sub-rectangle, the document rectangle and the texture in
 * that order, so SetTexture sees both rectangles when it builds the sprite.
 */
using UnityEngine;


using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    public class UpdateLayerTextureOC : OutputCommand
    {

        public UpdateLayerTextureOC(){

        }

		/// <summary>
		/// Without a textureRect, the property stays an empty Rect, which LayerView.SetTexture
		/// reads as the whole texture.
		/// </summary>
		public UpdateLayerTextureOC(int layerId, Texture2D texture, Rect rect, int tick =0) : base(tick)
        {
            this.texture = texture;
            this.layerId = layerId;
			this.rect = rect;
        }

		public UpdateLayerTextureOC(int layerId, Texture2D texture, Rect rect, Rect textureRect, int tick =0) : base(tick)
		{
			this.texture = texture;
			this.layerId = layerId;
			this.rect = rect;
			this.textureRect =textureRect;
		}

        public int layerId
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


        public override string ToString ()
        {
            return string.Format("{0}:{1}",this.GetType().Name, this.layerId);
        }


        protected override float Execute (View view)
        {
            // The id must match a view in LayerViewSet, because GetLayerViewById returns null
            // otherwise.
            LayerView layerView = LayerViewSet.instance.GetLayerViewById(this.layerId);
			layerView.name = layerView.name;
			layerView.SetTextureRect (this.textureRect);
            layerView.SetRect(this.rect);
            layerView.SetTexture(this.texture);
            // Resets localPosition to zero after SetRect has placed the view from the rect, so the
            // view ends at its parent's origin whatever rect was given.
            layerView.transform.localPosition = Vector3.zero;

            return 0f;
        }
    }
}
