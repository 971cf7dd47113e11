// The paint-by-number example scene stand-in (PaintByExampleScene): the drawing activity's objects with the
// paint-by scene controller, view builder and drawing controller, and the number-label template.
using System.Collections.Generic;
using CYDAVIK.Core.V1.Doodle.PaintByExample;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static partial class Scenes
    {
        [Scene("PaintByExampleScene")]
        static void PaintByExampleScene()
        {
            GameObject number = Build.Obj("Number", Templates(), typeof(Text));
            DoodleView(typeof(PaintBySceneController), typeof(PaintByViewBuilder), typeof(PaintByDrawingController),
                new object[] { "m_numberPrefab", number, "m_numbers", new List<GameObject>() });
        }
    }
}
