/*
 * Sent by ConstellationWebServicesWrapper when a request found no server: the app goes on from its
 * cached save data or asks the user to reconnect.
 */
using CYDAVIK.Core.Synapse.V1;

namespace BribeRex.Synapse.V1
{
	public class OfflineSC : SynapseCommand
	{
		public OfflineSC()
		{
		}
	}
}
