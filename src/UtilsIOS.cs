/*
 * Declares a native iOS binding and provides an IgnoreMuteSwitch method that writes a log message.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using CYDAVIK.Core.Synapse.V1;

public class UtilsIOS : MonoBehaviour
{
    [DllImport("__Internal")]
    private static extern void _ignoreMuteSwitch();

    public static void IgnoreMuteSwitch()
    {
        Debug.Log("IgnoreMuteSwitch");
    }
}
