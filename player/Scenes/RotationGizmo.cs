// The RotationGizmo prefab stand-in (Resources "RotationGizmo", instantiated by RotationGizmo.Create): the
// gizmo's ring graphic, its thumb image and its inner circle.
using System.Reflection;
using CYDAVIK.Core.V1.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static partial class Scenes
    {
        [Prefab("RotationGizmo")]
        static GameObject RotationGizmoPrefab()
        {
            GameObject gizmo = Build.Obj("RotationGizmo", null, typeof(Image), typeof(RotationGizmo));
            typeof(RotationGizmo).GetField("m_gizmoGraphic", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(gizmo.GetComponent<RotationGizmo>(), gizmo.GetComponent<Image>());
            return gizmo;
        }
    }
}
