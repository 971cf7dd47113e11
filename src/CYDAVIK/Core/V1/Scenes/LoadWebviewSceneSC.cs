/*
 * Asks the webview to open a path beginning with "/". SceneLoader attaches a callback that also
 * clears its loading flag, so listeners must invoke OnComplete.
 */
namespace CYDAVIK.Core.V1.Scenes
{
    using System;

    using CYDAVIK.Core.Synapse.V1;

    public class LoadWebviewSceneSC : SynapseCommand
    {
        public interface IListener : ISynapseListener<LoadWebviewSceneSC> { }

        public Action OnComplete;

        public string sceneName { get; private set; }

        public LoadWebviewSceneSC(string sceneName)
        {
            this.sceneName = sceneName;
        }

        public void ReverseThisCommand()
        {
        }
    }
}
