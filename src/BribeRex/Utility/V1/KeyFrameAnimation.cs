/*
 * Keyframe timeline that stores snapshots of position, anchor, scale, rotation and colour in
 * order, and answers what those values are at any time. AddKeyFrame places each new keyframe at
 * the current total duration and then extends that duration, so keyframes sit back to back. Update
 * moves a play head forward, wraps or clamps it at the end, and ORs together the signal bits of
 * every keyframe it crosses. GetKeyframeAtTime blends the two keyframes around a time, using the
 * earlier keyframe's easing mode, and returns the result as a fresh KeyFrame that the Apply
 * methods pass to the keyframe's Apply.
 */
using UnityEngine;
using System.Collections;

namespace BribeRex.Utility.V1
{
    public class KeyFrameAnimation
    {
        //=============================================================================
        //  Public API
        //=============================================================================

        public float            duration        { get { return m_duration; } }
        /// <summary>
        /// Update sets this only on the step that wrapped, or on the step that first reached the
        /// end when looping is off. SetTime and ResetPlayback clear it.
        /// </summary>
        public bool             looped          { get { return m_looped; } }
        /// <summary>
        /// Holds the signal bits gathered during the latest Update only, because each Update starts
        /// them again from 0.
        /// </summary>
        public uint             signals         { get { return m_signals; } }
        public bool             loop            { get { return m_loop; } }
        /// <summary>
        /// True once a non-looping animation has been clamped to its end. It is also true for an
        /// empty animation, where both values are 0. A looping play head is wrapped by
        /// Mathf.Repeat, which stays below the duration.
        /// </summary>
        public bool             done            { get { return m_time == m_duration; } }
        public float            Time            { get { return m_time; } }

        /// <summary>
        /// One snapshot of values, plus the time it starts at, its signal bits and the easing used
        /// for the segment that follows it.
        /// </summary>
        public class KeyFrame
        {
            /// <summary>
            /// Picks how GetKeyframeAtTime reshapes the linear 0..1 blend factor of the segment
            /// that starts at a keyframe. Linear leaves the factor unchanged.
            /// </summary>
            public enum InterpolationMode
            {
                Linear = 0,
                EaseIn,
                EaseOut,
                EaseInOut,
                SCurve,
            };

            /// <summary>
            /// Time is the only field that can be set after creation, and SetDuration rescales it
            /// in place.
            /// </summary>
            public float                time                { get { return m_time; } set { m_time = value; } }
            public uint                 signals             { get { return m_signals; } }
            public InterpolationMode    interpolationMode   { get { return m_interpolationMode; } }
            public float                x                   { get { return m_x; } }
            public float                y                   { get { return m_y; } }
            public float                anchorX             { get { return m_anchorX; } }
            public float                anchorY             { get { return m_anchorY; } }
            public float                scaleX              { get { return m_scaleX; } }
            public float                scaleY              { get { return m_scaleY; } }
            public float                rotation            { get { return m_rotation; } }
            public float                red                 { get { return m_red; } }
            public float                green               { get { return m_green; } }
            public float                blue                { get { return m_blue; } }
            public float                alpha               { get { return m_alpha; } }

            /// <summary>
            /// Setup sets timing and easing but leaves the values alone. This overload also clears
            /// the signals.
            /// </summary>
            public void                 Setup( float time, InterpolationMode interpolationMode ) { m_time = time; m_signals = 0; m_interpolationMode = interpolationMode; }
            public void                 Setup( float time, uint signals, InterpolationMode interpolationMode ) { m_time = time; m_signals = signals; m_interpolationMode = interpolationMode; }

            /// <summary>
            /// Initialize does not touch the anchors, time, signals or mode, so the anchors stay 0
            /// unless they are copied from another keyframe.
            /// </summary>
            public void                 Initialize( float x, float y, float scaleX, float scaleY, float rotation, float red, float green, float blue, float alpha ) { m_x = x; m_y = y; m_scaleX = scaleX; m_scaleY = scaleY; m_rotation = rotation; m_red = red; m_green = green; m_blue = blue; m_alpha = alpha; }
            public void                 Copy( KeyFrame keyframe ) { m_time = keyframe.m_time; m_signals = keyframe.m_signals; m_interpolationMode = keyframe.m_interpolationMode; m_x = keyframe.m_x; m_y = keyframe.m_y; m_anchorX = keyframe.m_anchorX; m_anchorY = keyframe.m_anchorY; m_scaleX = keyframe.m_scaleX;m_scaleY = keyframe.m_scaleY; m_rotation = keyframe.m_rotation; m_red = keyframe.m_red; m_green = keyframe.m_green; m_blue = keyframe.m_blue; m_alpha = keyframe.m_alpha; }
            /// <summary>
            /// Blends every value toward the next keyframe with Mathf.Lerp, which clamps the factor
            /// to 0..1. Time, signals and mode stay those of this keyframe.
            /// </summary>
            public void                 InterpolateTo( KeyFrame nextKeyFrame, float interpolation ) { m_x = Mathf.Lerp( m_x, nextKeyFrame.m_x, interpolation ); m_y = Mathf.Lerp( m_y, nextKeyFrame.m_y, interpolation ); m_anchorX = Mathf.Lerp( m_anchorX, nextKeyFrame.m_anchorX, interpolation ); m_anchorY = Mathf.Lerp( m_anchorY, nextKeyFrame.m_anchorY, interpolation ); m_scaleX = Mathf.Lerp( m_scaleX, nextKeyFrame.m_scaleX, interpolation ); m_scaleY = Mathf.Lerp( m_scaleY, nextKeyFrame.m_scaleY, interpolation ); m_rotation = Mathf.Lerp( m_rotation, nextKeyFrame.m_rotation, interpolation ); m_red = Mathf.Lerp( m_red, nextKeyFrame.m_red, interpolation ); m_green = Mathf.Lerp( m_green, nextKeyFrame.m_green, interpolation ); m_blue = Mathf.Lerp( m_blue, nextKeyFrame.m_blue, interpolation ); m_alpha = Mathf.Lerp( m_alpha, nextKeyFrame.m_alpha, interpolation ); }
            public void                 Apply( Transform transform ){}

            private float               m_time = 0f;
            private InterpolationMode   m_interpolationMode = InterpolationMode.Linear;
            private uint                m_signals = 0;

            private float               m_x = 0f;
            private float               m_y = 0f;
            private float               m_anchorX = 0f;
            private float               m_anchorY = 0f;
            private float               m_scaleX = 1f;
            private float               m_scaleY = 1f;
            private float               m_rotation = 0f;
            private float               m_red = 1;
            private float               m_green = 1;
            private float               m_blue = 1;
            private float               m_alpha = 1;
        };


        /// <summary>
        /// Clears all keyframes and playback state. It also turns looping back on, so an earlier
        /// SetLoop(false) has to be repeated after a Reset.
        /// </summary>
        public void                 Reset()                                         { m_duration = 0f; m_time = 0f; m_looped = false; m_loop = true; m_signals = 0; m_loopStart = 0f; m_keyFrames.Clear(); }
        /// <summary>
        /// Samples the values at the current play head before Reset throws the keyframes away, then
        /// starts a new timeline from a copy of those values, so playback carries on from where it
        /// was. With no keyframes, the sample is a default KeyFrame: position 0, scale 1, white and
        /// opaque.
        /// </summary>
        public KeyFrame             ResetAndStartAtCurrentFrame( float duration, KeyFrame.InterpolationMode interpolationMode )   { KeyFrame currentKeyframe; GetKeyframe( out currentKeyframe ); Reset(); return AddKeyFrame( duration, 0, interpolationMode, currentKeyframe ); }
        public KeyFrame             AddKeyFrame( float duration, KeyFrame.InterpolationMode interpolationMode ) { return AddKeyFrame( duration, 0, interpolationMode ); }
        /// <summary>
        /// The new keyframe starts at the old total duration, and the duration argument is the
        /// length of the segment after it. For example, AddKeyFrame(0.5) then AddKeyFrame(1.0)
        /// gives keyframes at 0 and 0.5 with a total of 1.5. A zero length becomes Mathf.Epsilon,
        /// so a timeline whose first segment is zero-length still has a duration above 0 and Update
        /// still runs.
        /// </summary>
        public KeyFrame             AddKeyFrame( float duration, uint signals, KeyFrame.InterpolationMode interpolationMode ) { if ( duration == 0f ) duration = Mathf.Epsilon; KeyFrame newKeyframe = OnAddKeyframe(); newKeyframe.Setup( m_duration, signals, interpolationMode ); m_duration += duration; return newKeyframe; }
        /// <summary>
        /// Same layout as the overload above, but the values are copied from source first, and then
        /// Setup overwrites time, signals and mode.
        /// </summary>
        public KeyFrame             AddKeyFrame( float duration, uint signals, KeyFrame.InterpolationMode interpolationMode, KeyFrame source ) { if ( duration == 0f ) duration = Mathf.Epsilon; KeyFrame newKeyframe = OnAddKeyframe(); newKeyframe.Copy( source ); newKeyframe.Setup( m_duration, signals, interpolationMode ); m_duration += duration; return newKeyframe; }
        /// <summary>
        /// Marks the current end of the timeline, where the next added keyframe will start, as the
        /// point Update wraps back to.
        /// </summary>
        public void                 SetLoopPoint()                                  { m_loopStart = duration; }


        public void                 Update( float elapse )
        {
            // Cleared first so that signals from an earlier step never carry over, including when
            // the duration is 0.
            m_signals = 0;
            if ( m_duration > 0f )
            {
                m_looped = false;

                float   oldTime = m_time;
                m_time += elapse;

                if ( m_time >= m_duration )
                {
                    if ( m_loop )
                    {
                        // The overshoot is carried past the loop point. With duration 2, loop
                        // point 0.5 and a step from 1.9 to 2.1, Mathf.Repeat(2.6, 2) gives 0.6.
                        m_time = Mathf.Repeat( m_time + m_loopStart, m_duration );
                        m_looped = true;
                    }
                    else
                    {
                        m_time = m_duration;
                        // Only the step that reaches the end reports looped; later steps that stay
                        // at the end leave it false.
                        if ( oldTime < m_duration )
                        {
                            m_looped = true;
                        }
                    }
                }

                // Runs after the wrap so that the walk in AccumulateSignals can cross the end and
                // restart at keyframe 0.
                m_signals = AccumulateSignals( oldTime, m_time );
            }
        }

        
        /// <summary>
        /// Walks forward from the keyframe in force at time0 to the one in force at time1, wrapping
        /// past the last index, and ORs in the bits of each keyframe it enters; the start
        /// keyframe's bits are not included. Take keyframes at 0, 0.5 and 1.0 carrying bits 1, 2
        /// and 4: a step from 0.4 to 1.2 enters keyframes 1 and 2 and returns 6, while a looped
        /// step from 1.2 to 0.2 enters keyframe 0 and returns 1. A step that ends in the keyframe
        /// it began in returns 0.
        /// </summary>
        private uint                AccumulateSignals( float time0, float time1 )
        {
            // handle empty keyframes case
            int keyframeCount = OnGetKeyframeCount();
            if ( keyframeCount == 0 )
            {
                return 0;
            }
        
            // collect base keyframes
            int baseIndex0 = GetBaseKeyframeIndex( time0 );
            int baseIndex1 = GetBaseKeyframeIndex( time1 );

            // accumulate signals in between
            uint signals = 0;
            while ( baseIndex0 != baseIndex1 )
            {
                baseIndex0 = ( baseIndex0 + 1 ) % keyframeCount;
                KeyFrame keyframe = OnGetKeyframeAt( baseIndex0 );
                signals |= keyframe.signals;
            }
        
            // return accumulated signals
            return signals;
        }

        public int                  GetKeyframeCount()                              { return OnGetKeyframeCount(); }
        public KeyFrame                 GetKeyframe( int index )                    { return OnGetKeyframeAt( index ); }
        private KeyFrame                GetBaseKeyframe( float time )
        {
            // handle empty keyframes case
            int keyframeCount = OnGetKeyframeCount();
            if ( keyframeCount == 0 )
            {
                return null;
            }

            // handle min frame case
            KeyFrame baseKeyframe = OnGetKeyframeAt( GetBaseKeyframeIndex( time ) );

            // done
            return baseKeyframe;
        }

        /// <summary>
        /// Returns the keyframe just before the first one, scanning from index 1, whose time
        /// reaches the given time. A time equal to a keyframe's time therefore counts toward the
        /// earlier keyframe, and a time past every keyframe gives the last index. With keyframes at
        /// 0 and 0.5, times 0.25 and 0.5 give 0, and time 1.0 gives 1.
        /// </summary>
        private int                 GetBaseKeyframeIndex( float time )
        {
            // handle empty keyframes case
            int keyframeCount = OnGetKeyframeCount();
            if ( keyframeCount == 0 )
            {
                return -1;
            }

            // handle min frame case
            if ( keyframeCount == 1 )
            {
                return 0;
            }

            // round up to the desired frame
            int baseKeyFrameIndex = keyframeCount - 1;
            for ( int keyframeIndex = 1; keyframeIndex < keyframeCount; keyframeIndex++ )
            {
                if ( OnGetKeyframeAt( keyframeIndex ).time >= time )
                {
                    baseKeyFrameIndex = keyframeIndex - 1;
                    break;
                }
            }
                
            // done
            return baseKeyFrameIndex;
        }

        /// <summary>
        /// pKeyFrame starts as a default KeyFrame, so callers get a usable object even when the
        /// method returns false. With exactly one keyframe, pKeyFrame is the stored keyframe itself
        /// rather than a copy, so changing it changes the animation.
        /// </summary>
        public bool                 GetKeyframeAtTime( out KeyFrame pKeyFrame, float time )
        {
            pKeyFrame = new KeyFrame();

            // handle empty keyframes case
            int keyframeCount = OnGetKeyframeCount();
            if ( keyframeCount == 0 )
            {
                return false;
            }

            // handle min frame case
            if ( keyframeCount == 1 )
            {
                pKeyFrame = OnGetKeyframeAt( 0 );
                return true;
            }

            // setup
            int baseKeyFrameIndex = keyframeCount - 2;
            int contributingKeyFrameIndex = keyframeCount - 1;

            // round up to the desired frame
            for ( int keyframeIndex = 1; keyframeIndex < keyframeCount; keyframeIndex++ )
            { 
                if ( OnGetKeyframeAt( keyframeIndex ).time >= time )
                {
                    contributingKeyFrameIndex = keyframeIndex;
                    baseKeyFrameIndex = keyframeIndex - 1;
                    break;
                }
            }

            // get base and contributing keyframes
            KeyFrame baseKeyFrame = OnGetKeyframeAt( baseKeyFrameIndex );
            KeyFrame contributingKeyFrame = OnGetKeyframeAt( contributingKeyFrameIndex );

            // calculate interpolation factor
            float interpolationFactor = Mathf.Min( 1f, ( time - baseKeyFrame.time ) / ( contributingKeyFrame.time - baseKeyFrame.time ) );
            switch ( baseKeyFrame.interpolationMode )
            {
            case KeyFrame.InterpolationMode.EaseIn:
                interpolationFactor = 1f - Mathf.Cos( interpolationFactor * Mathf.PI / 2f );
                break;

            case KeyFrame.InterpolationMode.EaseOut:
                interpolationFactor = -Mathf.Cos( Mathf.PI / 2f + interpolationFactor * Mathf.PI / 2f );
                break;

            case KeyFrame.InterpolationMode.EaseInOut:
                interpolationFactor = ( 1f - Mathf.Cos( interpolationFactor * Mathf.PI ) ) / 2f;
                break;

            case KeyFrame.InterpolationMode.SCurve:
                interpolationFactor = interpolationFactor * interpolationFactor * ( 3f - 2f * interpolationFactor );
                break;
            }
            // A time before the base keyframe gives a negative factor, which this clamp turns into
            // 0.
            interpolationFactor = Mathf.Clamp( interpolationFactor, 0f, 1f );

            // interpolate
            pKeyFrame.Copy( baseKeyFrame );
            pKeyFrame.InterpolateTo( contributingKeyFrame, interpolationFactor );

            // done
            return true;
        }

        public bool                 GetKeyframe( out KeyFrame pKeyFrame, float interpolation )
        {
            // Clamps to 0..1 and scales by the total duration, so 0.5 on a 1.5 second timeline
            // samples at 0.75.
            interpolation = Mathf.Max( 0f, Mathf.Min( 1f, interpolation ) );
            return GetKeyframeAtTime( out pKeyFrame, m_duration * interpolation );
        }

        public bool                 GetKeyframe( out KeyFrame pKeyFrame )           { return GetKeyframeAtTime( out pKeyFrame, m_time ); }

        //=============================================================================
        //  Protected API
        //=============================================================================

        protected KeyFrame              OnAddKeyframe() { KeyFrame keyframe = new KeyFrame(); m_keyFrames.Add( keyframe ); return keyframe; }
        /// <summary>
        /// The list only ever receives KeyFrame objects through OnAddKeyframe, which is what lets
        /// this cast hold.
        /// </summary>
        protected KeyFrame              OnGetKeyframeAt( int index ) { return (KeyFrame)m_keyFrames[ index ]; }
        protected int                   OnGetKeyframeCount()                        { return m_keyFrames.Count; }
        protected void                  OnReset() { m_keyFrames.Clear(); }


        //=============================================================================
        //  Private API (animator only)
        //=============================================================================

        public void                     SetDuration( float duration ) {
            // Rescales every keyframe time and the loop point by the ratio of new to old duration,
            // keeping their proportions. Going from 2 to 1, for example, moves a keyframe at 0.5
            // to 0.25. The play head m_time is not rescaled.
            if ( duration != m_duration ) {
                float ratio = duration / m_duration;
                int keyframeCount = OnGetKeyframeCount();
                for ( int keyframeIndex = 0; keyframeIndex < keyframeCount; keyframeIndex++ ) {
                    KeyFrame keyframe = OnGetKeyframeAt( keyframeIndex );
                    keyframe.time *= ratio;
                }
                m_duration = duration;
                m_loopStart *= ratio;
            }
        }

        /// <summary>
        /// When looping, the time is wrapped with Mathf.Repeat but without the loop point that
        /// Update uses. When not looping, the time is capped at the duration and negative times are
        /// left as they are.
        /// </summary>
        public void                     SetTime( float time ) { m_looped = false; if ( m_loop ) m_time = Mathf.Repeat( time, m_duration ); else m_time = Mathf.Min( time, m_duration ); }
        public void                     SetNormalizedTime( float time ) { SetTime( Mathf.Min( 1f, Mathf.Max( 0f, time ) ) * m_duration ); }

        public void                     Apply( Transform transform ) { KeyFrame keyFrame; if ( GetKeyframe( out keyFrame ) ) { keyFrame.Apply( transform ); } }
        /// <summary>
        /// Divides by m_duration to get the normalized time that GetKeyframe expects; GetKeyframe
        /// then clamps it to 0..1.
        /// </summary>
        public void                     ApplyAtTime( Transform transform, float time ) { KeyFrame keyFrame; if ( GetKeyframe( out keyFrame, time / m_duration ) ) { keyFrame.Apply( transform ); } }
        public void                     ApplyAtNomalizedTime( Transform transform, float interpolation ) { KeyFrame keyFrame; if ( GetKeyframe( out keyFrame, interpolation ) ) { keyFrame.Apply( transform ); } }

        /// <summary>
        /// Sets normalized time 1. With looping off this lands on the end and done turns true; with
        /// looping on, Mathf.Repeat maps the full duration back to 0, the start.
        /// </summary>
        public void                     Skip() { SetNormalizedTime( 1f ); }
        public void                     SetLoop( bool loop ) { m_loop = loop; }
        public void                     ResetPlayback() { m_looped = false; m_time = 0f; }

        private float                   m_duration = 0f;
        private float                   m_time = 0f;
        private bool                    m_looped = false;
        private bool                    m_loop = true;
        private uint                    m_signals = 0;
        private float                   m_loopStart = 0f;
        /// <summary>
        /// Stays in time order by construction, since keyframes are only appended at the growing
        /// total duration.
        /// </summary>
        private System.Collections.ArrayList    m_keyFrames = new System.Collections.ArrayList();
    };

}
