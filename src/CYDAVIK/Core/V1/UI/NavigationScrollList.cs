using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CYDAVIK.Core.V1.UI
{
    /// <summary>
    /// Layout class that contains, manage and arrange the itens with childControlSize and childForceExpand of the 
    /// <see cref="UnityEngine.UI.HorizontalLayoutGroup"/> and <see cref="UnityEngine.UI.VerticalLayoutGroup"/> disabled.
    /// </summary>
    [RequireComponent(typeof(RectTransform)), SelectionBase]
    public class NavigationScrollList : UIBehaviour, ICanvasElement, IPointerClickHandler, IScrollHandler, ILayoutGroup, ILayoutController
    {
        [Serializable]
        /// <summary>
        /// Event delegates triggered on scrolling list.
        /// </summary>
        public class ScrollListEvent : UnityEvent<int> { }

        [Serializable]
        /// <summary>
        /// Event delegates triggered on select item.
        /// </summary>
        public class SelectItemEvent : UnityEvent { }

        [Serializable]
        /// <summary>
        /// Event delegates triggered on select previous item.
        /// </summary>
        public class SelectPreviousItemEvent : UnityEvent { }

        [Serializable]
        /// <summary>
        /// Event delegates triggered on select next item.
        /// </summary>
        public class SelectNextItemEvent : UnityEvent { }

        public enum NavigationMode
        {
            CLAMPED,
            INFINITE
        }

        public enum Orientation
        {
            VERTICAL,
            HORIZONTAL
        }

        [SerializeField]
        private RectTransform m_Content;							// RectTransform to be controlled
        [SerializeField]
        private Orientation m_Orientation;                          // Orientation of the list
        [SerializeField]
        private NavigationMode m_NavigationMode = NavigationMode.CLAMPED; // Navigation Mode of the list (INFINITE or CLAMPED)
        [SerializeField]
        private Button m_previousButton;                            // Button used to select the previous item
        [SerializeField]
        private Button m_nextButton;                                // Button used to select the next item
        [SerializeField]
        private Button m_selectButton;                              // Button used to confirm the selected item
        [SerializeField]
        private RectTransform m_ItemSelected;                       // Actual item selected of the list
        [SerializeField]
        private int m_ItemSelectedIndex = 0;                        // Actual item selected index of the list

        [NonSerialized]
        private List<RectTransform> m_itensList = new List<RectTransform>(); // List of the itens contained in the list
        private bool m_reorderedChildren = false;                   // Bool stating if the itens were reordered
        private Vector2 m_ContentStartPosition = Vector2.zero;      // Initial position of the content
        private RectTransform m_ViewRect;                           // View Rect of the Scroll List
        protected DrivenRectTransformTracker m_Tracker;

        // Nav Mode Scroll Event
        [SerializeField]
        private SelectPreviousItemEvent m_OnPrevious = new SelectPreviousItemEvent();
        [SerializeField]
        private SelectNextItemEvent m_OnNext = new SelectNextItemEvent();
        [SerializeField]
        private SelectItemEvent m_OnSelect = new SelectItemEvent();
        [SerializeField]
        private ScrollListEvent m_OnChangeSelection = new ScrollListEvent();

        protected NavigationScrollList()
        { }

        #region Properties

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public Orientation orientation { get { return m_Orientation; } set { m_Orientation = value; } }
        public NavigationMode navigationMode { get { return m_NavigationMode; } set { m_NavigationMode = value; } }
        public Button previousButton { get { return m_previousButton; }
            set
            {
                if (m_previousButton)
                    m_previousButton.onClick.RemoveListener(PreviousButtonClicked);

                m_previousButton = value;

                if (m_previousButton && isActiveAndEnabled)
                    m_previousButton.onClick.AddListener(PreviousButtonClicked);
            }
        }
        public Button nextButton { get { return m_nextButton; }
            set
            {
                if (m_nextButton)
                    m_nextButton.onClick.RemoveListener(NextButtonClicked);

                m_nextButton = value;

                if (m_nextButton && isActiveAndEnabled)
                    m_nextButton.onClick.AddListener(NextButtonClicked);
            }
        }
        public Button selectButton { get { return m_selectButton; }
            set
            {
                if (m_selectButton)
                    m_selectButton.onClick.RemoveListener(SelectButtonClicked);

                m_selectButton = value;

                if (m_selectButton && isActiveAndEnabled)
                    m_selectButton.onClick.AddListener(SelectButtonClicked);
            }
        }
        protected List<RectTransform> itensList { get { return m_itensList; } }
        public RectTransform itemSelected { get { return m_ItemSelected; } }
        public int itemSelectedIndex { get { return m_ItemSelectedIndex; } set { m_ItemSelectedIndex = value; selectItem(m_ItemSelectedIndex); SetContentAnchoredPosition(); } }
        public SelectPreviousItemEvent onPrevious { get { return m_OnPrevious; } set { m_OnPrevious = value; } }
        public SelectNextItemEvent onNext { get { return m_OnNext; } set { m_OnNext = value; } }
        public SelectItemEvent onSelect { get { return m_OnSelect; } set { m_OnSelect = value; } }
        public ScrollListEvent onChangeSelection { get { return m_OnChangeSelection; } set { m_OnChangeSelection = value; } }

        protected RectTransform viewRect
        {
            get
            {
                if (m_ViewRect == null)
                    m_ViewRect = (RectTransform)transform;
                return m_ViewRect;
            }
        }

        #endregion

        public void LayoutComplete() { }

        public void GraphicUpdateComplete() { }

        // Calls the function that adds the children to the childrenList
        protected override void Awake()
        {
            addChildItens();
        }

        // Called after the initial setup, select the desired item
        protected override void Start()
        {
            selectItem(m_ItemSelectedIndex);
            Invoke("SetContentAnchoredPosition", 0.01f);
        }

        #region Initialize

        /// <summary>
        /// Initialize the Scroll List component.
        /// </summary>
        /// <param name="navigation">Mode of navigation (INFINITE or CLAMPED)</param>
        /// <param name="orientation">Orientation of the list (VERTICAL or HORIZONTAL)</param>
        /// <param name="previousButton">Button to select the previous item</param>
        /// <param name="nextButton">Button to select the next item</param>
        /// <param name="selectButton">Button to confirm the selected item</param>
        /// <param name="itemSelected">Index of the item selected by default</param>
        public void Initialize(NavigationMode navigation, Orientation orientation, Button previousButton,
            Button nextButton, Button selectButton, int itemSelected)
        {
            m_Orientation = orientation;
            m_NavigationMode = navigation;
            this.previousButton = previousButton;
            this.nextButton = nextButton;
            this.selectButton = selectButton;
            m_ItemSelectedIndex = itemSelected;

            addChildItens();
            selectItem(m_ItemSelectedIndex);
            SetContentAnchoredPosition();
        }

        #endregion

        #region Element Management

        /// <summary>
        /// Go through the content getting the childs and adding to the list if they are active and not set to ignore layout.
        /// </summary>
        protected void addChildItens()
        {
            // Clear the current children list
            m_itensList.Clear();

            // Go through all children with RectTransform components
            for (int i = 0; i < m_Content.childCount; i++)
            {
                RectTransform child = m_Content.GetChild(i) as RectTransform;
                if (child == null)
                    continue;

                ILayoutIgnorer ignore = child.GetComponent(typeof(ILayoutIgnorer)) as ILayoutIgnorer;
                if (child.gameObject.activeInHierarchy)
                {
                    if (ignore == null || !ignore.ignoreLayout)
                    {
                        m_itensList.Add(child);
                    }
                }
            }
        }
        #endregion

        #region Event Management

        #region UIBehaviour Events and Inherited Methods

        // Called when the component is enabled.
        protected override void OnEnable()
        {
            base.OnEnable();

            // Set the buttons up
            if (m_previousButton)
                m_previousButton.onClick.AddListener(PreviousButtonClicked);

            if (m_nextButton)
                m_nextButton.onClick.AddListener(NextButtonClicked);

            if (m_selectButton)
                m_selectButton.onClick.AddListener(SelectButtonClicked);

            CanvasUpdateRegistry.RegisterCanvasElementForLayoutRebuild(this);

            m_Tracker.Clear();
        }

        // Called when the component is disabled.
        protected override void OnDisable()
        {
            CanvasUpdateRegistry.UnRegisterCanvasElementForRebuild(this);

            // Remove the button events incase they were changed
            if (m_previousButton)
                m_previousButton.onClick.RemoveListener(PreviousButtonClicked);

            if (m_nextButton)
                m_nextButton.onClick.RemoveListener(NextButtonClicked);

            if (m_selectButton)
                m_selectButton.onClick.RemoveListener(SelectButtonClicked);

            m_reorderedChildren = false;

            base.OnDisable();
        }

        public override bool IsActive() { return base.IsActive() && m_Content != null; }

        #endregion

        private void EnsureChildrenReorder()
        {
            // Rebuild Canvas
            if (!m_reorderedChildren && !CanvasUpdateRegistry.IsRebuildingLayout())
                Canvas.ForceUpdateCanvases();
        }

        /// <summary>
        /// Called every time there is a mouse click on the list.
        /// </summary>
        /// <remarks>
        /// Virtual method that is called by the ExecuteEvents class that contains events for clicking.
        /// </remarks>
        public virtual void OnPointerClick(PointerEventData eventData) { }

        /// <summary>
        /// Layout the Scroll List Horinzotally
        /// </summary>
        public virtual void SetLayoutHorizontal() { }

        /// <summary>
        /// Layout the Scroll List Vertically
        /// </summary>
        public virtual void SetLayoutVertical() { }

        /// <summary>
        /// Handles mouse scroll events.
        /// </summary>
        public virtual void OnScroll(PointerEventData data)
        {        
            if (!IsActive())
                return;
        }

        public virtual void Rebuild(CanvasUpdate executing)
        {
            if (executing == CanvasUpdate.PostLayout)
                m_reorderedChildren = true;
        }

        /// <summary>
        /// Set the anchored position to place the items in the scroll list
        /// </summary>
        protected virtual void SetContentAnchoredPosition()
        {
            if (m_ItemSelected == null)
                return;

            if (m_Orientation == Orientation.HORIZONTAL)
            {
                float horizontalShift = -(m_ItemSelected.anchoredPosition.x + m_ContentStartPosition.x - m_ItemSelected.rect.width * m_ItemSelected.pivot.x);
                Vector2 anchoredPos = new Vector2(m_ContentStartPosition.x + horizontalShift, m_Content.anchoredPosition.y);
                m_Content.anchoredPosition = anchoredPos;
            }
            else
            {
                float verticalShift = -(m_ItemSelected.anchoredPosition.y + m_ContentStartPosition.y - m_ItemSelected.rect.height * m_ItemSelected.pivot.y);
                Vector2 anchoredPos = new Vector2(m_Content.anchoredPosition.x, m_ContentStartPosition.y + verticalShift);
                m_Content.anchoredPosition = anchoredPos;
            }
        }

        #region Button Functions

        // Select the previous Item
        public virtual void PreviousButtonClicked()
        {
            m_ItemSelectedIndex--;
            if (m_ItemSelectedIndex < 0)
            {
                if (m_NavigationMode == NavigationMode.INFINITE)
                    m_ItemSelectedIndex = m_itensList.Count - 1;
                else
                    m_ItemSelectedIndex = 0;
            }

            selectItem(m_ItemSelectedIndex);

            SetContentAnchoredPosition();
            onPrevious.Invoke();
        }

        // Select the next Item
        void NextButtonClicked()
        {
            m_ItemSelectedIndex++;
            if (m_ItemSelectedIndex >= m_itensList.Count)
            {
                if (m_NavigationMode == NavigationMode.INFINITE)
                    m_ItemSelectedIndex = 0;
                else
                    m_ItemSelectedIndex = m_itensList.Count - 1;
            }

            selectItem(m_ItemSelectedIndex);

            SetContentAnchoredPosition();
            onNext.Invoke();
        }

        // Click on currently selected item
        void SelectButtonClicked()
        {
            if (indexOf(m_ItemSelected) < 0)
            {
                return;
            }

            selectItem(indexOf(m_ItemSelected));
            onSelect.Invoke();
        }

        #endregion
        #region Public External Functions

        /// <summary>
        /// Select a visible item of the scroll list
        /// </summary>
        /// <param name="itemObject">The item object to select</param>
        public void selectItem(RectTransform itemObject)
        {
            if (indexOf(itemObject) < 0)
            {
                return;
            }

            selectItem(indexOf(itemObject));
        }

        /// <summary>
        /// Select an item of the scroll list from its index
        /// </summary>
        /// <param name="itemNum">The Item position number. (First position is 0)</param>
        public void selectItem(int itemNum)
        {
            if (itemNum < 0 || itemNum >= m_itensList.Count)
                return;

            RectTransform newObject = m_itensList.GetRange(itemNum, 1)[0];
            bool changed = newObject != m_ItemSelected;
            m_ItemSelected = newObject;
            if (changed)
                onChangeSelection.Invoke(itemNum);
        }

        /// <summary>
        /// Checks for the position of a RectTransform on the list of itens
        /// </summary>
        /// <param name="itemObject"> Item object to find in the list </param>
        /// <returns>The position number of the RectTransform on the item list</returns>
        public int indexOf(RectTransform itemObject)
        {
            return m_itensList.IndexOf(itemObject);
        }

        public void AddItem(RectTransform newItem)
        {
            m_itensList.Add(newItem);
            newItem.parent = m_Content;
            SetContentAnchoredPosition();
        }

        public void AddItemAtPosition(RectTransform newItem, int pos)
        {
            m_itensList.Insert(pos, newItem);
            newItem.parent = m_Content;
            if (pos + 1 < m_itensList.Count)
                newItem.SetSiblingIndex(m_itensList[pos + 1].GetSiblingIndex());

            if (m_ItemSelected)
                m_ItemSelectedIndex = indexOf(m_ItemSelected);

            SetContentAnchoredPosition();
        }

        public void RemoveItem(RectTransform itemToRemove)
        {
            int removedIndex = indexOf(itemToRemove);
            m_itensList.Remove(itemToRemove);
            itemToRemove.parent = null;
            if (itemToRemove == m_ItemSelected)
            {
                m_ItemSelected = null;
                selectItem(Mathf.Min(removedIndex, m_itensList.Count - 1));
            }

            if (m_ItemSelected)
                m_ItemSelectedIndex = indexOf(m_ItemSelected);

            SetContentAnchoredPosition();
        }

        public void RemoveItem(int indexToRemove)
        {
            RemoveItem(m_itensList[indexToRemove]);
        }

        #endregion

        #region Interface Functions

        // Call by the CanvasElementRebuildRegistry when a canvas element is going to be rendered
        Transform ICanvasElement.transform { get { return transform; } }

        // Determine if this element is not active and valid
        bool ICanvasElement.IsDestroyed() { return IsDestroyed(); }

        #endregion

        #endregion
    }
}
