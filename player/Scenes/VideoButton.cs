// The video tile prefab stand-in ("VideoButton"): VideoButtonController on a button with the Animator of its
// Show and Hide triggers, the "Thumbnail" image with its "Label", and the favourite markers: "FavoriteOn" (with its
// particles; a tap un-favourites) and "FavoriteOff" (a tap favourites again).
using BribeRex.Utility.V1;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static partial class Scenes
    {
        [Prefab("VideoButton")]
        static GameObject VideoButtonPrefab()
        {
            GameObject tile = Build.Obj("VideoButton", null, typeof(Animator), typeof(Button));
            Build.Add<Text>("Label", Build.Add<Image>("Thumbnail", tile.transform).transform);
            GameObject on = Build.Obj("FavoriteOn", tile.transform, typeof(Button), typeof(ParticleAnimation));
            GameObject off = Build.Obj("FavoriteOff", tile.transform, typeof(Button));
            VideoButtonController controller = tile.AddComponent<VideoButtonController>();
            on.GetComponent<Button>().onClick.AddListener(controller.FavoriteOff);
            off.GetComponent<Button>().onClick.AddListener(controller.FavoriteOn);
            return tile;
        }
    }
}
