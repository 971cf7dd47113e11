/*
 * A text label on the canvas with a position, a rect, a colour (black by default) and a hidden
 * flag.
 */
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using UnityEngine;

namespace CYDAVIK.Core.V1.Doodle
{
    public class Label : SerializableObject
    {
        public Label()
        {
            color = Color.black;
        }

        /// <summary>
        /// The Vector2 position is stored in a Vector3, so z becomes 0.
        /// </summary>
        public Label(string text, Vector2 position)
        {
            color = Color.black;
            this.text = text;
            this.position = position;
        }

        public string text { get; set; }
        public Vector3 position { get; set; }
        public Rect rect { get; set; }
        public Color color { get; set; }

        public bool isHided { get; set; }

        /// <summary>
        /// Builds a new Label that copies the text, hidden flag, colour, rect, position and name.
        /// </summary>
        public override SerializableObject Clone()
        {
            return new Label
            {
                text = text,
                isHided = isHided,
                color = color,
                rect = rect,
                position = position,
                name = name
            };
        }
    }
}
