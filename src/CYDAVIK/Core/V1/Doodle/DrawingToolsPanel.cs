/*
 * Immediate-mode GUI panel that draws tool-container buttons above a draggable "Tools" window
 * holding tool buttons, two colour swatches and a swap button. A click only builds an input
 * command and passes it to Facade.instance.Run. The panel's fields change only when output
 * commands arrive through the HandleOC methods. Until a SelectToolContainerOC or SelectToolOC has
 * supplied its id list, the matching buttons are not drawn.
 */
using UnityEngine;
using System.Collections.Generic;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
	public class DrawingToolsPanel : MonoBehaviour, IMonoListener<SelectToolOC>, IMonoListener<SelectColorOC>, IMonoListener<SelectToolContainerOC>
	{
		[SerializeField]
		private List<Texture2D> m_toolsImages;

		
		[SerializeField]
		private Texture2D m_colorIcon;
		
		[SerializeField]
		private Texture2D m_swapColorIcon;
		
		[SerializeField]
		private Rect m_windowRect = new Rect(5, 50, 70, 300);
	
		public Color primaryColor { get; set;}
		public Color secondaryColor { get; set;}
		
		public int selectedToolContainerId { get; set;}
		public int activeToolId { get; set;}
		public List<int> toolIds { get; set;}
		public List<int> toolContainerIds { get; set;}

		
		/// <summary>
		/// colorIndex 0 sets the primary colour and any other index sets the secondary one.
		/// </summary>
		public float HandleOC(SelectColorOC command)
		{
		  if (command.colorIndex == 0)
			primaryColor = command.newColor;
		  else
			secondaryColor = command.newColor;
		  return 0;
		}
		
		public float HandleOC(SelectToolOC command)
		{
		  // With a null active tool, activeToolId and toolIds keep their previous values, so the
		  // old selection is still drawn.
		  if (command.activeTool == null)
		  {
			Debug.Log("DrawingToolsPanel HandleOC SelectToolOC get null activetool ");  
			return 0;
		  }
			
		  activeToolId = command.activeTool.id;
		  toolIds = command.toolIds;
		  return 0;
		}
		
		public float HandleOC(SelectToolContainerOC command)
		{
		  selectedToolContainerId = command.selectedToolContainer.id;
		  toolContainerIds = command.toolContainerIds;
		  return 0;
		}
		
		private void Awake()
		{
			// The secondary colour starts black, while primaryColor keeps the default Color value
			// (all channels 0) until a SelectColorOC arrives.
			secondaryColor = Color.black;
		}
		
		private void SelectToolContainer(int toolContainerId)
		{
		  SelectToolContainerIC command = new SelectToolContainerIC(toolContainerId);
		  Facade.instance.Run(command);
		  // The tool command is built after the container command has run, using activeToolId as
		  // it stands at that moment.
		  SelectToolIC command2 = new SelectToolIC(this.activeToolId);
		  Facade.instance.Run(command2);
		}
		
		private void DrawToolContainerSet()
		{
		  for (int i = 0; i < toolContainerIds.Count; ++i )
		  {
			GUI.color = toolContainerIds[i] == selectedToolContainerId ? Color.yellow : Color.white;
			// Container buttons form a row just above the window, 30 px apart: button i is at
			// window x + 30*i and at window y - 31.
			if (GUI.Button(new Rect(m_windowRect.x + i * 30, m_windowRect.y - 31, 30, 30), toolContainerIds[i].ToString()))
			  SelectToolContainer(toolContainerIds[i]);
		  }
		  GUI.color = Color.white;
		}
		
		
		void OnGUI()
		{
		  if (toolContainerIds != null)
		    DrawToolContainerSet();
		  // GUI.Window returns the rect after any drag, so storing it back keeps the window where
		  // the user moved it.
		  m_windowRect = GUI.Window(0, m_windowRect, DoMyWindow, "Tools");
		}
		
		private void SelectToolPressed(int i)
		{
		  SelectToolIC command = new SelectToolIC(toolIds[i]);
		  Facade.instance.Run(command);
		}
		
		
		
		void DoMyWindow(int windowID)
		{
			if (toolIds == null) return;
		
			int i = 0;
			for (i = 0; i < toolIds.Count; ++i)
			{
				// Tools are laid out two per row, in column i % 2 and row i / 2; for example i = 3
				// lands at (37, 57).
				GUI.color = toolIds[i] == activeToolId ? Color.blue: Color.white;
				Texture2D image = null;
				// Images are matched to tools by list position; a tool without an image shows its
				// id as text.
				if (i >= 0 && i < m_toolsImages.Count)
				  image = m_toolsImages[i];
				if (image != null)
				{
				  if (GUI.Button(new Rect(5 + 32 * (i % 2), 25 + 32 * (i / 2), 30, 30), image))
					SelectToolPressed(i);
				}
				else
				{
				  if (GUI.Button(new Rect(5 + 32 * (i % 2), 25 + 32 * (i / 2), 30, 30), this.toolIds[i].ToString()))
					SelectToolPressed(i);
				}
			}

			GUI.color = Color.white;
			
			// After the loop, i equals toolIds.Count, and adding 3 leaves a gap before the
			// swatches. With 4 tools, i becomes 7, the primary swatch sits at (37, 121), the
			// secondary at i = 8 sits at (5, 153), and the swap button at i = 10 sits at row 5, y
			// = 185.
			i += 3;

			
			GUI.color = primaryColor;
			if (GUI.Button(new Rect(5 + 32 * (i % 2), 25 + 32 * (i / 2), 30, 30), this.m_colorIcon))
			  SelectColor(0);
			++i;
			
			
			GUI.color = secondaryColor;
			if (GUI.Button(new Rect(5 + 32 * (i % 2), 25 + 32 * (i / 2), 30, 30), this.m_colorIcon))
			  SelectColor(1);
			GUI.color = Color.white;
			i += 2;

			
			// Unlike the other buttons, the swap button uses a fixed x of 20 instead of a column.
			if (GUI.Button(new Rect(20, 25 + 32 * (i / 2), 30, 30), this.m_swapColorIcon))
			  SwapColor();
			
		}
		
		void SwapColor()
		{

			SwapColorIC command = new SwapColorIC();
			Facade.instance.Run(command);
		}
		
		void SelectColor(int colorIndex)
		{
			// Each channel is a random integer from 0 to 255 divided by 256, so channels range
			// from 0 to 255/256 and alpha is always 1.
			Color newColor = new Color((float)UnityEngine.Random.Range(0, 256) / 256, (float)UnityEngine.Random.Range(0, 256) / 256, (float)UnityEngine.Random.Range(0, 256) / 256, 1f);
			SelectColorIC command = new SelectColorIC(colorIndex, newColor);
			Facade.instance.Run(command);
		}
		
		
		
	}

}
