// The TestGizmo scene stand-in (the test scene of the drag-to-rotate script): an overlay canvas with the
// EventSystem and the "Gizmo" image that TestGizmo turns as it is dragged around its centre.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    public static partial class Scenes
    {
        [Scene("TestGizmo")]
        static void TestGizmoScene()
        {
            Build.Add<EventSystem>("EventSystem");
            GameObject canvas = Build.Obj("Canvas", null, typeof(Canvas));
            Build.Obj("Gizmo", canvas.transform, typeof(Image), typeof(TestGizmo));
        }
    }
}
