/*
 * Holds layers and orders them by zOrder. It finds the nearest layer below or above a given one,
 * inserts a layer directly above another by shifting the higher layers up, and disposes layers
 * when cleared. Clone copies every layer and keeps its id.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
	public class LayerContainer : SerializableContainer< Layer >
	{
		public LayerContainer()
			: base()
		{

		}
		
		override public SerializableObject Clone()
		{
			LayerContainer newContainer = new LayerContainer();
			foreach (var child in children.Values)
			{
				Layer chld = child as Layer;
				SerializableObject cloneObj = chld.Clone();
				cloneObj.id = chld.id;
				newContainer.Add(cloneObj);
			}
			return newContainer;
		}
		
		/// <summary>
		/// Returns the layer with the highest zOrder still lower than the given layer's, or null
		/// for the bottom layer. For example, with orders 0, 2 and 5, asking below 5 returns the
		/// layer at 2.
		/// </summary>
		public Layer GetLayerBelow( int layerAboveId )
		{
			Layer layerAbove = GetById( layerAboveId );
			int aboveZorder = layerAbove.zOrder;
			
			float minOrder = float.MinValue;
			Layer newLayer = null;
			foreach (var child in children.Values)
			{
				Layer chld = child as Layer;
				if ( chld.zOrder < aboveZorder && minOrder < chld.zOrder )
				{
					newLayer = chld;
					minOrder = chld.zOrder;
				}
			}
			return newLayer;
		}
		
		/// <summary>
		/// Mirror of GetLayerBelow: returns the lowest zOrder greater than the given layer's, or
		/// null for the top layer.
		/// </summary>
		public Layer GetLayerAbove( int layerBellowId )
		{
			Layer layerBellow = GetById( layerBellowId );
			int bellowZorder = layerBellow.zOrder;
			
			float maxOrder = float.MaxValue;
			Layer newLayer = null;
			foreach (var child in children.Values)
			{
				Layer chld = child as Layer;
				if ( chld.zOrder > bellowZorder && maxOrder > chld.zOrder )
				{
					newLayer = chld;
					maxOrder = chld.zOrder;
				}
			}
			return newLayer;
		}
		
		/// <summary>
		/// Prefers the layer below and falls back to the one above. It returns null only when no
		/// other layer has a different zOrder.
		/// </summary>
		public Layer GetLayerBelowOrAbove( int centerLayerId )
		{
			Layer newLayer = GetLayerBelow( centerLayerId );
			if ( newLayer == null )
			{
				newLayer = GetLayerAbove( centerLayerId );
			}
			return newLayer;
		}
		
		/// <summary>
		/// Every layer above the selected one moves up by one, so the new layer can take
		/// selectedZ+1 without a clash. For example, orders 0, 1, 2 with selected 1 become 0, 1, 3,
		/// and the new layer gets 2.
		/// </summary>
		public void InsertLayerAboveLayer( Layer newLayer, int selectedLayerId )
		{
			if ( children.Count == 0 )
			{
				newLayer.zOrder = 0;
				this.Add( (SerializableObject) newLayer );
				return;
			}
			Layer selectedLayer = GetById( selectedLayerId );
			foreach (var child in children.Values)
			{
				Layer chld = child as Layer;
				if ( chld.zOrder <= selectedLayer.zOrder )
				{
					continue;
				}
				chld.zOrder++;
			}
			newLayer.zOrder = selectedLayer.zOrder + 1;
			this.Add( (SerializableObject) newLayer );
		}

		public void Clear()
		{
			// Each layer is disposed before the children are removed, so owned textures are
			// destroyed while they are still referenced.
			foreach (Layer chld in children.Values)
			{
				chld.Dispose();
			}
			this.ClearChildren();
		}
	}
}
