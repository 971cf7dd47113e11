/*
 * Fetches a URL synchronously with BestHTTP and pulls a download's file name from the
 * content-disposition header or a plain filename header.
 */
using System;
using System.Threading;
using BestHTTP;

namespace CYDAVIK.Core.Utils.V1
{
	public static class UrlExtensions
	{
		public const string CONTENT_DISPOSITION = "content-disposition";

		public static HTTPResponse DownloadContent(this Uri url)
		{
			var request = new HTTPRequest(url);
			request.Send();

			// Polls every 100 ms, blocking the calling thread until the state reaches Finished or
			// a later enum value.
			while (request.State < HTTPRequestStates.Finished)
			{
				Thread.Sleep(100);
			}

			return request.Response;
		}

		public static string GetFilename(this HTTPResponse resp)
		{
			if (resp.Headers.ContainsKey(CONTENT_DISPOSITION))
			{
				string cd = resp.Headers[CONTENT_DISPOSITION][0];
				// For filename="report.zip" this keeps report.zip. An unquoted name yields an
				// empty string.
				string filename = cd.After("filename=\"");
				return filename.Before("\"");
			}

			if (resp.Headers.ContainsKey("filename"))
			{
				return resp.Headers["filename"][0];
			}

			return string.Empty;
		}
	}
}
