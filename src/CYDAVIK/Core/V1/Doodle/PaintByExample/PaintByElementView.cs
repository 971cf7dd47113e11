/*
 * Receives pointer press, drag and release events from Unity's event system on a UI element and
 * only writes a log line for each, changing no state.
 */
namespace CYDAVIK.Core.V1.Doodle.PaintByExample
{
using UnityEngine;
using UnityEngine.EventSystems;

public class PaintByElementView : MonoBehaviour, IPointerDownHandler, IEventSystemHandler, IPointerUpHandler, IDragHandler {
    public int index { get; private set; }

    public void OnPointerDown(PointerEventData data) {
        Debug.Log("1 PB PaintByElementView");
    }

    public void OnDrag(PointerEventData data) {
        Debug.Log("2 PB OnDrag");
    }

    public void OnPointerUp(PointerEventData data) {
        Debug.Log("3 DV OnPointerUp");
    }
}
}
