/*
 * The in-app purchase service kept on the persistent object; purchases and restores asked for by
 * the web pages are handled here.
 */
using UnityEngine;

namespace CYDAVIK.DalneTia.IAP
{
    public class IAPManager : MonoBehaviour
    {
    }
}
