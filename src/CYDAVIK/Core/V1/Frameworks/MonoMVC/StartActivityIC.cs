/*
 * Input command that starts the activity, emitting StartActivityOC for the model's active document
 * first and then the document's start commands, so views see the activity start before any
 * document content.
 */
using System.Collections.Generic;

namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
	public class StartActivityIC : InputCommand
	{
		public StartActivityIC () {

		}

		#region implemented abstract members of MonoMVCCommand
		
		public override string ToString ()
		{
			return string.Format ("{0}", GetType().Name);
		}
		
		protected override List<OutputCommand> Execute (Model modelBase)
		{
			List<OutputCommand> commands = new List<OutputCommand>();
			commands.Add (new StartActivityOC( modelBase.activeDocument));
			commands.AddRange (modelBase.GetStartDocumentCommands ());
			return commands;
		} 
		#endregion
	}
}
