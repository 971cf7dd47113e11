/*
 * Carries the signed-in user's new ticket total; UserDataManager adds the gain to the user's points.
 */
namespace CYDAVIK.Core.Synapse.V1
{
    public class TicketSC : SynapseCommand
    {
        public int m_points;

        public TicketSC(int points)
        {
            m_points = points;
        }
    }
}
