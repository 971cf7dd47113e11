/*
 * Component that requires a Transmitter on the same object; its Start does nothing.
 */
using UnityEngine;

namespace CYDAVIK.Core.Synapse.V1
{
    [RequireComponent(typeof(Transmitter))]
    public class ActivityHandler : MonoBehaviour
    {
        private Transmitter m_transmitter;

        private void Start()
        {
        } 
    }
}
