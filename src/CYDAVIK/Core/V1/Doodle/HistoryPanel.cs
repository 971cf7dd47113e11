/*
 * Draws undo and redo buttons and, outside simple mode, a window listing the command history
 * received through UpdateHistoryOC. Buttons only send UndoIC, RedoIC or ClearHistoryIC through
 * Facade.instance.Run. The list and its highlighted entry change only when a new UpdateHistoryOC
 * arrives.
 */
using UnityEngine;
using System.Collections.Generic;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
	public class HistoryPanel : MonoBehaviour, IMonoListener<UpdateHistoryOC>
	{
		[SerializeField]
		private Texture2D m_undoIcon;
		[SerializeField]
		private Texture2D m_redoIcon;

		private int commandPointer { get; set;}
		private List<InputCommand> history { get; set;}

		[SerializeField]
		private bool m_isSimpleMode;
		
		private Rect m_windowRect = new Rect(320, 50, 180, 300);
		Vector2 m_scrollPosition = Vector2.zero;
		
		void OnGUI()
		{
		  // Simple mode draws the two buttons straight onto the screen, with no window and no
		  // history list.
		  if (m_isSimpleMode)
		  {
			if (GUI.Button(new Rect(60, 15, 55, 30), m_undoIcon))
			{
			  UndoIC command = new UndoIC();
			  Facade.instance.Run(command);
			}

			if (GUI.Button(new Rect(115, 15, 55, 30), m_redoIcon))
			{
				RedoIC command = new RedoIC();
				Facade.instance.Run(command);
			}
			return;
		  }

		  // The rect is rebuilt on every pass and pinned to the right edge and top half of the
		  // screen, so the window cannot be dragged.
		  this.m_windowRect = new Rect(Screen.width - 180, 0, 180, Screen.height / 2);
		  GUI.Window(3035, this.m_windowRect, DoMyWindow, "History");
	
		}
		
		void DoMyWindow(int windowID)
		{
			if (GUI.Button(new Rect(60, 15, 55, 30), m_undoIcon))
			{
			  UndoIC command = new UndoIC();
			  Facade.instance.Run(command);
			}

			if (GUI.Button(new Rect(115, 15, 55, 30), m_redoIcon))
			{
				RedoIC command = new RedoIC();
				Facade.instance.Run(command);
				
			}
			
			Test_UnsaveHistoryOutput();
		}
		
		
		
		 #region ICommand_Listener_Implementation
		public float HandleOC(UpdateHistoryOC command)
		{
			commandPointer = command.historyPointer;
			history = command.history;
			return 0f;
		}
		#endregion


		private void Test_UnsaveHistoryOutput()
		{
			if (history == null || history.Count == 0) return;
			
			
			// The content height is 32 px per entry, so the scroll range grows with the history
			// length.
			this.m_scrollPosition = GUI.BeginScrollView(new Rect(5, 45, m_windowRect.width - 10, m_windowRect.height - 80), m_scrollPosition, new Rect(0, 0, m_windowRect.width - 35, 32 * history.Count));
			int i = 0;

			// The newest entry is drawn first: history is walked from its end while i counts rows
			// from the top. With 3 entries, index 2 is at y 0 and index 0 is at y 64.
			for (int input_i = history.Count-1; input_i>=0; input_i-- )
			{
				InputCommand input = history[input_i];
				// The entry at the history pointer is highlighted in yellow.
				GUI.color = input_i == this.commandPointer ? Color.yellow : Color.white;
				if (GUI.Button(new Rect(1,(32*i++), m_windowRect.width- 15, 30), input.ToString()))
				{
				}
			}
			GUI.EndScrollView();
			
			
			GUI.color = Color.white;
			// The clear button is outside the scroll view and takes the window's bottom 30 px.
			if (GUI.Button(new Rect(5,  (m_windowRect.height - 30), (m_windowRect.width - 10), 30), "clear history"))
			{
				ClearHistoryIC command = new ClearHistoryIC();
				Facade.instance.Run(command);
				
			}
		}
		
		
	}

}
