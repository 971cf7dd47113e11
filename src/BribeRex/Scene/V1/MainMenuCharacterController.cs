/*
 * Shows a random character sprite on the required Image and cycles through every configured sprite
 * without repeats before refilling the pool. Tapping raises m_tapped, restarts the Animation and
 * plays the next clip from m_sounds in round-robin order through the shared TransitionManager
 * audio source. The m_changeOnTap flag makes a tap that lands while the animation is still playing
 * swap the character. ChangeCharacter clears that flag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using BribeRex.Utility.V1;

namespace BribeRex.Scene.V1
{
    [RequireComponent(typeof(Image))]
    [RequireComponent(typeof(Animation))]
    public class MainMenuCharacterController : MonoBehaviour
    {
        public UnityEvent m_tapped;
        public Sprite[] m_characters;
        public List<AudioClip> m_sounds;

        /// <summary>
        /// Sprites not yet shown in the current round. Each pick removes one, and the pool is
        /// refilled from m_characters as soon as it empties.
        /// </summary>
        List<Sprite> m_availableSprites;
        Animation m_animation;
        Image m_characterImage;
        Sprite m_lastCharacter;
        int m_soundIndex = 0;
        bool m_changeOnTap = false;

        void Start()
        {
            m_animation = GetComponent<Animation>();
            m_characterImage = GetComponent<Image>();

            // m_characters must not be empty: Random.Range(0, 0) returns 0, and indexing an empty
            // list throws.
            m_availableSprites = new List<Sprite>(m_characters.Length);
            m_availableSprites.AddRange(m_characters);

            ChangeCharacterInternal();
        }

        void ChangeCharacterInternal()
        {
            int index = Random.Range(0, m_availableSprites.Count);
            Sprite sprite = m_availableSprites[index];

            // Probes forward cyclically from the random index for a sprite other than the last one
            // shown. This matters just after a refill, when the pool again contains the sprite
            // that is on screen. With only one sprite configured, the loop ends on that same
            // sprite, and it repeats.
            for (int i = 0; i < m_availableSprites.Count; ++i)
            {
                int probe = (index + i) % m_availableSprites.Count;
                sprite = m_availableSprites[probe];

                if (sprite != m_lastCharacter)
                {
                    break;
                }
            }

            m_lastCharacter = sprite;

            m_availableSprites.Remove(sprite);

            m_characterImage.sprite = sprite;
            m_characterImage.SetNativeSize();

            // The refill happens right after the last sprite is taken, so the next call never sees
            // an empty pool.
            if (m_availableSprites.Count == 0)
            {
                m_availableSprites.AddRange(m_characters);
            }
        }

        public void ChangeCharacter()
        {
            m_changeOnTap = false;

            ChangeCharacterInternal();
        }

        public void OnTap()
        {
            if (m_tapped != null)
            {
                m_tapped.Invoke();
            }

            if (m_animation.isPlaying)
            {
                // The flag is false before the first tap, so the first tap only replays the
                // animation. After that, every tap during playback changes the character until
                // ChangeCharacter resets the flag.
                if (m_changeOnTap)
                {
                    ChangeCharacterInternal();
                }

                m_animation.Rewind();
            }

            m_animation.Play();

            m_changeOnTap = true;

            TransitionManager.sharedInstance.audioSource.clip = m_sounds[m_soundIndex];
            TransitionManager.sharedInstance.audioSource.Play();

            // m_sounds must hold at least one clip. For example, with 3 clips the index goes 0, 1,
            // 2, 0.
            m_soundIndex = (m_soundIndex + 1) % m_sounds.Count;
        }
    }
}
