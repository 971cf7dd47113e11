/*
 * Runs a pooled 2D particle effect on UI Images. Start creates m_capacity inactive child objects,
 * each with an Image, and an active child is a live particle. While m_duration is positive, Update
 * counts it down and spawns one particle per m_spawnRate seconds of accumulated time, reusing the
 * first inactive slot and skipping the spawn when none is free. Every frame each live particle
 * loses speed, scale and alpha, falls under gravity, and is deactivated once its scale or alpha
 * reaches zero. StartParticles and StopParticles only set the remaining spawn time, and
 * ClearParticles deactivates every particle at once.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace BribeRex.Utility.V1
{
    public class ParticleAnimation : MonoBehaviour
    {
        private class Particle
        {
            /// <summary>
            /// The pooled child object; its activeSelf is the particle's alive flag.
            /// </summary>
            public GameObject m_parent;
            public Vector2 m_velocity;
            public Image m_image;
            public float m_scaleDecay;
            public float m_velocityDecay;
            public float m_alphaDecay;
        }

        /// <summary>
        /// Pool size, read once in Start; with 0 every spawn finds no slot.
        /// </summary>
        public int m_capacity = 0;
        /// <summary>
        /// Seconds between spawns, e.g. 0.1 over a 1s burst gives about 10 particles if the pool
        /// has room.
        /// </summary>
        public float m_spawnRate = 0.1f;
        public float m_duration = 0.0f;
        public Sprite[] m_sprites = null;
        public float m_minimumRadius = 0.0f;
        public float m_maximumRadius = 0.0f;
        public float m_minimumVelocity = 0.0f;
        public float m_maximumVelocity = 0.0f;
        public float m_gravity = 0.0f;
        public float m_minimumScale = 1.0f;
        public float m_maximumScale = 1.0f;
        public float m_minimumScaleDecay = 0.0f;
        public float m_maximumScaleDecay = 0.0f;
        public float m_minimumVelocityDecay = 0.0f;
        public float m_maximumVelocityDecay = 0.0f;
        public float m_minimumAlphaDecay = 0.0f;
        public float m_maximumAlphaDecay = 0.0f;
        
        private List<Particle> m_particles;
        private float m_spawnTimer = 0.0f;

        void Start()
        {
            AllocateParticles();
        }

        // Update is called once per frame
        void Update() 
        {
            if (m_duration > 0.0f)
            {
                m_duration = Mathf.Max(0.0f, m_duration - Time.deltaTime);
                m_spawnTimer += Time.deltaTime;
                
                // A while loop so a long frame spawns several particles; e.g. with a rate of 0.1
                // and a 0.25s frame it spawns two and carries 0.05 forward.
                while (m_spawnTimer > m_spawnRate)
                {
                    m_spawnTimer -= m_spawnRate;
                    SpawnParticle();
                }
            }

            // Runs even after spawning stops, so live particles keep moving and fading out.
            foreach (Particle p in m_particles)
            {
                if (p.m_parent.activeSelf)
                {
                    UpdateParticle(p, Time.deltaTime);
                }

            }
        }

        public void StartParticles(float duration)
        {
            m_duration = duration;
        }
        
        public void StopParticles(float duration)
        {
            m_duration = 0.0f;
        }

        public void ClearParticles()
        {
            foreach (Particle p in m_particles)
            {
                p.m_parent.SetActive(false);
            }
        }

        private void UpdateParticle(Particle particle, float elapse)
        {
            // Decay moves each velocity component toward zero and clamps it there rather than
            // reversing its sign.
            if (particle.m_velocity.x > 0)
            {
                particle.m_velocity.x = Mathf.Max(0.0f, particle.m_velocity.x - (particle.m_velocityDecay * elapse));
            }
            else if (particle.m_velocity.x < 0)
            {
                particle.m_velocity.x = Mathf.Min(0.0f, particle.m_velocity.x + (particle.m_velocityDecay * elapse));
            }

            if (particle.m_velocity.y > 0)
            {
                particle.m_velocity.y = Mathf.Max(0.0f, particle.m_velocity.y - (particle.m_velocityDecay * elapse));
            }
            else if (particle.m_velocity.y < 0)
            {
                particle.m_velocity.y = Mathf.Min(0.0f, particle.m_velocity.y + (particle.m_velocityDecay * elapse));
            }

            // Subtracted after decay, so while a particle falls its decay works against gravity,
            // and it speeds up downward only when gravity exceeds the decay rate.
            particle.m_velocity.y -= m_gravity * elapse;

            Color color = particle.m_image.color;
            color.a = Mathf.Max(0.0f, particle.m_image.color.a - (particle.m_alphaDecay * elapse));

            Vector3 scale = particle.m_parent.transform.localScale;
            scale.x = Mathf.Max(0.0f, scale.x - particle.m_scaleDecay * elapse);
            scale.y = Mathf.Max(0.0f, scale.y - particle.m_scaleDecay * elapse);

            Vector3 position = particle.m_parent.transform.localPosition;
            position.x += particle.m_velocity.x * elapse;
            position.y += particle.m_velocity.y * elapse;
            
            particle.m_parent.transform.localScale = scale;
            particle.m_parent.transform.localPosition = position;

            particle.m_image.color = color;
            

            // Exact zero is reachable because each value is clamped to 0 with Max.
            if (scale.x == 0.0f || scale.y == 0.0f || color.a == 0.0f)
            {
                particle.m_parent.SetActive(false);
            }
        }

        private void SpawnParticle()
        {
            Particle p = FindParticle();
            RectTransform parentTransform = transform as RectTransform;

            if (p != null)
            {
                // The direction is built as (sin, cos), so angle 0 points along +y.
                float angle = Random.Range(0.0f, Mathf.PI * 2.0f);
                float velocity = Random.Range(m_minimumVelocity, m_maximumVelocity);
                int spriteIndex = Random.Range(0, m_sprites.Length);
                float radius = Random.Range(m_minimumRadius, m_maximumRadius);
                float scale = Random.Range(m_minimumScale, m_maximumScale);

                Vector2 direcion = new Vector2(Mathf.Sin(angle), Mathf.Cos(angle));
                // The spawn point is the effect's rect center pushed out by the radius along the
                // direction, and the particle then moves outward along that same direction.
                float parentX = parentTransform.rect.center.x;
                float parentY = parentTransform.rect.center.y;
                RectTransform t = p.m_parent.transform as RectTransform;
                
				p.m_image.sprite = m_sprites[spriteIndex];
				p.m_image.color = Color.white;
				// Sizes the Image to the chosen sprite before the random scale is applied.
				p.m_image.SetNativeSize();

                t.localPosition = new Vector3(parentX + direcion.x * radius, parentY + direcion.y * radius, 0.0f);
                t.localScale = new Vector3(scale, scale, 1);
                t.pivot = new Vector2(0.5f, 0.5f);

                p.m_velocity = direcion * velocity;
                p.m_scaleDecay = Random.Range(m_minimumScaleDecay, m_maximumScaleDecay);
                p.m_alphaDecay = Random.Range(m_minimumAlphaDecay, m_maximumAlphaDecay);
                p.m_velocityDecay = Random.Range(m_minimumVelocityDecay, m_maximumVelocityDecay);

                p.m_parent.SetActive(true);
            }
        }

        /// <summary>
        /// A linear scan that returns the first inactive slot, or null when all are live.
        /// </summary>
        private Particle FindParticle()
        {
            foreach (Particle p in m_particles)
            {
                if (!p.m_parent.activeSelf)
                {
                    return p;
                }
            }

            return null;
        }

        private void AllocateParticles()
        {
            m_particles = new List<Particle>(m_capacity);

            for (int i = 0; i < m_capacity; ++i)
            {
                Particle p = new Particle();

                p.m_parent = new GameObject();
                p.m_parent.SetActive(false);
                // Parented with worldPositionStays false so the particle lives in this object's
                // local space from the start.
                p.m_parent.transform.SetParent(transform, false);
                p.m_parent.transform.localScale = new Vector3(1, 1, 1);
                p.m_parent.transform.localPosition = new Vector3(0, 0, 0);
                p.m_image = p.m_parent.AddComponent<Image>();

                m_particles.Add(p);
            }
        }
    }
}
