/*
 * Fills a dialog prefab's texts from inspector fields. OnAccept or OnCancel records the result,
 * starts the hide animation and sends PopupsDestroyedSC. m_done receives the result only later,
 * from the DialogAnimator's done callback, after the hide finishes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using BribeRex.Utility.V1;
using CYDAVIK.Core.Synapse.V1;

namespace BribeRex.Utility.V1
{
	/// <summary>
	/// Controlls a dialog box prefab with title and message text as well as Accept / Cancel buttons
	/// The texts can be symbol references and the buttons can be set to non-existant
	/// </summary>
	[ExecuteInEditMode]
	public class BasicDialogController : MonoBehaviour
	{
		public enum Result
		{
			Accept,
			Cancel
		}

		public class ResultEvent : UnityEvent<Result> { }

		public string m_title;
		public string m_message;
		public string m_button;
		public ResultEvent m_done;

		protected DialogAnimator m_dialogAnimator;
		/// <summary>
		/// Defaults to Cancel, so a hide finished without OnAccept or OnCancel reports Cancel.
		/// </summary>
		Result m_result = Result.Cancel;

		public Result result
		{
			get { return m_result; }
		}

		void Awake()
		{
			// With ExecuteInEditMode this also runs in the editor; empty values leave the prefab's
			// existing text unchanged.
			ApplyText("Popup/text-header", m_title);
			ApplyText("Popup/text-body", m_message);
			ApplyText("Popup/button-accept/Text", m_button);

			m_dialogAnimator = GetComponent<DialogAnimator>();
			// Needs a DialogAnimator on the same object; without one this line throws.
			m_dialogAnimator.m_done.AddListener(OnDialogAnimatorDone);
		}

		void OnDialogAnimatorDone()
		{
			if (m_done != null) {
				m_done.Invoke(m_result);
			}
		}
	
		public virtual void OnCancel(){
			m_result = Result.Cancel;
			m_dialogAnimator.PlayHideAnimation();
			CYDAVIK.Core.Synapse.V1.Transmitter.instance.Send(new CYDAVIK.Core.Synapse.V1.PopupsDestroyedSC());
		}
		public virtual void OnAccept(){
			Debug.Log("BasicDialogController: OnAccept");
			m_result = Result.Accept;
			m_dialogAnimator.PlayHideAnimation();
			CYDAVIK.Core.Synapse.V1.Transmitter.instance.Send(new CYDAVIK.Core.Synapse.V1.PopupsDestroyedSC());
		}

		 void DisableGameobject(){
		 	Debug.Log("BasicDialogController: DisableGameobject");
			gameObject.SetActive(false);
		}

		void ApplyText(string targetObjectName, string value)
		{
			if (!String.IsNullOrEmpty (value)) {
				// Find takes a slash path relative to this transform, so a renamed or moved child
				// is silently skipped.
				Transform targetObjectTransform = transform.Find (targetObjectName);
				
				if (targetObjectTransform != null) {
					Text targetText = targetObjectTransform.GetComponent<Text>();
					
					if (targetText != null) {
						targetText.text = value;
					}
				}
			}
		}
	}//class
}// namespace BribeRex.Utilty.V1
