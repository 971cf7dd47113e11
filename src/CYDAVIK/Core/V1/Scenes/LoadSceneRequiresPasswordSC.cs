/*
 * SceneLoader sends this when a password-guarded scene is requested without validation, and it
 * carries the refused request unchanged.
 */
namespace CYDAVIK.Core.V1.Scenes
{
    using CYDAVIK.Core.Synapse.V1;

    public class LoadSceneRequiresPasswordSC : SynapseCommand
    {
        public LoadSceneSC m_loadSceneSC;

        public LoadSceneRequiresPasswordSC(LoadSceneSC command)
        {
            m_loadSceneSC = command;
        }
    }
}
