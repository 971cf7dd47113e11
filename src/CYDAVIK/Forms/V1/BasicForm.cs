/*
 * Collects the text of configured input fields into a key-to-text dictionary and raises m_onSubmit
 * with it whenever SubmitData is called.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace CYDAVIK.Forms.V1 {
	public class BasicForm : MonoBehaviour {
		[SerializeField]
		private UnityDictionaryEvent m_onSubmit;
		
	
		[SerializeField]
		private List<InputFieldContainer> m_formFields = new List<InputFieldContainer>();
		
		/// <summary>
		/// This dictionary is reused across submissions, so keys from earlier calls stay and every
		/// listener gets the same instance.
		/// </summary>
		private Dictionary<string, string> m_inputData = new Dictionary<string, string>();
		
		public void SubmitData() {
			// With duplicate keys, the last field's text wins. A field whose read throws, such as
			// one with no InputField assigned, is logged and skipped.
			foreach (InputFieldContainer field in m_formFields) {
				try {
					m_inputData[field.key] = field.val.text;
				} catch (System.Exception e) {
					Debug.LogError(e); 
				}
			}
			
			m_onSubmit.Invoke(m_inputData);
		}
	}
	
	[System.Serializable]
	public class InputFieldContainer {
		[SerializeField]
		private string m_key;
		
		[SerializeField]
		private InputField m_value;
		
		public string key { 
			get { 
				return m_key;
			}
		}
		
		public InputField val {
			get {
				return m_value;
			}
		}
	}
}
