/*
 * Plays the video activity a page started (showVideoActivity): the video UnityWebviewAppCallsMedia
 * keeps, through the app's video player, which tells it when the video is ready (its spinner then
 * hides) and when it ends; at the end (VideoAppCallEndSC) the video player hides and the page shows again.
 */
using CYDAVIK.Core.Synapse.V1;
using UnityEngine;

namespace CYDAVIK.DalneTia.Webview.Components
{
    public class VideoActivityPlayer : MonoBehaviour, ISynapseListener<VideoAppCallStartSC>, ISynapseListener<VideoAppCallEndSC>
    {
        public void HandleSC(VideoAppCallStartSC command)
        {
            UnityWebviewAppCallsMedia media = ConstellationAppCallParser.Instance.mediaAppCalls;
            VideoController.Instance.LoadAndPlayVideo(media.videoUrl, () =>
            {
                media.videoActivityOnReady();
                media.videoFirstFrameReady();
            }, media.videoActivityOnEnd);
        }

        public void HandleSC(VideoAppCallEndSC command)
        {
            ConstellationAppCallParser.Instance.mediaAppCalls.videoActivityBack();
        }
    }
}
