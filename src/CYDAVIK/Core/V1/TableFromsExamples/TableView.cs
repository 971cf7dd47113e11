/*
 * Table view object with an index and pointer handler methods. Awake and OnPointerDown are empty;
 * the drag and up handlers only log.
 */
namespace CYDAVIK.Core.V1.TableFromsExamples
{
    using UnityEngine;
    using UnityEngine.EventSystems;
    using CYDAVIK.Core.V1.Frameworks.MonoMVC;
    using UnityEngine.UI;

    public class TableView : BindedObject
    {
        public int index { get; set; }

        void Awake()
        {
        }

        public void OnPointerDown(PointerEventData data)
        {
        }

        public void OnDrag(PointerEventData data)
        {
            Debug.Log("2 DV OnDrag");
        }

        public void OnPointerUp(PointerEventData data)
        {
            Debug.Log("3 DV OnPointerUp");
        }
    }
}
