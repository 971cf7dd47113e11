/*
 * Defines a synapse command with no fields, so only its type tells it apart.
 */
using CYDAVIK.Core.Synapse.V1;
using BribeRex;

namespace BribeRex.AppSession.V1
{
	public class UsersModifiedSC : CYDAVIK.Core.Synapse.V1.SynapseCommand
	{
		public UsersModifiedSC() : base()
		{
		}
	}
}
