/*
 * Category button that, when pressed, requests the navigation state with its own column selected
 * in its row.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using System.Collections.Generic;

namespace CYDAVIK.Core.V1.Navigation
{
	public class CategoryButtonView : BindedObject
	{
		public CategoryButtonView()
		{

		}

        public int row { get; set; }
        public int col { get; set; }
        public List<int> selectedIndexes { get; set; }

		/// <summary>
		/// Do not rename because may be changed in editor 
		/// </summary>
		public void HandlePress()
		{
            // The list is copied because the builder hands every button the same list. For
            // example, [0,0] with row 1 and col 2 sends [0,2]. row must be less than the list's
            // count.
            List<int> indexes = new List<int>(selectedIndexes);
            indexes[row] = col;
            Facade.instance.Run(new ShowNavigationDocumentStateIC(indexes));
		}
	}
}
