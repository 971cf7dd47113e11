/*
 * Builds a modal from the Modal prefab in Resources. It copies the title, message and accept
 * callback from the parameters, parents the modal under the UI layer's modal canvas without
 * keeping its world position, and starts it hidden.
 */
using UnityEngine;
using CYDAVIK.Core.V1.UI;
using UnityEngine.UI;

namespace CYDAVIK.Puzzles.V1.UI {
	public class BasicModal : Modal {
		public class Parameters : CYDAVIK.Core.V1.UI.Modal.Parameters {

		}
		
		public static readonly string PREFAB_NAME = "Modal";
		
		public static BasicModal Create(UILayer uiLayer, object parameters) {
			// parameters must be a BasicModal.Parameters; anything else makes the cast null, and
			// the lines below then throw.
			Parameters param = parameters as Parameters;
			GameObject go = Instantiate(Resources.Load(PREFAB_NAME)) as GameObject;
			BasicModal modal = go.GetComponent<BasicModal>();
			modal.m_title.text = param.m_title;
			modal.m_message.text = param.m_message;
			modal.Accept = param.m_acceptCallback;
			go.transform.SetParent(uiLayer.modalCanvas.transform, false);
			modal.Hide();
			return modal;
		}
	}
}
