/*
 * Runs a four-digit parent gate. Show (or Start) draws four random digits and writes them as words
 * to the CodeText label, and each number-button callback appends a digit that is echoed in
 * InputText. When the fourth digit arrives, the entry is checked once and the animator gets either
 * Hide or Wrong. The caller hears the outcome only when OnParentGateHidden runs, which deactivates
 * the object and passes Ok if the last check passed, otherwise Cancel.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using BribeRex.Utility.V1;

namespace BribeRex.Scene.V1
{
	public class ParentGateCodeController : MonoBehaviour {		
		/// <summary>
		/// Indexed by digit value 0 to 9, so each drawn digit maps straight to its spelled word.
		/// </summary>
		private readonly string[] m_numberText = new string[] {
			"Zero", "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine"
		};
		
		/// <summary>
		/// Set by the check in OnNumber and reset by Show; OnParentGateHidden reads it to choose Ok
		/// or Cancel, so closing without a match reports Cancel.
		/// </summary>
		private bool m_inputValidated = false;
		/// <summary>
		/// Its length fixes how many digits the user must enter.
		/// </summary>
		private int[] m_code = new int[4];
		private List<int> m_input = new List<int>();
		
		public enum Result {
			Ok,
			Cancel
		};
		
		private Animator m_animator;
		
		private UnityAction<Result> m_complete;
		
		public object m_tag = null;
		
		/// <summary>
		/// Joins the entered digits with single spaces, e.g. [3, 0, 7] becomes "3 0 7", and writes
		/// them to the object named InputText if it exists and has a Text.
		/// </summary>
		private void ApplyCodeInput() {
			string text = string.Empty;
			
			for (int i = 0; i < m_input.Count; ++i) {
				text += m_input[i];
				
				if (i < m_input.Count - 1) {
					text += " ";
				}
			}
			
			GameObject o = GameObject.Find("InputText");
			if (o != null) {
				Text inputText = o.GetComponent<Text>();
				
				if (inputText) {
					inputText.text = text;
				}
			}
		}
		
		private void BuildCode() {
			string text = string.Empty;
			
			for (int i = 0; i < m_code.Length; ++i) {
				// Range with int bounds excludes the upper bound, so each digit is 0 to 9 and
				// always a valid index into m_numberText.
				m_code[i] = UnityEngine.Random.Range(0, 10);
				text += m_numberText[m_code[i]];
				
				if (i < m_code.Length - 1) {
					text += ", ";
				}
			}
			
			GameObject o = GameObject.Find("CodeText");
			if (o != null)
			{
				Text codeText = o.GetComponent<Text>();
				
				if (codeText)
				{
					codeText.text = text;
				}
			}
		}
		
		public void Show(UnityAction<Result> action) {
			AnalyticsUtilities.AnalyticsCustomEvent("@musicVideo:parentGateCodeModal");

			m_complete = action;
			
			// Cleared so a pass from an earlier showing can't report Ok this time.
			m_inputValidated = false;
			
			gameObject.SetActive(true);
			
			m_input.Clear();
			BuildCode();
			ApplyCodeInput();
		}
		
		// Use this for initialization
		void Start () {
			BuildCode();
			
			m_input.Clear();
			
			m_animator = GetComponent<Animator>();
		}
		
		// Update is called once per frame
		void Update () {
		}
		
		private bool ValidateInput()
		{
			// An entry whose count differs from the code length counts as a failure.
			if (m_input.Count == m_code.Length)
			{
				for (int i = 0; i < m_input.Count; ++i)
				{
					if (m_input[i] != m_code[i])
					{
						AnalyticsUtilities.AnalyticsCustomEvent("@musicVideo:parentGateCode:failed");
						return false;
					}
				}
				
				AnalyticsUtilities.AnalyticsCustomEvent("@musicVideo:parentGateCode:success");
				return true;
			}
			
			AnalyticsUtilities.AnalyticsCustomEvent("@musicVideo:parentGateCode:failed");
			return false;
		}
		
		// Action callback from Unity
		public void OnClearInput()
		{
			m_input.Clear();
			ApplyCodeInput();
		}
		
		// Action callback from Unity
		public void OnClose()
		{
			m_animator.SetTrigger("Hide");
		}
		
		// Action callback from Unity
		public void OnParentGateHidden()
		{
			gameObject.SetActive(false);
			
			if (m_complete != null)
			{
				m_complete(m_inputValidated ? Result.Ok : Result.Cancel);
			}
		}

		// Action callback from Unity
		public void OnNumber(int value) {
			// Presses beyond the fourth digit are ignored, and after a wrong entry nothing more is
			// accepted until OnClearInput empties the list.
			if (m_input.Count < m_code.Length) {
				m_input.Add(value);
				ApplyCodeInput();
				
				if (m_input.Count == m_code.Length) {
					m_inputValidated = ValidateInput();
					
					// Without an animator the result is still stored, but neither trigger is set.
					if (m_animator != null) {
						if (m_inputValidated) {
							m_animator.SetTrigger("Hide");
						}
						else {
							m_animator.SetTrigger("Wrong");
						}
					}
				}
			}
		}
	}
}
