/*
 * Delivers each Escape key press to the newest registered listener only, so the listener list acts
 * as a stack; the first instance to wake becomes the shared static instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class BackButtonManager : MonoBehaviour
{
	public interface BackButtonListener
	{
		void OnBackButtonPressed();
	}

	protected static BackButtonManager m_instance;
	protected List<BackButtonListener> m_backButtonListeners = new List<BackButtonListener>();

	public static BackButtonManager instance
	{
		get { return m_instance; }
	}

	void Awake()
	{
		if (m_instance == null)
		{
			m_instance = this;
		}
	}

	public void AddListener(BackButtonListener listener)
	{
		m_backButtonListeners.Add(listener);
	}

	public bool RemoveListener(BackButtonListener listener)
	{
		return m_backButtonListeners.Remove(listener);
	}

	void Update()
	{
		if (Input.GetKeyDown (KeyCode.Escape) && m_backButtonListeners.Count > 0){
			// Earlier listeners get nothing until the later ones are removed.
			m_backButtonListeners[m_backButtonListeners.Count-1].OnBackButtonPressed();
		}
	}
}
