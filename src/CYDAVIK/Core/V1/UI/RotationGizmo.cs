/*
 * Drives an on-screen gizmo over a target UI element that the user either drags to move or spins
 * around its centre. Pointer down caches the gizmo centre in screen space. When a drag begins, a
 * press within m_openRadius pixels of that centre selects movement mode, and a press farther out
 * selects rotation mode. Movement only raises BeginMove, Move and EndMove for listeners to act on,
 * while rotation turns the gizmo itself and reports through RotationStart, Rotate and RotationEnd.
 * Either gesture ends on pointer up, which also resets the mode to None. Set or SetToChunk attach
 * the gizmo to a target and make it the EventSystem selection; losing that selection runs
 * Deselect.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CYDAVIK.Core.V1.UI
{
    public class RotationGizmo : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Snapshot taken when a rotation drag starts. Each drag frame rotates from this snapshot
        /// rather than adding per-frame deltas, so the result depends only on the start and current
        /// pointer positions.
        /// </summary>
        private struct RotationContext
        {
            public Vector2 initialTouchVector;
            public Quaternion initialGizmoRotation;
        }

        /// <summary>
        /// Resource path passed to Resources.Load in Create; a prefab of this name must exist under
        /// a Resources folder and carry a RotationGizmo component.
        /// </summary>
        public static readonly string PREFAB_NAME = "RotationGizmo";
        private enum RotationModeType { SNAP, FREE };
        private RotationContext m_rotationContext;

        public delegate void MovementDelegate(RotationGizmo sender, PointerEventData pointerData);
        public delegate void RotationDelegate(RotationGizmo sender, Transform gizmoTransform);
        public delegate void DragDelegate(RotationGizmo sender, BaseEventData pointerEvent);
        public delegate void GizmoDeselectedDelegate(RotationGizmo sender);
        public delegate void SoundEventDelegate(RotationGizmo sender);

        private enum GizmoHandlingModeEnum { None, Movement, Rotation }

        [SerializeField]
        private Graphic m_gizmoGraphic;
        [SerializeField]
        private Image m_thumbImage;
        [SerializeField]
        private float m_rotationSensitivity;
        [SerializeField]
        private CircleCollider2D m_innerCircle;
        /// <summary>
        /// Set in OnBeginDrag and reset to None at the end of HandleEndDrag. If it is still None at
        /// pointer up, the press never became a drag and is handled as a tap.
        /// </summary>
        private GizmoHandlingModeEnum m_currentHandlingMode;
        /// <summary>
        /// Radius, in screen pixels, of the central zone that selects movement rather than
        /// rotation; OnBeginDrag compares it squared.
        /// </summary>
        private float m_openRadius = 8;
        /// <summary>
        /// Screen-space centre of m_gizmoGraphic, refreshed on every pointer down in OnPress.
        /// </summary>
        private Vector2 m_center;

        private RectTransform m_gizmoTarget;
        private DragItem m_parentDragItem;
        
        protected Component m_chunkComponent;
        
        private IBeginDragHandler m_parentBeginDragHandler;
        protected IDragHandler m_parentDragHandler;
        protected IEndDragHandler m_parentEndDragHandler;

        #region Events
        public event RotationDelegate RotationStart;
        public event RotationDelegate Rotate;
        public event RotationDelegate RotationEnd;
        public event RotationDelegate RotationFail;
        public event MovementDelegate BeginMove;
        public event MovementDelegate Move;
        public event MovementDelegate EndMove;
        public event DragDelegate Drag;
        public event DragDelegate Click;
        public event GizmoDeselectedDelegate Deselected;
        public event SoundEventDelegate SelectSound;
        public event SoundEventDelegate DeselectSound;
        public event SoundEventDelegate ConfirmSound;

        /// <summary>
        /// Each RaiseEvent_ helper checks for subscribers first, because invoking a null event
        /// delegate throws.
        /// </summary>
        private void RaiseEvent_Drag(BaseEventData pointerEvent)
        {
            if (Drag != null)
                Drag(this, pointerEvent);
        }
        private void RaiseEvent_Click(BaseEventData pointerEvent)
        {
            if (Click != null)
                Click(this, pointerEvent);
        }
        private void RaiseEvent_RotationStart()
        {
            if (RotationStart != null)
                RotationStart(this, transform);
        }
        private void RaiseEvent_Rotate()
        {
            if (Rotate != null)
                Rotate(this, transform);
        }
        private void RaiseEvent_RotationEnd()
        {
            if (RotationEnd != null)
                RotationEnd(this, transform);
        }
        private void RaiseEvent_RotationFail()
        {
            if (RotationFail != null)
                RotationFail(this, transform);
        }
        private void RaiseEvent_Deselected()
        {
            if (Deselected != null)
                Deselected(this);
        }
        private void RaiseEvent_ConfirmSound()
        {
            if (ConfirmSound != null)
                ConfirmSound(this);
        }
        private void RaiseEvent_SelectSound()
        {
            if (SelectSound != null)
                SelectSound(this);
        }
        private void RaiseEvent_DeselectSound()
        {
            if (DeselectSound != null)
                DeselectSound(this);
        }
        private void RaiseEvent_BeginMove(PointerEventData pointerData)
        {
            if (BeginMove != null)
                BeginMove(this, pointerData);
        }
        private void RaiseEvent_Move(PointerEventData pointerData)
        {
            if (Move != null)
                Move(this, pointerData);
        }
        private void RaiseEvent_EndMove(PointerEventData pointerData)
        {
            if (EndMove != null)
                EndMove(this, pointerData);
        }
        #endregion

        /// <summary>
        /// A null target keeps the previous m_gizmoTarget but still activates the gizmo; only the
        /// target's RectTransform is kept.
        /// </summary>
        public void Initialize(GameObject target)
        {
            if (target != null)
            {
                m_gizmoTarget = target.GetComponent<RectTransform>();
            }

            gameObject.SetActive(true);
        }

        private void Awake()
        {
            InitEventsSystem();
        }

        private void Start()
        {
            // Turns off multi-touch for the whole application, not only for this gizmo, which
            // keeps the angle math to a single pointer.
            UnityEngine.Input.multiTouchEnabled = false;
        }

        /// <summary>
        /// Instantiates the prefab with no parent and no target; Initialize, Set or SetToChunk must
        /// follow before it tracks anything.
        /// </summary>
        public static RotationGizmo Create()
        {
            GameObject instance = UnityEngine.Object.Instantiate(Resources.Load(PREFAB_NAME)) as GameObject;
            RotationGizmo controller = instance.GetComponent<RotationGizmo>();

            return controller;
        }

        #region circle gesture handling

        /// <summary>
        /// Relative turn: post-multiplying adds angle degrees around the gizmo's forward axis on
        /// top of the current rotation, whereas SetRotation replaces the rotation.
        /// </summary>
        public void AddRotation(float angle)
        {
            transform.rotation = transform.rotation * Quaternion.AngleAxis(angle, transform.forward);
        }

        public void SetRotation(float angle)
        {
            gameObject.transform.rotation = Quaternion.AngleAxis(angle, transform.forward);
        }

        /// <summary>
        /// Pointer down, up, click, deselect and drag arrive through the EventTrigger entries added
        /// here, while begin drag and drag also arrive through this class's own drag-handler
        /// interfaces. Awake runs this once; calling it again would add a second set of entries and
        /// double every callback.
        /// </summary>
        private void InitEventsSystem()
        {
            EventTrigger trigger = gameObject.GetComponent<EventTrigger>();

            if (trigger == null)
            {
                trigger = gameObject.AddComponent<EventTrigger>();
            }

            if (trigger.triggers == null)
            {
                trigger.triggers = new List<EventTrigger.Entry>();
            }

            AddEventTrigger(trigger, OnPress, EventTriggerType.PointerDown);
            AddEventTrigger(trigger, OnRelease, EventTriggerType.PointerUp);
            AddEventTrigger(trigger, OnSelect, EventTriggerType.PointerClick);
            AddEventTrigger(trigger, OnDeselect, EventTriggerType.Deselect);
            AddEventTrigger(trigger, RaiseEvent_Drag, EventTriggerType.Drag);
        }

        /// <summary>
        /// Each entry gets its own TriggerEvent holding a single listener; the triggers list must
        /// already exist, which InitEventsSystem ensures.
        /// </summary>
        public void AddEventTrigger(EventTrigger eventTrigger, UnityEngine.Events.UnityAction<BaseEventData> action, EventTriggerType triggerType)
        {
            var trigger = new EventTrigger.TriggerEvent();
            trigger.AddListener(action);
            
            var entry = new EventTrigger.Entry
            {
                callback = trigger,
                eventID = triggerType
            };

            eventTrigger.triggers.Add(entry);
        }

        /// <summary>
        /// Clicking the gizmo plays the select sound and activates it again.
        /// </summary>
        private void OnSelect(BaseEventData eventData)
        {
            RaiseEvent_SelectSound();
            Select();
        }

        /// <summary>
        /// Fires when the EventSystem selection moves elsewhere, which only happens after Set or
        /// SetToChunk has selected this object.
        /// </summary>
        private void OnDeselect(BaseEventData eventData)
        {
            RaiseEvent_DeselectSound();
            Deselect();
        }

        private void OnPress(BaseEventData eventData)
        {
            // Unity's EventSystem sends pointer down before begin drag, so OnBeginDrag always sees
            // a fresh centre. Requires a camera tagged MainCamera.
            m_center = (Vector2)Camera.main.WorldToScreenPoint(transform.TransformPoint(m_gizmoGraphic.rectTransform.rect.center));
        }

        public void OnBeginDrag(PointerEventData ped)
        {
            // Is the pressed down position within the inner circle?
            float innerCircleArea = Mathf.Pow(ped.pressPosition.x - m_center.x, 2) + Mathf.Pow(ped.pressPosition.y - m_center.y, 2);

            // Squared distances are compared so no square root is needed. With m_center at (100,
            // 100), a press at (103, 104) gives 9 + 16 = 25, which is within 8² = 64, so the drag
            // moves the gizmo; a press at (110, 100) gives 100, so it rotates.
            float openRadiusSquared = Mathf.Pow(m_openRadius, 2);

            m_currentHandlingMode = (innerCircleArea <= openRadiusSquared) ? GizmoHandlingModeEnum.Movement : GizmoHandlingModeEnum.Rotation;
            HandleBeginDrag(ped);
        }

        public void OnDrag(PointerEventData ped)
        {
            HandleDrag(ped);
        }

        private void OnRelease(BaseEventData eventData)
        {
            // Every gesture ends here on pointer up; the cast holds because the EventSystem
            // delivers pointer events as PointerEventData.
            HandleEndDrag((PointerEventData)eventData);   
        }

        private void HandleBeginDrag(PointerEventData ped)
        {
            switch (m_currentHandlingMode)
            {
                case GizmoHandlingModeEnum.Movement:
                    // The graphics stay hidden while moving, and ResetPieceDragging restores them
                    // when the move ends.
                    m_gizmoGraphic.enabled = false;
                    m_thumbImage.enabled = false;
                    RaiseEvent_BeginMove(ped);
                    break;

                case GizmoHandlingModeEnum.Rotation:
                    // Pointer offset from the gizmo's pivot in screen space; it is the reference
                    // direction for the whole rotation drag.
                    m_rotationContext.initialTouchVector = ped.position - (Vector2)Camera.main.WorldToScreenPoint(transform.position);
                    m_rotationContext.initialGizmoRotation = transform.rotation;
                    RaiseEvent_RotationStart();
                    break;
            }
        }

        private void HandleDrag(PointerEventData ped)
        {
            switch (m_currentHandlingMode)
            {
                case GizmoHandlingModeEnum.Movement:
                    RaiseEvent_Move(ped);
                    break;

                case GizmoHandlingModeEnum.Rotation:
                    Vector2 currentTouchVector = ped.position - (Vector2)Camera.main.WorldToScreenPoint(transform.position);

                    // Vector2.Angle gives an unsigned value from 0 to 180 degrees, and the z of
                    // the cross product (x1·y2 − y1·x2) supplies the sign, positive for
                    // counter-clockwise. From (1, 0) to (0, 1): angle 90, z = 1, so +90; from (1,
                    // 0) to (0, −1): z = −1, so −90.
                    float angle = Vector2.Angle(m_rotationContext.initialTouchVector, currentTouchVector) * Mathf.Sign(Vector3.Cross(m_rotationContext.initialTouchVector, currentTouchVector).z);

                    // The rotation is rebuilt from the start snapshot each frame, so dragging back
                    // to the start direction restores the original orientation.
                    transform.rotation = m_rotationContext.initialGizmoRotation * Quaternion.AngleAxis(angle, transform.forward);

                    RaiseEvent_Rotate();
                    break;
            }
        }
        private void HandleEndDrag(PointerEventData ped)
        {
            switch (m_currentHandlingMode)
            {
                case GizmoHandlingModeEnum.Movement:
                    RaiseEvent_EndMove(ped);
                    ResetPieceDragging();
                    break;

                case GizmoHandlingModeEnum.Rotation:
                    RaiseEvent_RotationEnd();
                    break;

                // No drag happened, so this is a tap. Click is raised only when the release point
                // lies at or beyond the inner collider's radius in world units; taps inside that
                // circle raise nothing.
                case GizmoHandlingModeEnum.None:
                    Vector3 releasePosition = ped.pressEventCamera.ScreenToWorldPoint(ped.position);
                    float tapRaySquared = (releasePosition - transform.position).magnitude;

                    if (tapRaySquared >= m_innerCircle.radius)
                    {
                        RaiseEvent_Click(ped);
                    }
                    break;
            }
            // The reset and the confirm sound run on every pointer up, including taps.
            m_currentHandlingMode = GizmoHandlingModeEnum.None;
            RaiseEvent_ConfirmSound();
        }

        /// <summary>
        /// HandleEndDrag ends the drag on pointer up; this body only satisfies IEndDragHandler.
        /// </summary>
        public void OnEndDrag(PointerEventData ped)
        {
        }
        #endregion

        private void ResetPieceDragging()
        {
            // Snaps the gizmo back onto the target after a move; m_gizmoTarget must already be
            // set.
            gameObject.transform.position = m_gizmoTarget.gameObject.transform.position;
            m_chunkComponent = null;
            m_parentBeginDragHandler = null;
            m_parentDragHandler = null;
            m_parentEndDragHandler = null;
            m_thumbImage.enabled = true;
            m_gizmoGraphic.enabled = true;
        }

        /// <summary>
        /// Copies the target's world position and rotation, then reparents. SetParent keeps the
        /// world position here, so the gizmo stays over the target under its new parent. Selecting
        /// it in the EventSystem lets a later selection change run OnDeselect.
        /// </summary>
        public void Set(RectTransform target, Transform parent, Quaternion rotation = default(Quaternion))
        {
            m_gizmoTarget = target;
            gameObject.transform.position = target.transform.position;
            gameObject.transform.rotation = target.transform.rotation;
            gameObject.SetActive(true);
            gameObject.transform.SetParent(parent);
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(gameObject);
        }

        public void Select()
        {
            gameObject.SetActive(true);
        }

        public void SetToChunk(RectTransform target, Transform parent, Vector3 deltaBetweenChunkPieces)
        {
            m_gizmoTarget = target;
            // Parenting to the target with worldPositionStays false makes deltaBetweenChunkPieces
            // an offset in the target's local space. For a target rotated 90 degrees about z, an
            // offset of (1, 0, 0) ends up along world up. The second SetParent keeps that world
            // position under the new parent.
            gameObject.transform.SetParent(target.transform, false);
            gameObject.transform.localPosition = deltaBetweenChunkPieces;
            gameObject.transform.rotation = target.rotation;
            gameObject.SetActive(true);
            gameObject.transform.SetParent(parent);
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(gameObject);
        }

        public void Deselect()
        {
            // Listeners receive Deselected before the object goes inactive. The two assignments
            // below leave both references null whatever they held.
            RaiseEvent_Deselected();
            gameObject.SetActive(false);
            m_parentBeginDragHandler = m_parentBeginDragHandler != null ? null : m_parentBeginDragHandler;
            m_parentDragItem = m_parentDragItem != null ? null : m_parentDragItem;
        }
    }
}
