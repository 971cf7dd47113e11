/*
 * A component on the PersistentScenesContainer's object that builds one kept-alive scene: it names
 * the scene and starts it, handing the page to RegisterAsPersistentScene.
 */
using System.Collections;

namespace CYDAVIK.Core.V1.Scenes
{
    public interface IPersistentSceneLoader
    {
        string GetPersistentSceneName();
        IEnumerator WaitForStartPersistentScene();
    }
}
