/*
 * One answer row in the table view, holding optional text, input, toggle and image widgets.
 * Clicking toggles its selection. When multiple choice is off, every other row in
 * TableViewBuilder's list is deselected first. Select recolors whichever widgets are present.
 */
namespace CYDAVIK.Core.V1.TableFromsExamples
{
    using System.Collections.Generic;
    using CYDAVIK.Core.V1.Frameworks.MonoMVC;
    using UnityEngine;
    using UnityEngine.UI;

    public class TableRowView : BindedObject
    {
        public bool isSelected { get; set; }

        public Text text { get; set; }

        public Toggle boolUserInput { get; set; }

        public ToggleGroup boolUserInputGroup { get; set; }

        public InputField intUserInput { get; set; }

        public InputField textUserInput { get; set; }

        public Image image { get; set; }

        public void HandleSelectAnswerClick()
        {
            List<TableRowView> list = TableViewBuilder.instance.currectAnswers;
            // In single-choice mode, only this row can end up selected. Other rows are cleared
            // before this one toggles.
            if (!TableViewBuilder.instance.isMultiChioseAllowed)
            {
                foreach (TableRowView item in list)
                {
                    if (item != this)
                    {
                        item.Select(false);
                    }
                }
            }
            // Toggles the row, so clicking a row that is already selected deselects it, leaving no
            // row selected.
            Select(!isSelected);
        }

        /// <summary>
        /// Image button handler that forwards to the same selection logic as the answer click.
        /// </summary>
        public void __binded_handler_button_image()
        {
            HandleSelectAnswerClick();
        }

        /// <summary>
        /// Each widget is optional, and null widgets are skipped. Selected means red text and
        /// image; unselected means white.
        /// </summary>
        public void Select(bool isSelected)
        {
            this.isSelected = isSelected;
            if (text != null)
            {
                text.color = (isSelected ? Color.red : Color.white);
            }
            if (textUserInput != null)
            {
                ColorBlock colorBlock = textUserInput.colors;
                // The input field's normal color becomes red or black and its highlight yellow or
                // gray. The block is copied, changed and assigned back.
                colorBlock.highlightedColor = (isSelected ? Color.yellow : Color.gray);
                colorBlock.normalColor = (isSelected ? Color.red : Color.black);
                textUserInput.colors = colorBlock;
            }
            if (image != null)
            {
                image.color = (isSelected ? Color.red : Color.white);
            }
        }
    }
}
