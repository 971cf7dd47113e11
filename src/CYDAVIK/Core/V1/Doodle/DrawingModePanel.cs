/*
 * IMGUI window of drawing-mode buttons that keeps the active mode and tool in step with the
 * Facade. Picking a mode first calls SelectToolContainer, which runs a SelectToolContainerIC and
 * then a SelectToolIC for the last known tool; after that it runs a SelectDrawingModeIC with layer
 * id -1. The SelectDrawingModeOC and SelectToolOC handlers write the mode and tool id they receive
 * back into the panel's properties. The mode list is built on the first window draw, and one
 * second after Start the current mode is sent once.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
	public class DrawingModePanel : MonoBehaviour, IMonoListener<SelectToolOC>, IMonoListener<SelectDrawingModeOC>
    {
        /// <summary>
        /// Button images are matched to drawindModeIds by index, so this list needs at least as
        /// many entries as there are modes, which is three.
        /// </summary>
        [SerializeField]
        List<Texture2D> m_modesImages;

        [SerializeField]
        Rect m_windowRect = new Rect(5, 50, 30, 90);

        public DrawingMode activeDrawingModeId{
            get;
            set;
        }

        public List<DrawingMode> drawindModeIds{
            get; set;
        }

        public int activeToolId{
            get;
            set;
        }

        public List<int> toolIds{
            get; set;
        }

        void Awake ()
        {
        }
           
        void Start()
        {
            StartCoroutine(InitializeDrawingMode());
        }

        IEnumerator InitializeDrawingMode()
        {
            yield return new WaitForSeconds(1f);
			Facade.instance.Run(new SelectDrawingModeIC (this.activeDrawingModeId, -1));
            SelectToolContainer (this.activeDrawingModeId);
        }

        void OnGUI()
        {

			m_windowRect = GUI.Window(271, m_windowRect, DoMyWindow, string.Empty);

        }

        void DoMyWindow(int windowID)
        {
            // The first draw only builds the list, selects NORMAL and returns, so the buttons
            // appear from the next OnGUI call on.
            if (drawindModeIds == null)
            {
                drawindModeIds = new List<DrawingMode>();
                drawindModeIds.Add(DrawingMode.MASKED_FILLING);
                drawindModeIds.Add(DrawingMode.MASKED_DRAWING);
                drawindModeIds.Add(DrawingMode.NORMAL);

                activeDrawingModeId = DrawingMode.NORMAL;
                return;
            }
            int i = 0;
            for (i =0; i <drawindModeIds.Count;i++)
            {
                // The active mode's button is tinted blue and every other button white.
                GUI.color = (drawindModeIds[i] ==activeDrawingModeId)?Color.blue:Color.white;
                if (GUI.Button(new Rect(5, 25 + 32 * i, 30, 30), m_modesImages[i]))
                {
                    activeDrawingModeId = drawindModeIds[i];
                    // The container and tool commands reach the Facade before the mode command
                    // that follows.
                    SelectToolContainer (this.activeDrawingModeId);
					
					Facade.instance.Run(new SelectDrawingModeIC (this.activeDrawingModeId, -1));
                }

            }
            
        }

        void SelectToolContainer(DrawingMode drawingMode)
        {
            int index = 0;
            // Only MASKED_FILLING picks container 1; MASKED_DRAWING and NORMAL both use container
            // 0.
            if (drawingMode == DrawingMode.MASKED_FILLING)
            {
				index = 1;
            }
			Facade.instance.Run (new SelectToolContainerIC (index));
			// Re-sends the tool id last reported by a SelectToolOC, or 0 if none has arrived yet.
			Facade.instance.Run (new SelectToolIC (this.activeToolId));
        }

        void SelectColor(int colorIndex)
        {
            Color c = new Color(UnityEngine.Random.Range(0, 256) / 256f, UnityEngine.Random.Range(0, 256) / 256f, UnityEngine.Random.Range(0, 256) / 256f, 255);
			Facade.instance.Run (new SelectColorIC (colorIndex, c));
        }

        public float HandleOC(SelectDrawingModeOC command)
		{
            // Overwrites the mode chosen locally with the one the command carries, so the buttons
            // show the mode that was applied.
            activeDrawingModeId = command.drawingMode;
			return 0f;
		}

        public float HandleOC(SelectToolOC command)
		{
			// Keeps the tool id so that SelectToolContainer can re-send it on the next mode
			// change.
			this.activeToolId = command.activeTool.id;
			return 0f;
		}
    }
}
