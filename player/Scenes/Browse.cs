// The video browser's scene stand-in ("Browse"): BrowseController with its transition settings on "Canvas", the
// "BackgroundImage", the "Mask" its zoom plays on, the "Scroll View" whose "Viewport/Content" gets the tiles, the
// scroll shadow's Animator, the favourites tutorial, the back button (also the back key), and a button per
// category ("CategoryN Button" holding the "CategoryN" image that flies between the scenes, with its pop-in).
using BribeRex.Scene.V1;
using BribeRex.Utility.V1;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static partial class Scenes
    {
        [Scene("Browse", BehindCheck = true)]
        static void Browse()
        {
            GameObject canvas = Build.Obj("Canvas", null, typeof(Canvas), typeof(CanvasScaler));
            BrowseController browse = canvas.AddComponent<BrowseController>();
            browse.m_scrollRect = ScrollView(canvas.transform);
            browse.m_scrollRect.onValueChanged.AddListener(browse.ScrollControlValueChanged);
            Build.Fill(browse, 1);
            Transitions(canvas);
            browse.m_favoritesTutorial.SetActive(false);
            Build.Add<Image>("BackgroundImage", canvas.transform);
            Build.Obj("Mask", canvas.transform, typeof(Animation));
            Clicked(Build.Add<DefaultButton>("BackButton", canvas.transform), browse.OnBackButton).m_handleBack = true;
            browse.m_buttonPopInControllers = new MainMenuAnimalPopIn[4];
            for (int i = 0; i < 4; i++)
            {
                int category = i;
                DefaultButton button = Clicked(Build.Add<DefaultButton>("Category" + i + " Button", canvas.transform), () => browse.SelectCategory(category));
                Build.Add<Image>("Category" + i, button.transform);
                MainMenuAnimalPopIn popIn = button.gameObject.AddComponent<MainMenuAnimalPopIn>();
                popIn.enabled = false;
                popIn.m_animationDone.AddListener(browse.OnButtonPopInDone);
                browse.m_buttonPopInControllers[i] = popIn;
            }
        }

        /// <summary>The scene's transition settings on its root canvas, with the scene's camera.</summary>
        static TransitionSettings Transitions(GameObject canvas)
        {
            TransitionSettings settings = canvas.AddComponent<TransitionSettings>();
            settings.m_root = canvas;
            settings.m_camera = Build.Add<Camera>("Camera", canvas.transform);
            return settings;
        }

        /// <summary>"Scroll View" with its "Viewport/Content".</summary>
        static ScrollRect ScrollView(Transform parent)
        {
            ScrollRect scroll = Build.Add<ScrollRect>("Scroll View", parent);
            scroll.content = Build.Obj("Content", Build.Obj("Viewport", scroll.transform).transform).GetComponent<RectTransform>();
            return scroll;
        }

        static DefaultButton Clicked(DefaultButton button, UnityEngine.Events.UnityAction click)
        {
            button.m_click.AddListener(click);
            return button;
        }
    }
}
