// The dot-to-dot example scene stand-in (DotToDotDrawingExampleScene): the drawing activity's objects with the
// dot-to-dot scene controller, view builder and drawing controller, the dots' container they share, and the
// dot and helper-circle templates the view builder instantiates.
using CYDAVIK.Core.V1.Doodle.DotToDotExample;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static partial class Scenes
    {
        [Scene("DotToDotDrawingExampleScene")]
        static void DotToDotDrawingExampleScene()
        {
            Transform templates = Templates();
            GameObject dot = Build.Obj("Dot", templates, typeof(Image));
            Build.Obj("Number", dot.transform, typeof(Text));
            GameObject circle = Build.Obj("DotCircle", templates, typeof(Image));
            GameObject dots = new GameObject("DotViewContainer", typeof(RectTransform));
            Transform view = DoodleView(typeof(DotToDotSceneController), typeof(DotToDotViewBuilder), typeof(DotToDotDrawingController),
                new object[] { "m_dotPrefab", dot, "m_dotCirclePrefab", circle, "m_dotViewContainer", dots },
                new object[] { "m_dotViewContainer", dots });
            dots.transform.SetParent(view.Find("ViewBuilder"), false);
        }
    }
}
