// The subject navigation prototype scene stand-in (SubjectNavigationScene): the scene controller and the MonoMVC
// View with the navigation view builder and the message panel; the category (grade row and subject row, plain and
// selected) and activity button templates, each a button wired to its view's HandlePress as the prefabs would have
// it, with the "text" label the view binds; the container, the arrows and the page-button templates.
using System.Collections.Generic;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using CYDAVIK.Core.V1.Navigation;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Player
{
    public static partial class Scenes
    {
        [Scene("SubjectNavigationScene")]
        static void SubjectNavigationScene()
        {
            Transform templates = Templates();
            var categories = new List<GameObject> { NavigationButton<CategoryButtonView>("GradeButton", templates), NavigationButton<CategoryButtonView>("SubjectButton", templates) };
            var selected = new List<GameObject> { NavigationButton<CategoryButtonView>("SelectedGradeButton", templates), NavigationButton<CategoryButtonView>("SelectedSubjectButton", templates) };
            GameObject activity = NavigationButton<ActivityButtonView>("ActivityButton", templates);
            Transform view = Build.Obj("View", Build.Obj("Canvas", null, typeof(Canvas)).transform, typeof(View)).transform;
            Build.Obj("SceneController", view, typeof(SubjectNavigationSceneController));
            Add(typeof(NavigationViewBuilder), Build.Obj("NavigationViewBuilder", view),
                "categoryButtonsPrefabs", categories, "categoryButtonsSelectedPrefabs", selected, "activityButtonPrefabs", activity);
            Build.Obj("ShowMessagePanel", view, typeof(ShowMessagePanel));
        }

        static GameObject NavigationButton<T>(string name, Transform parent) where T : BindedObject
        {
            GameObject button = Build.Obj(name, parent, typeof(Image), typeof(Button), typeof(T));
            Build.Obj("text", button.transform, typeof(Text));
            var press = (UnityAction)System.Delegate.CreateDelegate(typeof(UnityAction), button.GetComponent<T>(), "HandlePress");
            button.GetComponent<Button>().onClick.AddListener(press);
            return button;
        }
    }
}
