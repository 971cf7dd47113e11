/*
 * Command asking for the offline popup, carrying what its retry should do next: a scene to go to
 * or an action to run. Each constructor sets at most one, leaving the other null.
 */
using UnityEngine;
using UnityEngine.Events;
using CYDAVIK.Core.Synapse.V1;

public class ShowOfflinePopupSC : SynapseCommand
{
    public ShowOfflinePopupSC() { }

    public ShowOfflinePopupSC(string navigationGoto) { m_navigationGoto = navigationGoto; }

    public ShowOfflinePopupSC(UnityAction retryAction) { m_retryAction = retryAction; }

    protected string m_navigationGoto;
    public string navigationGoto
    {
        get { return m_navigationGoto; }
    }

    protected UnityAction m_retryAction;
    public UnityAction retryAction
    {
        get { return m_retryAction; }
    }

}
