/*
 * The in-app purchase service, kept on the persistent object with the app's other managers.
 */
using UnityEngine;

namespace CYDAVIK.DalneTia.IAP
{
    public class IAPManager : MonoBehaviour
    {
    }
}
