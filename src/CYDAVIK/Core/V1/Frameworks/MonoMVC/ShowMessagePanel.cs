/*
 * Message box driven by ShowMessageOC: each command stores its title and text and turns the box
 * on. The box stays drawn in the middle third of the screen until its ok button turns it off. A
 * message that arrives while the box is open replaces the one shown.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
	public class ShowMessagePanel : MonoBehaviour, IMonoListener<ShowMessageOC>
	{
		public Rect windowRect = new Rect(320, 50, 180, 300);
		private bool isEnable = false;
		
		public string Title {get;set;}
		public string Message {get;set;}
		
		
		#region ICommand_Listener_Implementation
		public float HandleOC(ShowMessageOC command)
		{
		  Title = command.title;
		  Message = command.message;
		  isEnable = true;
		  return 0f;
		}
		#endregion
		
		private void OnGUI()
		{
		  if (!isEnable) return;
		
		  windowRect = new Rect(Screen.width / 3, Screen.height/3, Screen.width / 3, Screen.height / 3);
		  GUI.Window(1148, windowRect, DoMyWindow, Title);
		}
		
		
		void DoMyWindow(int windowID)
		{
		  // A null message becomes an empty string before it reaches TextArea.
		  if (Message == null) Message = string.Empty;
		  GUI.TextArea(new Rect(5, 20, windowRect.width - 10, windowRect.height - 55), Message);
		  if (GUI.Button(new Rect(windowRect.width / 2 - 30, windowRect.height - 35, 60, 30), "ok"))
		  {
			isEnable = false;
		  }
		}
	}
}
