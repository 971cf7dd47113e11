/*
 * One dot of a dot-to-dot picture: its id from the base type and a position that becomes the dot
 * view's local position.
 */
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using UnityEngine;

namespace CYDAVIK.Core.V1.Doodle.DotToDotExample
{
    public class DotInfo : SerializableObject
    {
        public DotInfo()
        {
        }

        public DotInfo(int id, Vector2 position)
        {
            this.id = id;
            // The Vector2 argument widens implicitly to a Vector3 with z set to zero.
            this.position = position;
        }

        public Vector3 position
        {
            get;
            set;
        }
    }
}
