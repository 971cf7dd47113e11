/*
 * A Synapse command type carrying no data beyond its type.
 */
using BribeRex.Utility.V1;
using CYDAVIK.Core.Synapse.V1;


namespace BribeRex.Synapse.V1
{
	public class CannotValidateSessionSC : SynapseCommand
	{
		public CannotValidateSessionSC()
		{
		}
	}//class
}// namespace
