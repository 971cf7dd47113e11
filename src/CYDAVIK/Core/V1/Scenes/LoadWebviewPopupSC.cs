namespace CYDAVIK.Core.V1.Scenes
{
	/// <summary>
	/// This command creates a scene that becomes additive to the 
	/// current scene.  
	/// </summary>
	public class LoadWebviewPopupSC: CYDAVIK.Core.Synapse.V1.SynapseCommand, CYDAVIK.Core.Synapse.V1.ISynapseReversalCommand
	{	
		public interface IListener : CYDAVIK.Core.Synapse.V1.ISynapseListener<LoadWebviewPopupSC> { }

		public string popupUrl { get; private set; }
		public LoadWebviewPopupSC(string inPopupURL)
		{
			popupUrl = inPopupURL;
		}

		/// <summary>
		/// Reverses a load additve popup is not yet a reversable
		/// </summary>
		public void ReverseThisCommand()
		{

		}
	}
}
