// The table forms and subject navigation scenes as the user drives them.
using System.Collections.Generic;
using System.Linq;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using CYDAVIK.Core.V1.Navigation;
using CYDAVIK.Core.V1.TableFromsExamples;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

namespace Tests
{
    public class ActivityViewTests
    {
        /// <summary>
        /// Lets one second of game time pass after each command before the scene is checked.
        /// </summary>
        static void Run(InputCommand command)
        {
            Facade.instance.Run(command);
            Host.RunSeconds(1);
        }

        [Fact]
        public void TablesAreShownInTurnWithSingleOrMultipleChoiceRows()
        {
            Engine.Start("QuestionCardExampleScene");
            Host.RunSeconds(2);
            string rows = "Canvas/View/TableViewBuilder/table_1_First table/answer_";
            // In single-choice mode the second tap clears the first. Answer_N is entry N of
            // currectAnswers, so tapping 1 then 2 leaves only entry 2 selected.
            foreach (int row in new[] { 1, 2 })
            {
                HostInput.Tap(rows + row + "/image");
                Host.RunFrames(3);
            }
            Assert.Equal(new[] { false, false, true, false }, TableViewBuilder.instance.currectAnswers.Select(r => r.isSelected));
            TableViewBuilder.instance.isMultiChioseAllowed = true;
            // With multiple choice allowed, entry 1 is selected alongside entry 2.
            HostInput.Tap(rows + "1/image");
            Host.RunFrames(3);
            Assert.Equal(new[] { false, true, true, false }, TableViewBuilder.instance.currectAnswers.Select(r => r.isSelected));

            // Two Next taps show tables 2 and 3. The third tap finds no table and shows the
            // message, while table 3 stays the current one.
            foreach (string button in new[] { "Canvas/Next", "Canvas/Next", "Canvas/Next" })
            {
                HostInput.Tap(button);
                Host.RunSeconds(2);
            }
            Assert.Contains("TextArea \"No Table\" = \"This is a last table of 3)\"", HostInput.Screen());
            HostInput.Tap("Canvas/Previous");
            Host.RunSeconds(2);
            Assert.NotNull(GameObject.Find("Canvas/View/TableViewBuilder/table_2_Second table"));

            // rows are laid from the first marker to the last in their order, whatever their ids
            var table = new Table(7, 20);
            table.Add(new Row(5));
            table.Add(new Row(9));
            Facade.instance.PlayCallBackOutputCommand(new List<OutputCommand> { new ShowTableOC(table) });
            Host.RunSeconds(2);
            // Rows with ids 5 and 9 are laid out at y 100 and -100, in the order they were added.
            Assert.Equal(new[] { 100f, -100f }, TableViewBuilder.instance.currectAnswers.Select(r => r.transform.localPosition.y));
        }

        [Fact]
        public void SubjectMenuSelectsTheTappedGradeAndSubjectAndPagesTheActivities()
        {
            Engine.Start("SubjectNavigationScene");
            Host.RunSeconds(2);
            string menu = "Canvas/View/NavigationViewBuilder/";
            System.Func<string, string> selected = name => GameObject.Find(menu + "Container/Selected" + name + "(Clone)/text").GetComponent<Text>().text;
            // The first grade and subject start out selected, with 8 activity buttons and a right
            // arrow for a further page.
            Assert.Equal(("PreK", "Math"), (selected("GradeButton"), selected("SubjectButton")));
            Assert.Equal(8, GameObject.Find(menu + "Container").GetComponentsInChildren<ActivityButtonView>().Length);
            Assert.NotNull(GameObject.Find(menu + "ArrowRight"));

            HostInput.Tap(menu + "Container/GradeButton(Clone)#2");
            Host.RunSeconds(1);
            HostInput.Tap(menu + "Container/SubjectButton(Clone)");
            Host.RunSeconds(1);
            Assert.Equal(("Grade 1", "Reading"), (selected("GradeButton"), selected("SubjectButton")));
            // Row 0 holds the three grade buttons.
            Assert.Equal(3, GameObject.Find(menu + "Container").GetComponentsInChildren<CategoryButtonView>().Count(b => b.row == 0));

            Run(new ShowNavigationDocumentStateIC(new List<int> { 2, 1 }, 1)); // the last page holds the other two
            Assert.Equal(2, GameObject.Find(menu + "Container").GetComponentsInChildren<ActivityButtonView>().Length);
            // The last page has no right arrow.
            Assert.Null(GameObject.Find(menu + "ArrowRight"));
        }
    }
}
