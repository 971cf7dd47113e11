/*
 * Output command that carries the document an activity starts with; its Execute returns 0 without
 * touching the view, leaving any reaction to listeners such as SceneController.
 */
using UnityEngine;

namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
	public class StartActivityOC : OutputCommand
	{
		public StartActivityOC () {

		}

		public StartActivityOC ( Document document ) {
			this.document = document;
		}

		public Document document {get;set;}


		#region implemented abstract members of MonoMVCCommand
		protected override float Execute (View view)
		{
			return 0;
		} 
		#endregion
	}
}
