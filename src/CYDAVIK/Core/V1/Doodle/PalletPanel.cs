/*
 * Full-height window on the right edge that draws one tinted swatch per colour in the palette from
 * the last SelectPaletteOC. Clicking a swatch sets ActiveColorId on the palette object directly
 * and sends that colour as the primary colour (index 0) in a SelectColorIC.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
	public class PalletPanel : MonoBehaviour, IMonoListener<SelectPaletteOC>
	{
		private Rect m_windowRect = new Rect(320, 50, 75, 300);
		
		
		[SerializeField]
		private Texture2D m_colorIcon;
		
		public ColorInfoContainer Palette{get;set;}
		
		#region ICommand_Listener_Implementation
		public float HandleOC(SelectPaletteOC command)
		{
			this.Palette = command.palette;
			
			return 0;
		}
		#endregion
		
		private void OnGUI()
		{
			m_windowRect = new Rect(Screen.width - 75, 0, 75, Screen.height);
			GUI.Window(1749, m_windowRect, DoMyWindow, "Palette");
		}
		
		
		void DoMyWindow(int windowID)
		{
			if (Palette == null) return;
				
			int i = 0;
			foreach (ColorInfo cc in Palette.children.Values)
			{
				
				
				GUI.color = cc.color;
				// GUI.color set on the line above tints the icon with the swatch's own colour.
				if (GUI.Button(new Rect(5, 25 + 32*i, 30, 30), this.m_colorIcon))
				{
				  Palette.ActiveColorId = cc.id;
				  SelectColorIC command = new SelectColorIC(0, cc.color);
				  Facade.instance.Run(command);
				}
				// The active colour's id label is drawn in blue; because ActiveColorId is set
				// during the click, the highlight moves in the same pass.
				GUI.color = cc.id == Palette.ActiveColorId ? Color.blue : Color.white;
				GUI.Label(new Rect(45, 25 + 32*i, 30, 30), cc.id.ToString());
				++i;
			}
			
			GUI.color = Color.white;
		}
	}

}
