/*
 * Sent by UserDataManager the frame after its user data changed.
 */
namespace CYDAVIK.Core.Synapse.V1
{
    public class UserDataUpdatedSC : SynapseCommand
    {
    }
}
