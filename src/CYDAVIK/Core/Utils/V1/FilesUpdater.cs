/*
 * Downloads one file per coroutine and names it from the response headers. It then counts the
 * file, reports progress and starts the next queued URL.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BestHTTP;

namespace CYDAVIK.Core.Utils.V1
{
	public class FilesUpdater : BaseUpdater<FilesUpdater>
	{
		public override IEnumerator Download(string url, string pathToSave)
		{

			// Waits one frame before the request, which blocks the calling thread.
			yield return null;

			var response = UrlExtensions.DownloadContent(new Uri(url));
			SaveFile(response.GetFilename(), pathToSave, response.Data);

			m_downloadedFiles++;
			CheckProgress();

			CheckQueue((s) =>
			{
				StartCoroutine(Download(s, pathToSave));
			});

		}
	}
}
