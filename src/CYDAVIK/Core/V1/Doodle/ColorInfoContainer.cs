/*
 * A SerializableContainer of ColorInfo palette entries, plus the id of the colour currently marked
 * active.
 */
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using UnityEngine;

namespace CYDAVIK.Core.V1.Doodle
{
    public class ColorInfoContainer : SerializableContainer<ColorInfo>
    {
        public ColorInfoContainer()
        {
        }

        public int ActiveColorId { get; set; }
    }
}
