using UnityEngine;
using UnityEngine.EventSystems;

namespace BribeRex.Utility.V1
{
    /// <summary>
    /// Simple DPI based drag threshold manager.
    /// </summary>
    public class DragThresholdManager : MonoBehaviour
    {

        private void Awake()
        {
            // Current desired behaviour from PO (2/24/17) is to update the threshold when the scene is loaded
            // the first time. This avoids any slowdown due to frequently resizing the threshold in a per-frame
            // check.
            UpdatePixelDrag(Screen.dpi);
        }

        /// <summary>
        /// Calculate a pixlelDragThreshold for the EventSystem that scales based on the 
        /// pixel density of the screen
        /// </summary>
        public void UpdatePixelDrag(float screenDpi)
        {
            EventSystem es = GetComponent<EventSystem>();
            // Optionally, use the actual drag threshold ratio for the device (eg
            // floor(dpi/160) might be appropriate for a 480 dpi device, coming in
            // at dragThresholdWidthInPixels/(dpi/160)
            int dragThresholdWidthInPixels = 100;
            float standardUnits = 8f;
            float dpi = Screen.dpi;

            es.pixelDragThreshold = Mathf.RoundToInt(screenDpi / dragThresholdWidthInPixels * standardUnits);
        }
    }
}
