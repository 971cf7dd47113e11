/*
 * Rotates this object about its forward axis as the pointer is dragged around it, measured from
 * the rotation it had in Start. Begin drag records the pointer's starting angle, each drag frame
 * applies the angle swept since then, and end drag sets the stored angles back to zero.
 */
using UnityEngine.EventSystems;

public class TestGizmo : UnityEngine.MonoBehaviour, UnityEngine.EventSystems.IBeginDragHandler, UnityEngine.EventSystems.IDragHandler, UnityEngine.EventSystems.IEndDragHandler
{
    private UnityEngine.Quaternion originalRotation;

    private float startAngle;
    private float angle;
    private UnityEngine.Vector2 pos;

    public void Start()
    {
        originalRotation = transform.rotation;
    }

    public void OnBeginDrag(UnityEngine.EventSystems.PointerEventData ped)
    {
        InputIsDown(ped);
    }

    public void OnDrag(UnityEngine.EventSystems.PointerEventData ped)
    {
        InputIsHeld(ped);
    }

    public void OnEndDrag(UnityEngine.EventSystems.PointerEventData ped)
    {
        angle = 0;
        startAngle = 0;
    }

    public void InputIsDown(UnityEngine.EventSystems.PointerEventData ped)
    {
        pos = transform.position;
        UnityEngine.Vector2 cur = ped.position - pos;
        // Subtracting the stored angle, converted to radians, would let a drag continue from it.
        // OnEndDrag sets it to 0, so here the start angle is just the pointer's direction from
        // pos.
        startAngle = UnityEngine.Mathf.Atan2(cur.y, cur.x) - angle * UnityEngine.Mathf.Deg2Rad;
    }

    public void InputIsHeld(UnityEngine.EventSystems.PointerEventData ped)
    {
        UnityEngine.Vector2 cur = ped.position - pos;
        // Example: a pointer direction of (1, 0) at begin and (0, 1) now gives (π/2 − 0) × Rad2Deg
        // = 90 degrees.
        angle = (UnityEngine.Mathf.Atan2(cur.y, cur.x) - startAngle) * UnityEngine.Mathf.Rad2Deg;

        UnityEngine.Quaternion qua = UnityEngine.Quaternion.AngleAxis(angle, transform.forward);
        qua.y = 0;
        // Rebuilding from the z Euler angle keeps only the rotation about z.
        qua.eulerAngles = new UnityEngine.Vector3(0, 0, qua.eulerAngles.z);

        transform.rotation = originalRotation * qua;
    }
}
