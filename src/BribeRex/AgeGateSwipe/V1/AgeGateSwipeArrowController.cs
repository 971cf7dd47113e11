/*
 * Pulses the arrow's scale by sampling a keyframe sequence built in Start and multiplying its x
 * and y factors onto the scale the object had then. Update advances the sequence by the frame time
 * and applies whichever keyframe it reports.
 */
using UnityEngine;


namespace BribeRex.AgeGateSwipe.V1 {
	public class AgeGateSwipeArrowController : MonoBehaviour 
	{
		
		public float m_animationDelay = 0;
		public float m_animationSharedDelay = 1;
		public float m_animationPause = 1;
		
		BribeRex.Utility.V1.KeyFrameAnimation m_keyFrameAnimation = new BribeRex.Utility.V1.KeyFrameAnimation();
		private Vector3 m_baseScale;

		// Use this for initialization
		void Start () 
		{
			// Adjust scale
			m_keyFrameAnimation.AddKeyFrame( m_animationSharedDelay+m_animationDelay, BribeRex.Utility.V1.KeyFrameAnimation.KeyFrame.InterpolationMode.EaseInOut ).
								Initialize(0.0f,0.0f, 
										   1.0f,1.0f, 
										   0.0f,1.0f, 
										   1.0f,1.0f,1.0f);

			m_keyFrameAnimation.AddKeyFrame( 0.2f, BribeRex.Utility.V1.KeyFrameAnimation.KeyFrame.InterpolationMode.EaseInOut ).
								Initialize(0.0f,0.0f, 
										   1.0f,1.0f, 
										   0.0f,1.0f, 
										   1.0f,1.0f,1.0f);
			
			m_keyFrameAnimation.AddKeyFrame( 0.2f, BribeRex.Utility.V1.KeyFrameAnimation.KeyFrame.InterpolationMode.EaseInOut ).
								Initialize(0.0f,0.0f, 
										   1.1f,1.1f, 
										   0.0f,1.0f, 
										   1.0f,1.0f,1.0f);
			
			m_keyFrameAnimation.AddKeyFrame( 0.2f, BribeRex.Utility.V1.KeyFrameAnimation.KeyFrame.InterpolationMode.EaseInOut ).
								Initialize(0.0f,0.0f, 
										   0.95f,0.95f, 
										   0.0f,1.0f, 
										   1.0f,1.0f,1.0f);
				
			// Adding m_animationDelay to the first keyframe's time and subtracting it here keeps
			// the sum of first arguments at m_animationSharedDelay + 0.6 + m_animationPause (2.6
			// with the defaults) whatever the delay is, so the delay only moves where the pulse
			// falls.
			m_keyFrameAnimation.AddKeyFrame( m_animationPause-m_animationDelay, BribeRex.Utility.V1.KeyFrameAnimation.KeyFrame.InterpolationMode.EaseInOut ).
								Initialize(0.0f,0.0f, 
										   1.0f,1.0f, 
										   0.0f,1.0f, 
										   1.0f,1.0f,1.0f);
		
			m_baseScale = transform.localScale;
		}
		
		
		void Update () 
		{
			m_keyFrameAnimation.Update(Time.deltaTime);

			BribeRex.Utility.V1.KeyFrameAnimation.KeyFrame keyFrame;
			if(m_keyFrameAnimation.GetKeyframe(out keyFrame))
			{
				// Only x and y follow the keyframe while z keeps the base scale, and frames where
				// GetKeyframe returns false leave the scale as it was.
				transform.localScale = new Vector3( m_baseScale.x * keyFrame.scaleX, m_baseScale.y * keyFrame.scaleY, m_baseScale.z );
			}
		}
	}
}
