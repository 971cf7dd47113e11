/*
 * Asks the partner app opened by the deep link to show one of its scenes.
 */
namespace CYDAVIK.Deeplink.V1
{
    public class LoadSceneDeeplinkMessage : DeeplinkMessage
    {
        public string sceneName;

        public LoadSceneDeeplinkMessage(string sceneName)
        {
            this.sceneName = sceneName;
        }
    }
}
