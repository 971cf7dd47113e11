using System;
using System.Collections.Generic;
using UnityEngine;

namespace CYDAVIK.WebServices.V1
{
	/**
	 * Data Structure that encapuslates everything for the load asset request:
	 * m_url - full url to the asset
	 * m_callback - completion callback with the asset (cast  it to whatever is needed)
	 * m_pivot - default pivot for images to use.
	 **/
	public class LoadWebAssetRequest<T> where T : UnityEngine.Object
	{
		public string m_url;
		public Action< bool, T, LoadWebAssetRequest<T> > m_callback;
		public Vector2 m_pivot;


		private Dictionary<string, object[]> m_callbackParams;
		

		public void AddCallbackParams(string key, object[] parameters)
		{
			if (string.IsNullOrEmpty(key) || parameters == null)
			{
				return;
			}

			if (m_callbackParams == null)
			{
				m_callbackParams = new Dictionary<string, object[]>();
			}

			if (!m_callbackParams.ContainsKey(key))
			{
				m_callbackParams.Add(key, parameters);
			}
		}

		public object[] GetParams(string key)
		{
			if (string.IsNullOrEmpty(key) || m_callbackParams == null || !m_callbackParams.ContainsKey(key))
			{
				return null;
			}

			return m_callbackParams[key];
		}
	}
}
