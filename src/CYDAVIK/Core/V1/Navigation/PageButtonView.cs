using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Navigation
{
	public class PageButtonView : BindedObject
	{
		public PageButtonView()
		{

		}

        public int row { get; set; }
        public int col { get; set; }

		/// <summary>
		/// Do not rename because may be changed in editor 
		/// </summary>
		public void HandlePress()
		{
            Facade.instance.Run(new OpenActivityIC(this.id));
		}
	}
}
