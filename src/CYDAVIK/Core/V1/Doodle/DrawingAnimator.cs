/*
 * Replays a recorded stroke on a drawing surface. A PlayDrawingAnimationOC starts a stroke at the
 * path's first point, and each frame the inherited UpdateAnimation moves this object and extends
 * the stroke. At the end the stroke is finished and the surface cleared. Difficulty changes and
 * command queue resets interrupt playback, which also clears the surface.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

namespace CYDAVIK.Core.V1.Doodle
{
    public class DrawingAnimator : ProceduralAnimator, IMonoListener<SetLevelDifficultyOC>, IMonoListener<PlayDrawingAnimationOC>, IMonoListener<ResetCommandQueueOC>
    {
        DrawingController drawController;
        // Use this for initialization
        void Awake()
        {
			m_myTransform = transform;
        }
        void Start()
        {
            drawController = View.instance.GetComponentInChildren<DrawingController>();
        }

        // Update is called once per frame
        void Update()
        {
            UpdateAnimation();    
        }
        public float HandleOC(SetLevelDifficultyOC command)
        {
            Interrupt();
            return 0;
        }
        public float HandleOC(ResetCommandQueueOC command)
        {
            Interrupt();
            return 0;
        }
        public float HandleOC(PlayDrawingAnimationOC command)
        {
            // The start time and isPlaying are what UpdateAnimation reads on the following frames
            // to sample the path.
            timeWhenAnimationStart = Time.time;
            isPlaying = true;
            currentAnimationData = command.animationData;
            Vector3 startPos = currentAnimationData.GetStartPosition();
            drawController.StartDrawInTextureCoord(startPos);
            return 0;
        }
        public override void SetPosition(Vector3 posInTexture)
        {
			// Shifts texture coordinates to a centre origin. Example: a 512 by 256 surface maps
			// texture point (256,128) to local (0,0).
			Vector3 diff = new Vector3 (drawController.width/2, drawController.height/2 ,0);
			m_myTransform.localPosition = posInTexture - diff;
            drawController.DragDrawInTextureCoord(posInTexture);
        }


        protected override void OnAnimationEnd(Vector3 texPos)
        {
			Vector3 diff = new Vector3 (drawController.width/2, drawController.height/2 ,0);
			m_myTransform.localPosition = texPos - diff;
            drawController.EndDrawInTextureCoord(texPos);
            drawController.ClearDrawingSurface();
        }
        protected override void OnInterrupt()
        {
            isPlaying = false;
            drawController.ClearDrawingSurface();
        }
    }
}
