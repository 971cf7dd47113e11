/*
 * Base component that plays an AnimationData over time. Each frame it samples the path at the
 * seconds elapsed since timeWhenAnimationStart and passes the point to SetPosition. Once the
 * path's duration has passed it snaps to the final point, stops and calls OnAnimationEnd.
 * Subclasses redirect where positions go and react to the end or to an interruption.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    public class ProceduralAnimator : MonoBehaviour
    {
        public bool isPlaying { get; set; }
        public AnimationData currentAnimationData { get; set; }
        public float timeWhenAnimationStart { get; set; }
        protected Transform m_myTransform;
        // Use this for initialization
        void Awake()
        {
            m_myTransform = transform;
        }
        // Update is called once per frame
        void Update()
        {
            UpdateAnimation();
        }
        protected virtual void OnAnimationEnd(Vector3 pos)
        {  
        }
        /// <summary>
        /// Only a playing animation is interrupted, so OnInterrupt runs once per interrupted
        /// playback.
        /// </summary>
        public void Interrupt()
        {
            if (!isPlaying)
                return;
            isPlaying = false;
            OnInterrupt();
        }

        protected virtual void OnInterrupt()
        {
            Debug.LogError("OnInterrapt");
        }
        protected void UpdateAnimation()
        {
            if (!isPlaying)
                return;
            if (currentAnimationData.TimeIsOver(Time.time - timeWhenAnimationStart))
            {
                SetPosition(currentAnimationData.GetFinalPosition());
                // isPlaying is cleared before OnAnimationEnd, so an Interrupt call from then on
                // does nothing.
                isPlaying = false;
                OnAnimationEnd(currentAnimationData.GetFinalPosition());

            }
            else
            {
                SetPosition(currentAnimationData.GetPosition(Time.time - timeWhenAnimationStart));
            }
        }
        public virtual void SetPosition(Vector3 pos)
        {
            m_myTransform.position = pos;
        }

    }
}
