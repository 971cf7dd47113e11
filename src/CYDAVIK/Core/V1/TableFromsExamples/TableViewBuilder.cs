/*
 * Builds a table view from a Table model when a ShowTableOC command arrives. The previous table
 * and its answer rows are destroyed, a card prefab is instantiated under this transform, and each
 * child of the model becomes a row prefab placed evenly between two marker transforms inside the
 * card. The card, its markers and the created rows are kept in fields between commands, so each
 * command replaces what the previous one built.
 */
using System.Collections.Generic;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using UnityEngine;
using UnityEngine.UI;

namespace CYDAVIK.Core.V1.TableFromsExamples
{
    public  class TableViewBuilder : ViewBuilder, IMonoListener<ShowTableOC>
    {
        /// <summary>
        /// Assigned only in Awake; the property does no scene lookup, so it returns null until this
        /// component has awoken.
        /// </summary>
        private static TableViewBuilder m_instance;

        [SerializeField]
        protected TableController m_tableController;

        public static TableViewBuilder instance
        {
            get
            {
                return m_instance;
            }
        }
        private GameObject m_currentTable;

        private Transform m_currentFirstRow;

        private Transform m_currentLastRow;




        private void Awake()
        {
            TableViewBuilder.m_instance = this;
        }

        public bool isMultiChioseAllowed { get; set; }

        public TableView tableView { get; set; }

        public List<TableRowView> currectAnswers { get; set; }

        /// <summary>
        /// Old objects are cleared before the new card is built. Answers are built only when the
        /// card was instantiated and the model's count is nonzero, because BuildAnswer parents its
        /// rows to m_currentTable. Always returns 0.
        /// </summary>
        public float HandleOC(ShowTableOC command)
        {
            var qustionTableModel = command.questionCard;
            ClearPrevQuestion();
            ClearAllAnswerView();
            BuildOnlyCard(qustionTableModel);
            if (m_currentTable != null && qustionTableModel.count != 0)
            {
                BuildAnswer(qustionTableModel);
            }

            return 0;
        }

        private void ClearPrevQuestion()
        {

            if (m_currentTable != null)
            {
                UnityEngine.Object.DestroyObject(m_currentTable);
            }

            m_currentFirstRow = null;
            m_currentLastRow = null;



        }

        private void ClearAllAnswerView()
        {

            // Rows are destroyed and the list is replaced with a fresh empty one, which
            // BuildAnswer relies on being non-null.
            if (currectAnswers != null)
            {
                foreach (var item in currectAnswers)
                {

                    UnityEngine.Object.DestroyObject(item.gameObject);
                }
            }

            currectAnswers = new List<TableRowView>();


        }

        /// <summary>
        /// Spaces rows linearly from the first marker to the last in the card's local space; for
        /// example, first (0,0,0), last (0,-300,0) and count 4 put index 1 at 0 + 1*(0,-300,0)/3 =
        /// (0,-100,0).
        /// </summary>
        private Vector3 DetectAnswerPosition(int answerIndex, int answerCount)
        {

            if (m_currentFirstRow == null)
            {
                Debug.LogError("You try detect answer postion but marker object not found in card markerNane = 'answer_fist'");
                return Vector3.zero;
            }
            if (m_currentLastRow == null)
            {
                Debug.LogError("You try detect answer postion but marker object not found in card markerNane = 'answer_last'");
                return Vector3.zero;
            }

            // With zero or one row, the division by count-1 is avoided and the midpoint of the two
            // markers is used instead.
            if (answerCount <= 1)
            {
                Debug.LogError("Only One Answer in question card");
                return m_currentFirstRow.localPosition + (m_currentLastRow.localPosition - m_currentFirstRow.localPosition) / 2;
            }
            return m_currentFirstRow.localPosition + (answerIndex) * (m_currentLastRow.localPosition - m_currentFirstRow.localPosition) / ((answerCount - 1));
        }

        private GameObject BuildOnlyCard(Table card)
        {
            // When the prototype is missing, this returns null without assigning m_currentTable.
            var cardPrefub = ProtoViewFactory.instance.GetProtoById(card.protoId);
            if (cardPrefub == null)
            {
                Debug.LogError("try buil QuestionCard but proto not found protoId=" + card.protoId);
                return null;
            }
            m_currentTable = Object.Instantiate(cardPrefub.gameObject);
            m_currentTable.name = "table_" + card.id + "_" + card.name;
            m_currentTable.transform.SetParent(transform);
            m_currentTable.transform.localPosition = Vector3.zero;
            m_currentTable.transform.localScale = Vector3.one;

            // The markers are searched two levels deep under the card and may be null, in which
            // case DetectAnswerPosition returns zero.
            m_currentFirstRow = m_currentTable.transform.FindInTwoLevelChild("answer_first");
            m_currentLastRow = m_currentTable.transform.FindInTwoLevelChild("answer_last");

            if (card.children.Count > 0)
            {
                if (m_currentFirstRow == null || m_currentLastRow == null)
                {
                    Debug.LogError("Card has answer variant but not fined answer but m_currentFirstAnswer==null|| m_currentLastAnswer==nul ");

                }

            }
            // TableView is added at runtime rather than taken from the prefab, and is exposed
            // through tableView.
            tableView = m_currentTable.AddComponent<TableView>();
            tableView.InitViewByModelObject(card, null, true);
            return m_currentTable;

        }

        private void BuildAnswer(Table card)
        {
            // Row prototypes are looked up under the negated card protoId, so a card with protoId
            // 5 uses prototype -5 for its rows.
            var protoAnswer = ProtoViewFactory.instance.GetProtoById(-card.protoId);
            if (protoAnswer == null)
            {
                Debug.LogError("try buil answer in QuestionCard but proto answer  not found protoId=" + card.protoId);
                return;
            }


            int rowIndex = 0;
            foreach (var item in card.children.Values)
            {
                var answerCardGo = Object.Instantiate(protoAnswer.gameObject);
                var tableRow = answerCardGo.AddComponent<TableRowView>();

                currectAnswers.Add(tableRow);
                answerCardGo.transform.SetParent(m_currentTable.transform);
                // Post-increment gives the rows indices 0, 1, 2 in dictionary enumeration order,
                // spaced by card.count rather than by the number of children iterated.
                answerCardGo.transform.localPosition = DetectAnswerPosition(rowIndex++, card.count);
                tableRow.InitViewByModelObject(item, null, true);

                tableRow.InitPropertyBySelfChildObject();
                //SubscribeButton
                tableRow.SubcribeButons(null, null, true);

                answerCardGo.name = "answer_" + item.id;

            }



        }

    }
}
