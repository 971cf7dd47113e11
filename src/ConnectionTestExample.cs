/*
 * Sends a connectivity check command that logs either success or the failure message, but only
 * when a ConnectivityManagerOld instance exists; otherwise it logs an error. The URL is left at
 * its empty default.
 */
using UnityEngine;
using CYDAVIK.Core.Utils.V1;
using CYDAVIK.Core.Synapse.V1;

public class ConnectionTestExample : MonoBehaviour
{
    public void CheckConnection()
    {
        Debug.Log("CheckConnection");
        if (ConnectivityManagerOld.instance != null)
        {
            Transmitter.instance.Send(new CheckConnectivitySC(isSuccess, isFail));
        }
        else
        {
            Debug.LogError("There is no ConectivityManager instance on the scene");
        }
    }

    private void isSuccess()
    {
        Debug.Log("Successful connection");
    }

    private void isFail(string obj)
    {
        Debug.LogError("Error: " + obj);
    }
}
