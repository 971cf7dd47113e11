/*
 * Receives the level-difficulty and activity-start output commands. A difficulty change runs a
 * ClearLayerIC with argument -1 through the Facade, and starting an activity hands the command's
 * document to the overridable BuildNewDocument; both handlers return 0.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Doodle;

namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    public class ViewBuilder : MonoBehaviour, 
        IMonoListener<SetLevelDifficultyOC>,
        IMonoListener<StartActivityOC>
    {
        public virtual void BuildNewDocument(Document docBase)
        {
            Debug.Log("ViewBuilder BuildNewDocument");
        }

        public virtual void OnLevelDifficultyChanged(int levelDifficulty)
        {
            Debug.LogError("ViewBuilder SetLevelDifficultyOC");
        }

        public virtual float HandleOC(SetLevelDifficultyOC command)
        {
            Facade.instance.Run<ClearLayerIC>(new ClearLayerIC(-1));
            return 0;
        }

        public virtual float HandleOC(StartActivityOC command)
        {
            BuildNewDocument(command.document);
            return 0;
        }
    }
}
