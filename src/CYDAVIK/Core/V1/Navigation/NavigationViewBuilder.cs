/*
 * Rebuilds the navigation screen whenever a ShowNavigationDocumentStateOC arrives. It destroys the
 * previous buttons under the container and instantiates category and activity buttons from prefabs
 * at grid positions. Each button is bound to its model object, and the page arrows are shown or
 * hidden for the current page.
 */
using UnityEngine;
using System.Collections.Generic;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Navigation
{
	public class NavigationViewBuilder : ViewBuilder, IMonoListener<ShowNavigationDocumentStateOC>
	{
        /// <summary>
        /// These lists are indexed by category row, so both need an entry for every row the state
        /// uses.
        /// </summary>
        [SerializeField]
        List<GameObject> categoryButtonsPrefabs;
        [SerializeField]
        List<GameObject> categoryButtonsSelectedPrefabs;
        [SerializeField]
        GameObject activityButtonPrefabs;
        [SerializeField]
        GameObject circleButtonPagePrefabs;
        [SerializeField]
        GameObject circleButtonPageCurrentPrefabs;
        [SerializeField]
        GameObject arrowLeft;
        [SerializeField]
        GameObject arrowRight;

        [SerializeField]
        GameObject container;

		public NavigationViewBuilder() : base()
		{
		}
        public float HandleOC(ShowNavigationDocumentStateOC command)
        {
            NavigationDocumentState state = command.documentState;
            // Every object under the container that carries a BindedObject is removed before
            // rebuilding. Unity destroys them at the end of the frame, so for that frame they
            // coexist with the new buttons.
            foreach (BindedObject oldButton in container.GetComponentsInChildren<BindedObject>())
            {
                Destroy(oldButton.gameObject);
            }

            BuildHeader(state.headerId);
            BuildCategoryButtons(state.categoryButtonNames, state.selectedCategoryButtonIndexes);
            BuildActivtyButtons(state.activityButtons);
            BuildPageButtons(state.currentPageIndex, state.pageCount);
            AdjustArrow(state.currentPageIndex, state.pageCount); 
            return 0; 
        }

        void BuildHeader(int headerId)
        {
        }

        void BuildCategoryButtons(List<CatedoryNavigationButton> categoryButtonNames, List<int> selectedCategoryButtonIndexes)
        {
            float verticalInterval = 35;
            float horizontalInterval = 170;
            foreach (var btnModel in categoryButtonNames)
            {
                // selectedCategoryButtonIndexes holds one selected column per row, so it needs an
                // entry for every row that appears.
                bool isSelected = selectedCategoryButtonIndexes[btnModel.row] == btnModel.col;

                GameObject prefab = isSelected ? categoryButtonsSelectedPrefabs[btnModel.row] : categoryButtonsPrefabs[btnModel.row];

                GameObject button = GameObject.Instantiate(prefab);
                button.transform.SetParent(container.transform);
                // Rows step down by 35 and columns step right by 170. For example, row 1, col 2
                // lands at (340, -35).
                button.transform.localPosition = new Vector3(btnModel.col * horizontalInterval, -btnModel.row * verticalInterval, 0);

                CategoryButtonView btnView = button.GetComponent<CategoryButtonView>();
                if(btnView != null)
                {
                    btnView.InitViewByModelObject(btnModel);
                    btnView.row = btnModel.row;
                    btnView.col = btnModel.col;
                    // The same list object is shared by all buttons; CategoryButtonView copies it
                    // before changing it.
                    btnView.selectedIndexes = selectedCategoryButtonIndexes;
                }
            }

        }

        void BuildActivtyButtons(List<ActivityNavigationButton> activityButtons)
        {
            float verticalInterval = 170;
            float horizontalInterval = 170;
            foreach (var btnModel in activityButtons)
            {
                GameObject button = GameObject.Instantiate(activityButtonPrefabs);
                button.transform.SetParent(container.transform);
                // Unlike category rows, activity rows step up by 170. For example, row 2, col 1
                // lands at (170, 340).
                button.transform.localPosition = new Vector3(btnModel.col * horizontalInterval, btnModel.row * verticalInterval, 0);

                ActivityButtonView btnView = button.GetComponent<ActivityButtonView>();
                // The activity prefab must carry an ActivityButtonView, since the component is
                // used here without a null check.
                btnView.InitViewByModelObject(btnModel);
            }

        }

        void BuildPageButtons(int currentPageNumber, int maxPageNumber)
        {
            
        }

        void AdjustArrow(int currentPageIndex, int maxPageNumber)
        {
            // The left arrow is hidden only on page 0. The right arrow shows while a later page
            // exists: 3 pages at index 2 hides it, and 0 pages at index 0 hides both arrows.
            arrowLeft.SetActive(currentPageIndex != 0);
            arrowRight.SetActive(currentPageIndex < maxPageNumber - 1);
        }
	}
}
