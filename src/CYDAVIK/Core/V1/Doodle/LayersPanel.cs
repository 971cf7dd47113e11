/*
 * Window in the lower half of the right edge that lists layers from the last UpdateLayersListOC.
 * Each layer row has select, visibility, merge-down and delete buttons, and each button sends its
 * command through Facade.instance.Run. The highlighted row follows activeLayerId, which both
 * SelectLayerOC and UpdateLayersListOC overwrite.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
	public class LayersPanel : MonoBehaviour, IMonoListener<SelectLayerOC>, IMonoListener<UpdateLayersListOC>
	{
		public int activeLayerId { get; set;}
	    private LayerContainer layerContainer {get; set;}

		private Rect m_windowRect = new Rect(320, 50, 180, 300);
		Vector2 m_scrollPosition = Vector2.zero;
		
		public float HandleOC(SelectLayerOC command)
		{
			// Rows are highlighted by comparing this value with layer.id, so selectedLayerIndex
			// must carry a layer id.
			this.activeLayerId = command.selectedLayerIndex;
			return 0;
		}
		
		public float HandleOC(UpdateLayersListOC command)
		{
			this.activeLayerId = command.selectedLayerIndex;
			this.layerContainer = command.layerContainer;
			return 0;
		}

		void OnGUI()
		{
			// The rect is rebuilt on every pass, below the area where HistoryPanel places its
			// window.
			m_windowRect = new Rect(Screen.width - 180, Screen.height / 2, 180, Screen.height/2);
			GUI.Window(1305, m_windowRect, DoMyWindow, "Layers");
		}
		
		void DoMyWindow(int windowID)
		{
			if (GUI.Button(new Rect(5, 15, 55, 30), "add"))
			{
				AddLayerIC command = new AddLayerIC();
				Facade.instance.Run(command);
			}
			
			ShowLayerList();
		}

		private void ShowLayerList()
		{
			if (layerContainer == null || layerContainer.count == 0) return;
		
			m_scrollPosition = GUI.BeginScrollView(new Rect(5, 45, m_windowRect.width - 10, m_windowRect.height - 80), m_scrollPosition, new Rect(0, 0, m_windowRect.width - 35, 32 * layerContainer.count));
			int i = 0;
			// Rows follow the enumeration order of children.Values.
			foreach(Layer layer in layerContainer.children.Values)  
			{
				GUI.color = layer.id == activeLayerId ? Color.yellow : Color.white;
				// Measured from the right edge of the window, V is at width-90, M at width-65 and
				// X at width-40. The name button fills the space to their left.
				if (GUI.Button(new Rect(1, (32 * i), m_windowRect.width- 15 - 75, 30), layer.ToString()))
				{
				  SelectLayerIC command = new SelectLayerIC(layer.id);
				  Facade.instance.Run(command);
				}
				
				if (GUI.Button(new Rect(m_windowRect.width- 15 - 50, (32 * i), 25, 30), "M"))
				{
				  MergeDownLayerIC command2 = new MergeDownLayerIC(layer.id);
				  Facade.instance.Run(command2);
				  // Stopping after a merge or delete avoids enumerating further after a command
				  // that changes the layer set. The loop exits before EndScrollView, so the scroll
				  // view is still closed, and the full list is drawn again on the next GUI pass.
				  break;
				}
				
				if (GUI.Button(new Rect(m_windowRect.width- 15 - 75, (32 * i), 25, 30), "V"))
				{
				  // Sending the opposite of isHided toggles the layer's visibility.
				  ChangeLayerVisibilityIC command = new ChangeLayerVisibilityIC(layer.id, !layer.isHided);
				  Facade.instance.Run(command);
				}
				
				if (GUI.Button(new Rect(m_windowRect.width- 15 - 25, (32 * i), 25, 30), "X"))
				{
				  DeleteLayerIC command = new DeleteLayerIC(layer.id);
				  Facade.instance.Run(command);
				  break;
				}
				
				
				++i;
			}
			GUI.EndScrollView();
			
			
			GUI.color = Color.white;
			if (GUI.Button(new Rect(5,  (m_windowRect.height - 30), (m_windowRect.width - 10), 30), "Collapse All"))
			{
			}
		}
	}

}
