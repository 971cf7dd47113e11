/*
 * Builds the dot-to-dot view for a document and animates the helper circle. BuildNewDocument
 * creates the circle once, runs the base build, replaces every dot view with new ones made from
 * the document's DotInfo records, and places the circle on the current dot. When a difficulty
 * panel exists, it also pushes the level count and auto-drawing mode to it and the controller.
 * HandleOC reacts to UpdateCurrentCircleAroundDotPositionOC by moving the circle and, if asked,
 * showing or hiding it. m_dots is indexed by dot id, so its order must match the ids.
 */
using CYDAVIK.Core.V1.Frameworks.MonoMVC;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CYDAVIK.Core.V1.Doodle.DotToDotExample
{
    public class DotToDotViewBuilder : DrawingViewBuilder, IMonoListener<UpdateCurrentCircleAroundDotPositionOC>
    {
        [SerializeField]
        GameObject m_dotViewContainer = null;

        [SerializeField]
        GameObject m_dotPrefab = null;

        [SerializeField]
        GameObject m_dotCirclePrefab = null;

        GameObject m_circle = null;

        /// <summary>
        /// Distance moved per frame by MoveCircle, in the circle's translation units.
        /// </summary>
        float circleSpeed = 6.0f;

        Coroutine m_moveCircleCoroutine = null;

        List<DotView> m_dots = new List<DotView>();

        public override void BuildNewDocument(Document doc)
        {
            // The circle survives rebuilds. Its initial visibility is set only here and later by
            // HandleOC.
            if (m_circle == null)
            {
                m_circle = Instantiate(m_dotCirclePrefab);
                m_circle.transform.SetParent(m_dotViewContainer.transform);
                m_circle.SetActive((doc as DotToDotDocument).levels.GetById(doc.currentLevelDifficulty).isVisibleDotHelper);

            }

            base.BuildNewDocument(doc);

            ClearAllDots();

            BuildDots((doc as DotToDotDocument).dots);

            SetCirclePosition((doc as DotToDotDocument).currentDotIndex);

            if (ChangeLevelDifficultyPanel.instance != null)
            {
                ChangeLevelDifficultyPanel.instance.currentLevelDifficulty = doc.currentLevelDifficulty;
                // The level count becomes the maximum difficulty, e.g. four level records give 4.
                ChangeLevelDifficultyPanel.instance.maxLevelDifficulty = (doc as DotToDotDocument).levels.count;

                var drawingController = DrawingController.instance as DotToDotDrawingController;
                drawingController.ChangeAutoDrawingState((doc as DotToDotDocument).levels.GetById(doc.currentLevelDifficulty).isClickNeeded);
            }
        }


        private void ClearAllDots()
        {            
            foreach (var dot in m_dots)
            {
                DestroyObject(dot.gameObject);
            }
            m_dots.Clear();
        }

        DotView currDot;

        private void BuildDots(DotInfoContainer dots)
        {
            // One controller is found for all dots and handed to each DotView, which forwards its
            // pointer events to it.
            var dotToDotDrawingController = transform.GetComponentInChildren<DotToDotDrawingController>();
            foreach (DotInfo DotInfo in dots.children.Values)
            {
                GameObject dotObj = Instantiate(m_dotPrefab);
                DotView dotView = dotObj.AddComponent<DotView>();
                m_dots.Add(dotView);
                // Dot ids are 0-based, but the object name and label are 1-based, so id 0 shows as
                // "1".
                dotView.index = DotInfo.id;
                dotView.dotToDotDrawingController = dotToDotDrawingController;
                dotObj.name = "dot_" + (DotInfo.id + 1);
                dotObj.transform.SetParent(m_dotViewContainer.transform);
                dotObj.transform.localPosition = DotInfo.position;
                // Colour is set after instantiation on the prefab's Image component.
                dotObj.GetComponent<Image>().color = Color.blue;

                Text dotText = dotObj.GetComponentInChildren<Text>();
                dotText.text = (DotInfo.id + 1).ToString();


            }
        }

        public void SetCirclePosition(int dotIndex)
        {
            // Stops any running move, so two coroutines never drive the circle at once.
            if (m_moveCircleCoroutine != null)
            {
                StopCoroutine(m_moveCircleCoroutine);
                m_moveCircleCoroutine = null;
            }

            // Dot 0 is placed instantly; any other dot is reached by animation.
            if (dotIndex == 0)
            {
                m_circle.transform.position = m_dots[dotIndex].transform.position;
                return;
            }

            // m_dots[dotIndex] assumes the list position equals the dot id, as BuildDots produces
            // when ids are enumerated in order.
            m_moveCircleCoroutine = StartCoroutine(MoveCircle(m_dots[dotIndex].transform.position));            
        }

        public float HandleOC(UpdateCurrentCircleAroundDotPositionOC command)
        {
            // The circle always moves, even for commands that only change visibility; those carry
            // dotIndex 0.
            SetCirclePosition(command.dotIndex);

            if (command.isStateUpdateNeeded)
            {
                SetActiveCircleAroundDot(command.isActive);
            }
            return 0.0f;
        }

        public void SetActiveCircleAroundDot(bool state)
        {
            m_circle.SetActive(state);
        }


        private IEnumerator MoveCircle(Vector3 targetPos)
        {
            // The direction is fixed at the start. A 6-unit step taken straight along the line
            // always lands inside the 10-unit-wide window around the target at some frame, which
            // ends the loop.
            Vector3 deltaPosition = (targetPos - m_circle.transform.position).normalized;
            while (Vector3.Distance(targetPos, m_circle.transform.position) > 5)
            {
                m_circle.transform.Translate(deltaPosition * circleSpeed);
                
                yield return null;
            }

            // Snaps exactly onto the target once the circle is within 5 units.
            m_circle.transform.position = targetPos;

            yield return null;
        }
    }
}
