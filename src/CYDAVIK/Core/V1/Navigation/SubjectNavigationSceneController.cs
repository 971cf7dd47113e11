/*
 * Sets up the navigation screen and defines the data types behind it. The scene controller
 * installs a fresh NavigationModel, runs a command to load the navigation document from streaming
 * assets and another to show its state, and offers a debug button that reloads the document. The
 * serialized types map JSON keys onto properties through AlternativeName attributes. A
 * NavigationDocument holds grade labels, a tree of NavigationNode menu entries, page descriptions
 * and a separately filled ActivityPage of activity buttons. BuilNewCurrentState combines that data
 * with the selected menu indexes and a page index into a NavigationDocumentState, which
 * NavigationViewBuilder draws.
 */
using UnityEngine;
using System.Collections.Generic;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;



namespace CYDAVIK.Core.V1.Navigation
{
    /// <summary>
    /// Class to configure application. All services and controllers should be selected there.
    /// </summary>
	public class SubjectNavigationSceneController : SceneController
	{
		public SubjectNavigationSceneController () {
		}

		void Awake()
		{
			Init ();
		}

		// Use this for initialization
		void Start () 
        {
            // The model is installed before the load and show commands are run.
            Facade.instance.SetNewModel(NavigationModel.Test_Create());
            Facade.instance.Run(new LoadNavigationDocumentIC(DocumentFolderType.STREAMING_ASSETS, "jsonfromserver_forparse"));
            Facade.instance.Run(new ShowNavigationDocumentStateIC());

		}

        void OnGUI()
        {
            // Immediate-mode button at screen centre, drawn on every GUI pass. Pressing it reloads
            // the same document but does not run the show command again.
            if (GUI.Button(new Rect(Screen.width/2, Screen.height/2, 70, 25 ), "load 2"))
            {
                Facade.instance.Run(new LoadNavigationDocumentIC(DocumentFolderType.STREAMING_ASSETS, "jsonfromserver_forparse"));
            }    
        }
	}



    #region Model

    [AlternativeChildrenName("this")]
    public class ActivityButtonContainer : SerializableContainer<ActivityButtonInfo>
    {
        public ActivityButtonContainer()
        {
        }

        /// <summary>
        /// Returns each distinct subCategory once, in first-seen order, by checking every name
        /// gathered so far. For example, math, art, math gives [math, art]. A null subCategory is
        /// kept as one entry, like any other value.
        /// </summary>
        public List<string> GetAllSubCategorynames()
        {
            List<string> subCategoryNames = new List<string>();
            foreach (SerializableObject obj in children.Values)
            {
                ActivityButtonInfo info = obj as ActivityButtonInfo;
                bool alreadyHaveName = false;
                foreach (string name in subCategoryNames)
                {
                    if (info.subCategory == name)
                    {
                        alreadyHaveName = true;
                        break;
                    }
                }
                if (!alreadyHaveName)
                {
                    subCategoryNames.Add(info.subCategory);
                }
            }
            return subCategoryNames;
        }
    }

    public class ActivityButtonInfo : SerializableObject
    {
        public ActivityButtonInfo()
        {
        }

        public string icon { get;set; }

        [AlternativeName("icontext")]
        public string iconText { get; set; }

        public string url { get; set; }

        public string type { get; set; }

        public string sound { get; set; }

        public string subCategory { get; set; }
    }

    public class ActivityPage : SerializableObject
    {
        public ActivityPage()
        {
        }

        [AlternativeName("activity_ids")]
        public List<int> elementIds { get; set; }

        [AlternativeName("activity_info")]
        public ActivityButtonContainer activityContainer { get; set; }

        public List<string> GetAllSubCategorynames()
        {
            // Throws if activityContainer has not been set.
            return activityContainer.GetAllSubCategorynames();
        }
    }

    public class NavigationDocument : CYDAVIK.Core.V1.Frameworks.MonoMVC.Document
    {
        public NavigationDocument()
        {
        }

        public int numberOfActivityBunntonInRow { get; set; }

        public int numberOfActivityBunntonInCollumn { get; set; }

        [AlternativeName("navigation_grade_level_info")]
        public List<string> navigationGradeLevelInfo { get; set; }

        [AlternativeName("navigation_nodes")]
        public NavigationNode rootNode { get; set; }

        [AlternativeName("page_files")]
        public NavigationNodeDecriptionContainer navigationNodeDecriptionContainer { get; set; }

        /// <summary>
        /// Not read from the big JSON. NavigationDocumentLoader fills it from the small file after
        /// the rest of the document is parsed.
        /// </summary>
        [NoSerialization]
        public ActivityPage currentActivityPage { get; set; }

        /// <summary>
        /// navigationGradeLevelInfo, rootNode and currentActivityPage must all be set. Zero grid
        /// sizes are replaced in the document itself by 2 per row and 4 per column, and a null
        /// menuIndexes becomes [0,0]. A non-null menuIndexes is stored in the state as given,
        /// without a copy.
        /// </summary>
        public NavigationDocumentState BuilNewCurrentState(List<int> menuIndexes, int pageIndex)
        {
            if(numberOfActivityBunntonInRow == 0)
            {
                numberOfActivityBunntonInRow = 2;
            }
            if (numberOfActivityBunntonInCollumn == 0)
            {
                numberOfActivityBunntonInCollumn = 4;
            }

            if (menuIndexes == null)
            {
                menuIndexes = new List<int>() { 0, 0 };
            }

            NavigationDocumentState state = new NavigationDocumentState();
            state.selectedCategoryButtonIndexes = menuIndexes;
            state.currentPageIndex = pageIndex;

            NavigationNode cycleNode = rootNode;

            List<CatedoryNavigationButton> categoryButtonNames = new List<CatedoryNavigationButton>();

            state.categoryButtonNames = categoryButtonNames;

            int gradeLevelIndex = 0;
            foreach (var navigationGradeInfo in navigationGradeLevelInfo)
            {
                // Grade buttons go on row 0, with column and id equal to their position in the
                // list.
                categoryButtonNames.Add(new CatedoryNavigationButton(gradeLevelIndex, 0, gradeLevelIndex, navigationGradeInfo));
                gradeLevelIndex++;
            }

            int subjections = 0;
            foreach (NavigationNode menuElement in cycleNode.children.Values)
            {
                // Subject buttons go on row 1, and their ids continue after the grade buttons:
                // with 3 grades, the first subject gets id 3. The text is the part of the label
                // after its last underscore, so "g1_math" gives "math", and a label without
                // underscores is kept whole.
                string[] tmpName = menuElement.label.Split(new char[] { '_' });
                string subjectName = tmpName[tmpName.Length - 1];
                categoryButtonNames.Add(new CatedoryNavigationButton(gradeLevelIndex, 1, subjections, subjectName));
                subjections++;
                gradeLevelIndex++;
            }

            int numberOfButtonOnPage = numberOfActivityBunntonInRow * numberOfActivityBunntonInCollumn;
            // This is the ceiling of count divided by buttons per page. At 8 per page, 10
            // activities give 1 + 1 = 2 pages, 16 give 2, and 0 give 0.
            state.pageCount = currentActivityPage.activityContainer.count / numberOfButtonOnPage + ((currentActivityPage.activityContainer.count % numberOfButtonOnPage) == 0 ? 0 : 1);

            // With 8 buttons per page, page 2 starts at activity index 16.
            int firstActivityIndex = pageIndex * numberOfButtonOnPage;

            state.activityButtons = new List<ActivityNavigationButton>();

            for (int i = 0; i < numberOfButtonOnPage; i++)
            {
                // The loop stops at the first index that yields no ActivityButtonInfo, so the last
                // page can hold fewer buttons.
                ActivityButtonInfo btnInfo = currentActivityPage.activityContainer.GetElementByIndex(firstActivityIndex + i) as ActivityButtonInfo;
                if (btnInfo == null)
                {
                    break;
                }

                ActivityNavigationButton button = new ActivityNavigationButton();
                button.text = btnInfo.iconText;
                button.imageName = btnInfo.icon;
                // Buttons fill row by row, with numberOfActivityBunntonInRow columns per row. With
                // 2 columns, i = 5 gives row 2, col 1.
                button.row = i / numberOfActivityBunntonInRow;
                button.col = i % numberOfActivityBunntonInRow;
                state.activityButtons.Add(button);
            }
            return state;
        }

    }



    public class NavigationModel : CYDAVIK.Core.V1.Frameworks.MonoMVC.Model
    {
        public NavigationModel() : base()
        {
        }

        /// <summary>
        /// Gets the typed navigation document.
        /// </summary>
        /// <returns>The NavigationDocument.</returns>
        public NavigationDocument GetNavigationDocument()
        {
            return activeDocument as NavigationDocument;
        }

        /// <summary>
        /// Returns a model with no document attached; a document is set later when one is loaded.
        /// </summary>
        public static NavigationModel Test_Create()
        {
            NavigationModel model = new NavigationModel();
            return model;
        }

        public override System.Type GetRecomendedDocumentType()
        {
            return typeof(NavigationDocument); ;
        }
    }



    /// <summary>
    /// Menu tree node, read from a JSON array or object; its children are stored under
    /// "child_nodes".
    /// </summary>
    [AlternativeChildrenName("child_nodes")]
    [AllowRootAsArray]
    public class NavigationNode : SerializableObject
    {
        public NavigationNode()
        {
        }

        [AlternativeName("navigation_node_id")]
        public int navigationNodeId { get; set; }

        [AlternativeName("navigation_node_label")]
        public string label { get; set; }

        [AlternativeName("navigation_node_key")]
        public string key { get; set; }

        [AlternativeName("navigation_node_parent_id")]
        public int parentId { get; set; }

        [AlternativeName("navigation_node_sequence")]
        public int sequence { get; set; }

        [AlternativeName("navigation_node_depth")]
        public int depth { get; set; }

        [AlternativeName("navigation_id")]
        public int navigationId { get; set; }

        [AlternativeName("page_id")]
        public int pageId { get; set; }

        /// <summary>
        /// Returns null when no child has the id and also when the child has another type. An error
        /// is logged only in the second case.
        /// </summary>
        public NavigationNode GetNoideById(int id)
        {
            SerializableObject obj = GetChildById(id);
            if (obj == null)
            {
                return null;
            }

            if (obj is NavigationNode)
            {
                return obj as NavigationNode;
            }
            else
            {
                Debug.LogError("Type Error in keeper " + this.GetType().Name + " child type must be derived from " + typeof(NavigationNode) + " but child type is" + obj.GetType().Name);
                return null;
            }
        }

        /// <summary>
        /// Rejects anything that is not a NavigationNode and logs an error, so the tree contains
        /// only nodes.
        /// </summary>
        public override void Add(SerializableObject serializableObject)
        {
            if (!(serializableObject is NavigationNode))
            {
                Debug.LogError("Can't Add to keeper " + this.GetType().Name +
                                " wrong child type + " + typeof(NavigationNode) + " only derived types allowed");
                return;
            }
            AddToChildren(serializableObject);
        }
    }

    public class NavigationNodeDecription : SerializableObject
    {
        public NavigationNodeDecription()
        {
        }

        [AlternativeName("page_id")]
        public int pageId { get; set; }

        [AlternativeName("page_name")]
        public string pageName { get; set; }

        public string url { get; set; }

        public string hash { get; set; }
    }

    [AlternativeChildrenName("this")]
    public class NavigationNodeDecriptionContainer : SerializableContainer<NavigationNodeDecription>
    {
        public NavigationNodeDecriptionContainer()
        {
        }

        /// <summary>
        /// Adds every object whatever its type; the type check does not prevent the add.
        /// </summary>
        public override void Add(SerializableObject serializableObject)
        {
            if (!(serializableObject is NavigationNodeDecription))
            {
                // hit occurs if navigationNode decriptionContanier parses page that contains not only images;
            }
            AddToChildren(serializableObject);
        }
    }

    #endregion //Model



    #region Document
    /// <summary>
    /// Layout slot for one activity button. BuilNewCurrentState sets row, col, text and imageName
    /// on it, but not image.
    /// </summary>
    public class ActivityNavigationButton : SerializableObject
    {
        public ActivityNavigationButton()
        {
        }

        public int row { get; set; }

        public int col { get; set; }

        public string imageName { get; set; }

        public Texture2D image { get; set; }

        public string text { get; set; }
    }

    public class CatedoryNavigationButton : SerializableObject
    {
        public CatedoryNavigationButton()
        {
        }

        /// <summary>
        /// id is the inherited identifier. For subject buttons it continues after the grade
        /// buttons, so it can differ from col.
        /// </summary>
        public CatedoryNavigationButton(int id,  int row, int col, string text)
        {
            this.id = id;
            this.text = text;
            this.row = row;
            this.col = col;
        }

        public int row { get; set; }

        public int col { get; set; }

        public string text { get; set; }
    }

    /// <summary>
    /// Snapshot of what the navigation screen shows; NavigationViewBuilder reads it in HandleOC.
    /// </summary>
    public class NavigationDocumentState : SerializableObject
    {
        public NavigationDocumentState()
        {
        }

        public int headerId { get; set; }

        public int currentPageIndex { get; set; }

        public int pageCount { get; set; }

        public List<CatedoryNavigationButton> categoryButtonNames { get; set; }

        /// <summary>
        /// Holds one selected column per category row, indexed by row. CategoryButtonView replaces
        /// one entry in a copy when a button is pressed.
        /// </summary>
        public List<int> selectedCategoryButtonIndexes { get; set; }

        public List<ActivityNavigationButton> activityButtons { get; set; }
    }

    #endregion

}
