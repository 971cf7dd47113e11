using System;
using System.Collections.Generic;
using UnityEngine;
using BestHTTP;

/// <summary>
/// Handles downloading multiple urls with the eventual goal of
/// downloading every one of them successfully.
/// </summary>
public class BatchDownloader<Key>
{
	// Completion event types

	public delegate void Complete(BatchDownloader<Key> batchDownloader, bool allDownloadsCompleted);
	public delegate void Error(BatchDownloader<Key> batchDownloader, ErrorCode errorCode);
	public delegate void DownloadComplete(BatchDownloader<Key> batchDownloader, HTTPRequest request, HTTPResponse response);

	// Events

	private event Complete OnComplete;
	private event Error OnError;
	private event DownloadComplete OnDownloadComplete;

	// Enums

	public enum ErrorCode
	{
		Network,
		Unknown
	}

	// Members

	public Dictionary<Key, HTTPResponse> results{
		get { return new Dictionary<Key, HTTPResponse>(m_results); }
	}

	private int m_current;
	private bool m_running;
	private bool m_stop;
	private List<string> m_urls = new List<string>();
	private List<Key> m_keys = new List<Key>();
	private Dictionary<Key, HTTPResponse> m_results = new Dictionary<Key, HTTPResponse>();

	// Methods

	public void AddUrl(Key key, string url)
	{
		if (m_running)
		{
			throw new Exception("Downloader is already running!");
		}

		m_urls.Add(url);
		m_keys.Add(key);
	}
	public void Run(Complete complete, Error error, DownloadComplete downloadComplete)
	{
		if (m_running)
		{
				throw new Exception ("Downloader is already running!");
		}

		OnComplete = complete;
		OnError = error;
		OnDownloadComplete = downloadComplete;

		m_results.Clear();

		// Start the download

		m_running = true;
		m_current = 0;

		// Handle the case of no URLS

		if (m_urls.Count == 0)
		{
			Finish();
			if(OnComplete != null)
			{
				OnComplete(this, true);
			}
		}
		else
		{
			StartNextDownload ();
		}
	}
	public void Stop()
	{
		m_stop = true;
	}
	void StartNextDownload()
	{
		string url = m_urls [m_current];
		if (String.IsNullOrEmpty (url)) {
			// The string is empty or null, so we can just move onto the next url.
			SkipDownload ();
		} else {
			// Setup the file download.

			var request = new HTTPRequest(new Uri(url), HTTPMethods.Get, DownloadCompleteInternal);
			request.Send();
		}
	}
	void Finish()
	{
		m_running = false;
		m_stop = false;
		m_keys.Clear();
		m_urls.Clear();
		m_current = 0;
	}
	protected void SkipDownload()
	{
		#if CYDAVIK_DEBUG_DOWNLOADING
		Debug.Log("Skipping file at index location: "+m_current);
		#endif

		// Store the result.

		Key key = m_keys[m_current];
		m_results.Add(key, null);

		// Go to the next one.

		m_current++;
		MoveToNextDownload();
	}
	protected void MoveToNextDownload()
	{
		if (!m_stop && m_current < m_urls.Count)
		{
			StartNextDownload();
		}
		else
		{
			bool downloadComplete = m_current == m_urls.Count;
			Finish();

			if(OnComplete != null)
			{
				OnComplete(this, downloadComplete);
			}
		}
	}

	#region Events

	void DownloadCompleteInternal( HTTPRequest originalRequest, HTTPResponse response )
	{
		try
		{
			if (!response.IsSuccess)
			{
				Finish();

				if(OnError != null)
				{
					OnError(this, ErrorCode.Network);
				}
			}
			else
			{
				// Store the result.

				Key key = m_keys[m_current++];
				m_results.Add(key, response);
				if(OnDownloadComplete != null)
				{
					OnDownloadComplete(this, originalRequest, response);
				}

				MoveToNextDownload();
			}
		}
		catch (Exception e)
		{
			Debug.LogException(e);
			Finish();

			if(OnError != null)
			{
				OnError(this, ErrorCode.Unknown);
			}
		}
	}

	#endregion
}
