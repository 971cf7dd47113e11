/*
 * Implemented by a component that wants commands of type T; the Transmitter finds it by this interface,
 * so no registration is needed.
 */
namespace CYDAVIK.Core.Synapse.V1
{
    public interface ISynapseListener<T>
    {
        void HandleSC(T command);
    }
}
