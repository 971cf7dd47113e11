using UnityEngine;
using CYDAVIK.UI.V1;
using BribeRex.Utility.V1;
using CYDAVIK.Core.Synapse.V1;

public class OfflinePopupHandler : MonoBehaviour,
                                   ISynapseListener<ValidatedSessionSC>,
                                   ISynapseListener<ShowOfflinePopupSC>,
                                   ISynapseListener<HideOfflinePopupSC>
{

    public BasicDialogController m_offlineDialog;
    private ShowOfflinePopupSC m_command;

    public void HandleSC(ShowOfflinePopupSC command)
    {
        m_command = command;
        ShowOfflinePopup();
    }

    private void ShowOfflinePopup()
    {
        Debug.Log("OfflinePopupHandler: ShowOfflinePopup");

        //ensure the loading indicator has been hidden:
        LoadingIndicatorHandler.instance.ShowProgressIndicator(false);

        //send the event that the popup was instantiated:
        Transmitter.instance.Send<PopupInstantiatedSC>(new PopupInstantiatedSC());

        //show a polite popup asking the user to reconnect:
        if (m_offlineDialog != null)
        {
            // a dialog still hiding from the last retry is shown again from the start
            m_offlineDialog.gameObject.SetActive(false);
            StartCoroutine(TransitionManager.DispatchObjectActiveEvent(m_offlineDialog.gameObject));
        }
    }

    public void HandleSC(HideOfflinePopupSC command)
    {
        HideOfflinePopup();
    }

    public void HandleSC(ValidatedSessionSC command)
    {
        HideOfflinePopup();
    }

    private void HideOfflinePopup()
    {
        Debug.Log("OfflinePopupHandler: HideOfflinePopup");
        //ensure the loading indicator has been hidden:
        LoadingIndicatorHandler.instance.ShowProgressIndicator(false);

        //send the event that the popups were destroyed:
        Transmitter.instance.Send<PopupsDestroyedSC>(new PopupsDestroyedSC());

        if (m_offlineDialog != null && m_offlineDialog.gameObject.activeSelf)
        {
            Debug.Log("OfflinePopupHandler: HideOfflinePopup: About to call m_offlineDialog.OnCancel()");
            m_offlineDialog.OnCancel();
        }
    }

    public void RetryConnection()
    {
        Debug.Log("OfflinePopupHandler: RetryConnection");
        LoadingIndicatorHandler.instance.ShowProgressIndicator(true);
        m_offlineDialog.OnAccept();
        ConstellationConnectivityManager.Instance.TestConnectivityStatus(true);

        // Goes on where the popup was asked for: its retry, or the page it was to open.
        if (m_command != null && m_command.retryAction != null)
        {
            m_command.retryAction();
        }
        else if (m_command != null && !string.IsNullOrEmpty(m_command.navigationGoto))
        {
            ConstellationConnectivityManager.Instance.CheckConnectionAndLoadScene(m_command.navigationGoto);
        }
    }
}
