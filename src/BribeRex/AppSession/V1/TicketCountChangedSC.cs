/*
 * Sent when the active user's ticket count has changed (earned, or synchronised from the backend);
 * screens showing the count refresh it.
 */
namespace BribeRex.AppSession.V1
{
	public class TicketCountChangedSC : CYDAVIK.Core.Synapse.V1.SynapseCommand
	{
		public TicketCountChangedSC() : base()
		{
		}
	}
}
