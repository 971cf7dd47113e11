/*
 * Holds the image used as the scene-transition overlay. Its picture can come from a texture or a
 * sprite, and Show only toggles whether the image is drawn.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CYDAVIK.Core.V1.Scenes
{
    public class TransitionScreen : MonoBehaviour
    {
        public Image m_overlayImage;

        public void SetOverlay(Texture2D setToTexture)
        {
            // Wraps the whole texture in a new sprite with a centred pivot; a fresh sprite is
            // created on every call.
            Sprite temp = Sprite.Create(setToTexture, new Rect(0f, 0f, setToTexture.width, setToTexture.height), new Vector2(.5f, .5f));

            m_overlayImage.sprite = temp;
        }

        public void SetOverlay(Sprite setToSprite)
        {
            m_overlayImage.sprite = setToSprite;
        }

        public void Show(bool state)
        {
            m_overlayImage.enabled = state;
        }
    }
}
