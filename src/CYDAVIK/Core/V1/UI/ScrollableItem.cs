/*
 * Pans and zooms a target object with EasyTouch swipe and pinch gestures, acting on m_targetObject
 * or, when that is null, on this object. Initialize, called from Start, subscribes to EasyTouch's
 * static gesture events, and OnDestroy unsubscribes. Each swipe event moves the target a fixed
 * step of m_swipeSensitivity × Time.deltaTime along the axes that m_scrollType allows, optionally
 * clamped to the position limits. Each pinch event scales the target by a factor based on frame
 * time, kept within the min and max zoom scales. Only the gesture's direction is used, never its
 * distance or speed.
 */
using UnityEngine;

namespace CYDAVIK.Core.V1.UI
{
    public class ScrollableItem : MonoBehaviour
    {
        /// <summary>
        /// None ignores every swipe; Both enables the four diagonal directions as well as the four
        /// straight ones.
        /// </summary>
        public enum ScrollType { None, Horizontal, Vertical, Both };

        [SerializeField]
        private GameObject m_targetObject;
        [SerializeField]
        private ScrollType m_scrollType;
        [SerializeField]
        private float m_zoomSensitivity = 1;
        [SerializeField]
        private bool m_zoomable = true;
        [SerializeField]
        private float m_swipeSensitivity = 2;
        [SerializeField]
        private bool m_isDragLimited = true;
        /// <summary>
        /// Zoom bounds are applied by Vector3.Max and Vector3.Min, so each component of localScale
        /// is clamped on its own.
        /// </summary>
        [SerializeField]
        private Vector3 m_minZoomScale = new Vector3(0.1f, 0.1f, 0.1f);
        [SerializeField]
        private Vector3 m_maxZoomScale = new Vector3(2, 2, 2);
        /// <summary>
        /// Index 0 is the lower bound and index 1 the upper bound, in world units. The scroll limit
        /// properties read and write these slots, so each array needs at least two elements.
        /// </summary>
        [SerializeField]
        private float[] m_horizontalScrollPosLimit = new float[] { -5, 5 };
        [SerializeField]
        private float[] m_verticalScrollPosLimit = new float[] { -5, 5 };

        public GameObject TargetObject
        {
            get
            {
                return m_targetObject;
            }
            set
            {
                m_targetObject = value;
            }
        }

        public bool Zoomable
        {
            get
            {
                return m_zoomable;
            }
            set
            {
                m_zoomable = value;
            }
        }
        public bool IsDragLimited
        {
            get
            {
                return m_isDragLimited;
            }
            set
            {
                m_isDragLimited = value;
            }
        }
        public ScrollType ItemScrollType
        {
            get
            {
                return m_scrollType;
            }
            set
            {
                m_scrollType = value;
            }
        }
        public float ZoomSensitivity
        {
            get
            {
                return m_zoomSensitivity;
            }
            set
            {
                m_zoomSensitivity = value;
            }
        }
        public float SwipeSensitivity
        {
            get
            {
                return m_swipeSensitivity;
            }
            set
            {
                m_swipeSensitivity = value;
            }
        }
        public float MaxHorizontalScrollLimit
        {
            get
            {
                return m_horizontalScrollPosLimit[1];
            }
            set
            {
                m_horizontalScrollPosLimit[1] = value;
            }
        }
        public float MinHorizontalScrollLimit
        {
            get
            {
                return m_horizontalScrollPosLimit[0];
            }
            set
            {
                m_horizontalScrollPosLimit[0] = value;
            }
        }
        public float MaxVerticalScrollLimit
        {
            get
            {
                return m_verticalScrollPosLimit[1];
            }
            set
            {
                m_verticalScrollPosLimit[1] = value;
            }
        }
        public float MinVerticalScrollLimit
        {
            get
            {
                return m_verticalScrollPosLimit[0];
            }
            set
            {
                m_verticalScrollPosLimit[0] = value;
            }
        }
        public Vector3 MinZoomScale
        {
            get
            {
                return m_minZoomScale;
            }
            set
            {
                m_minZoomScale = value;
            }
        }
        public Vector3 MaxZoomScale
        {
            get
            {
                return m_maxZoomScale;
            }
            set
            {
                m_maxZoomScale = value;
            }
        }

        /// <summary>
        /// This public Start still runs as the Unity callback; calling Initialize again later does
        /// no harm, because subscriptions are removed before they are added.
        /// </summary>
        public void Start()
        {
            Initialize();
        }

        /// <summary>
        /// A non-null defaultTarget replaces m_targetObject; null leaves the current target as it
        /// is.
        /// </summary>
        public void Initialize(GameObject defaultTarget = null)
        {
            if (defaultTarget != null)
            {
                m_targetObject = defaultTarget;
            }
            else
            {
                defaultTarget = gameObject;
            }

            // Removing before adding keeps exactly one subscription per handler, however many
            // times Initialize runs. The EasyTouch events are static, so a leftover subscription
            // would outlive this component.
            EasyTouch.On_PinchIn -= OnPinchIn;
            EasyTouch.On_PinchOut -= OnPinchOut;
            EasyTouch.On_Swipe -= OnSwipe;
            EasyTouch.On_PinchIn += OnPinchIn;
            EasyTouch.On_PinchOut += OnPinchOut;
            EasyTouch.On_Swipe += OnSwipe;
        }

        /// <summary>
        /// Each event moves the target by m_swipeSensitivity × Time.deltaTime; with sensitivity 2
        /// and a 0.02 s frame, the step is 0.04. Only the limit on the side being moved toward is
        /// applied. For example, a Left swipe from x = −4.98 gives −5.02, which Max against −5 pins
        /// to −5. With m_isDragLimited false, no limit applies. z is kept as it is.
        /// </summary>
        private void OnSwipe(Gesture gesture)
        {
            Vector2 swipeAmt;
            swipeAmt = new Vector2();

            GameObject target = m_targetObject != null ? m_targetObject : gameObject;

            //diagonal
            if (m_scrollType == ScrollType.Both)
            {
                // Diagonals are checked only in Both mode. Each moves both axes by the same step
                // and clamps each axis against the bound in its direction of travel; UpLeft, for
                // example, uses the minimum x and the maximum y.
                if (gesture.swipe == EasyTouch.SwipeDirection.UpLeft)
                {
                    swipeAmt.Set((target.transform.position.x - m_swipeSensitivity * Time.deltaTime), (target.transform.position.y + m_swipeSensitivity * Time.deltaTime));
                    target.transform.position = new Vector3(m_isDragLimited ? Mathf.Max(swipeAmt.x, m_horizontalScrollPosLimit[0]) : swipeAmt.x, 
                                                            m_isDragLimited ? Mathf.Min(swipeAmt.y, m_verticalScrollPosLimit[1]) : swipeAmt.y, 
                                                            target.transform.position.z);
                }
                if (gesture.swipe == EasyTouch.SwipeDirection.DownRight)
                {
                    swipeAmt.Set((target.transform.position.x + m_swipeSensitivity * Time.deltaTime), (target.transform.position.y - m_swipeSensitivity * Time.deltaTime));
                    target.transform.position = new Vector3(m_isDragLimited ? Mathf.Min(swipeAmt.x, m_horizontalScrollPosLimit[1]) : swipeAmt.x, 
                                                            m_isDragLimited ? Mathf.Max(swipeAmt.y, m_verticalScrollPosLimit[0]) : swipeAmt.y, 
                                                            target.transform.position.z);
                }
                if (gesture.swipe == EasyTouch.SwipeDirection.UpRight)
                {
                    swipeAmt.Set((target.transform.position.x + m_swipeSensitivity * Time.deltaTime), (target.transform.position.y + m_swipeSensitivity * Time.deltaTime));
                    target.transform.position = new Vector3(m_isDragLimited ? Mathf.Min(swipeAmt.x, m_horizontalScrollPosLimit[1]) : swipeAmt.x,
                                                            m_isDragLimited ? Mathf.Min(swipeAmt.y, m_verticalScrollPosLimit[1]) : swipeAmt.y,
                                                            target.transform.position.z);
                }
                if (gesture.swipe == EasyTouch.SwipeDirection.DownLeft)
                {
                    swipeAmt.Set((target.transform.position.x - m_swipeSensitivity * Time.deltaTime), (target.transform.position.y - m_swipeSensitivity * Time.deltaTime));
                    target.transform.position = new Vector3(m_isDragLimited ? Mathf.Max(swipeAmt.x, m_horizontalScrollPosLimit[0]) : swipeAmt.x, 
                                                            m_isDragLimited ? Mathf.Max(swipeAmt.y, m_verticalScrollPosLimit[0]) : swipeAmt.y, 
                                                            target.transform.position.z);
                }
            }

            //horizontal
            if (m_scrollType == ScrollType.Horizontal || m_scrollType == ScrollType.Both)
            {
                // Straight swipes change one axis; the other two coordinates are copied from the
                // current position.
                if (gesture.swipe == EasyTouch.SwipeDirection.Left)
                {
                    swipeAmt.Set((target.transform.position.x - m_swipeSensitivity * Time.deltaTime), 0);
                    target.transform.position = new Vector3(m_isDragLimited ? Mathf.Max(swipeAmt.x, m_horizontalScrollPosLimit[0]) : swipeAmt.x, target.transform.position.y, target.transform.position.z);
                }
                if (gesture.swipe == EasyTouch.SwipeDirection.Right)
                {
                    swipeAmt.Set(((target.transform.position.x) + m_swipeSensitivity * Time.deltaTime), 0);
                    target.transform.position = new Vector3(m_isDragLimited ? Mathf.Min(swipeAmt.x, m_horizontalScrollPosLimit[1]) : swipeAmt.x, target.transform.position.y, target.transform.position.z);
                }
            }

            //vertical
            if (m_scrollType == ScrollType.Vertical || m_scrollType == ScrollType.Both)
            {
                if (gesture.swipe == EasyTouch.SwipeDirection.Up)
                {
                    swipeAmt.Set(0, (target.transform.position.y) + m_swipeSensitivity * Time.deltaTime);
                    target.transform.position = new Vector3(target.transform.position.x, m_isDragLimited ? Mathf.Min(swipeAmt.y, m_verticalScrollPosLimit[1]) : swipeAmt.y, target.transform.position.z);
                }
                if (gesture.swipe == EasyTouch.SwipeDirection.Down)
                {
                    swipeAmt.Set(0, (target.transform.position.y) - m_swipeSensitivity * Time.deltaTime);
                    target.transform.position = new Vector3(target.transform.position.x, m_isDragLimited ? Mathf.Max(swipeAmt.y, m_verticalScrollPosLimit[0]) : swipeAmt.y, target.transform.position.z);
                }
            }
        }

        /// <summary>
        /// With sensitivity 1 and a 0.02 s frame, a pinch in turns scale (1, 1, 1) into (0.98,
        /// 0.98, 0.98); repeated events stop at m_minZoomScale on each axis. With m_zoomable false,
        /// pinches are ignored.
        /// </summary>
        private void OnPinchIn(Gesture gesture)
        {
            GameObject target = m_targetObject != null ? m_targetObject : gameObject;

            if (m_zoomable)
            {
                target.transform.localScale = Vector3.Max(target.transform.localScale * (1.0f - m_zoomSensitivity * Time.deltaTime), m_minZoomScale);
            }
        }

        /// <summary>
        /// Pinch out uses the mirror factor, 1.02 in the same example, capped on each axis at
        /// m_maxZoomScale, which is (2, 2, 2) by default.
        /// </summary>
        private void OnPinchOut(Gesture gesture)
        {
            GameObject target = m_targetObject != null ? m_targetObject : gameObject;
            
            if (m_zoomable)
            {
                target.transform.localScale = Vector3.Min(target.transform.localScale * (1.0f + m_zoomSensitivity * Time.deltaTime), m_maxZoomScale);
            }
        }

        /// <summary>
        /// Without this, the static EasyTouch events would keep calling handlers on a destroyed
        /// object.
        /// </summary>
        void OnDestroy()
        {
            EasyTouch.On_PinchIn -= OnPinchIn;
            EasyTouch.On_PinchOut -= OnPinchOut;
            EasyTouch.On_Swipe -= OnSwipe;
        }
    }
}
