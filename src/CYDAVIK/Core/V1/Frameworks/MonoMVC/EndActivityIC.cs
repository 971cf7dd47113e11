/*
 * Input command that ends the activity: it takes the model's end-of-document output commands and
 * appends EndActivityOC, so the activity end is issued after them.
 */
using System.Collections.Generic;

namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
	public class EndActivityIC : InputCommand
	{
		public EndActivityIC () {
		}

		#region implemented abstract members of MonoMVCCommand
		
		public override string ToString ()
		{
			return string.Format ("{0}", GetType().Name);
		}
		
		protected override List<OutputCommand> Execute (Model modelBase)
		{
			var commands = modelBase.GetEndDocumentCommands();
			commands.Add (new EndActivityOC());
			return commands;
		} 
		#endregion
	}
}
