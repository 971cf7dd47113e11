/*
 * Output command that signals the end of an activity; its Execute returns 0 without touching the
 * view.
 */
namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
	public class EndActivityOC : OutputCommand
	{
		public EndActivityOC () {
		}

		#region implemented abstract members of MonoMVCCommand
		protected override float Execute (View view)
		{
			return 0;
		} 
		#endregion
	}
}
