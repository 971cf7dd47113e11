/*
 * A command with no fields; its type alone carries the message.
 */
using CYDAVIK.Core.Synapse.V1;

public class HideOfflinePopupSC : SynapseCommand
{
}
