/*
 * An empty component that SRDebuggerWrapper attaches in debug builds.
 */
namespace CYDAVIK.DalneTia.Debugger.V1
{
    using UnityEngine;

    public class OpenSRDebugOnShake : MonoBehaviour
    {
    }
}
