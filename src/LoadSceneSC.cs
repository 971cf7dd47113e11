/*
 * Asks SceneLoader to go somewhere: m_scene names a build scene, a scene-mapping key, a location key,
 * a webview path or URL, or else a popup. SceneLoader rewrites m_scene through the location map and,
 * unless m_doNotStack is set, records the scene it leaves in m_lastScene and m_lastParameters.
 * OnComplete runs once the destination has loaded.
 */
using System;
using System.Collections.Generic;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

public class LoadSceneSC : SynapseCommand
{
    public string m_scene;
    public Dictionary<string, string> m_parameters;
    public SerializableObject m_serializableParameters;
    public bool m_doNotStack;

    public string m_lastScene;
    public Dictionary<string, string> m_lastParameters;

    public Action OnComplete;

    public LoadSceneSC(string scene, Dictionary<string, string> parameters = null, bool doNotStack = false)
    {
        m_scene = scene;
        m_parameters = parameters;
        m_doNotStack = doNotStack;
    }
}
