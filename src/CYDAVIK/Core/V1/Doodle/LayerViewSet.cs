/*
 * Scene-wide registry of LayerView objects, reached through the static instance that is set in
 * Awake and cleared in OnDestroy. It keeps the views in insertion order and finds, adds and
 * deletes them by LayerView.id. It tracks the active layer id from SelectLayerOC so callers can
 * read, clear or replace the active layer's texture. It also copies the drawing mode from each
 * SelectDrawingModeOC onto the layer that command names.
 */
using UnityEngine;

using System.Collections.Generic;

using CYDAVIK.Core.V1.Frameworks.MonoMVC;



namespace CYDAVIK.Core.V1.Doodle
{
    public class LayerViewSet : MonoBehaviour, IMonoListener<SelectLayerOC>, IMonoListener<SelectDrawingModeOC>
	{
        public static LayerViewSet instance
        {
            get;
            private set;
        }

		void Awake(){
			// Whichever LayerViewSet wakes last owns instance, so a second one in the scene
			// replaces the first.
			instance = this;
			this.layers = new List<LayerView>();

		}

        public int activeLayerId{
			get;
			set;
		}

        public List<LayerView> layers{

            get;
            set;
        }

        public float HandleOC(SelectLayerOC command)
        {
            // The selected index is stored as an id and later matched against LayerView.id, not
            // used as a list position.
            this.activeLayerId = command.selectedLayerIndex;
            return 0f;
        }

        public float HandleOC(SelectDrawingModeOC command)
        {
			LayerView layerView = GetLayerViewById (command.layerId);
			// An unknown id is logged and the command is otherwise ignored.
			if (layerView == null) {
				Debug.LogError ("LayerWith id = " + command.layerId + " not found");
				Debug.LogError ("This error may occurs by several reasons:");
				Debug.LogError ("1 you have two script LayerViewSet on scene ");
				Debug.LogError ("2 you have unsyncronied view and model ");

				return 0f;
			}
			layerView.drawingMode = command.drawingMode;
            return 0f;
        }


        public void ClearAllLayers()
        {
            foreach (LayerView lv in this.layers)
            {

                // DestroyObject defers destruction to the end of the frame, unlike the
                // DestroyImmediate call in DeleteLayerById.
                Object.DestroyObject(lv.gameObject);

            }
            this.layers.Clear();
        }

        void OnDestroy()
        {
            ClearAllLayers();
            instance = null;
        }


        public void AddLayer(LayerView layer)
        {
            this.layers.Add(layer);
        }

        public void DeleteLayerById(int deleteLayerId)
        {
            foreach (LayerView lv in this.layers)
            {
                if (lv.id == deleteLayerId)
                {
                    // Removing an item inside the foreach works only because the method returns
                    // right after; going on with the loop would throw.
                    layers.Remove(lv);
                    DestroyImmediate(lv.gameObject);
                    return;
                }
            }

        }

        public LayerView GetLayerViewById(int layerId)
        {
            foreach (LayerView lv in this.layers)
            {
                if (lv.id == layerId)
                {
                    return lv;
                }
            }

            return null;
        }

        public List<LayerView> GetAllLayers()
        {

			// Returns the live list, so callers see later additions and removals and can change
			// its contents.
			return layers;
		}

		public Texture2D GetActiveTexture(){
			LayerView lv = GetLayerViewById (activeLayerId);
			if (lv == null) {
				return null;
			}
			return lv.texture;
		}

		public LayerView GetActiveLayerView(){
			LayerView lv = GetLayerViewById (activeLayerId);

			return lv;
		}


		public void ClearActiveLayerTexture(){
			Texture2D tex = GetActiveTexture ();
			if (tex != null) {
				// Fills the active texture with transparent black, and does nothing when no active
				// layer exists.
				Drawing.FillTextureOneColor(tex, new Color32(0,0,0,0));
			}
		}

		public void SetActiveTexture(Texture2D newTex){
			// Unlike GetActiveTexture, this method has no null check, so activeLayerId must match
			// a view.
			LayerView lv = GetLayerViewById (activeLayerId);


			lv.SetTexture (newTex);
		}

    }
}
