// Stand-in for the Unity engine: WWW and UnityWebRequest. Nothing connects anywhere: a request
// to a network host finishes at once with the error "unreachable"; a file:// URL reads the local file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	internal static class OfflineFetch
	{
		public const string Unreachable = "unreachable";

		// Reads a file:// URL; any other URL answers the "unreachable" error.
		public static byte[] Fetch(string url, out string error)
		{
			error = null;
			if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				string path = Uri.UnescapeDataString(url.Substring("file://".Length));
				try
				{
					return File.ReadAllBytes(path);
				}
				catch (Exception e)
				{
					error = "Couldn't open file " + path + ": " + e.Message;
					return null;
				}
			}
			error = Unreachable;
			return null;
		}
	}

	// Finished as soon as it is made, so `yield return www` resumes on the next frame.
	public class WWW : CustomYieldInstruction, IDisposable
	{
		readonly byte[] content;

		public WWW(string url)
		{
			this.url = url;
			string err;
			content = OfflineFetch.Fetch(url, out err);
			error = err;
		}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url)
		{
		}

		public string url { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return true; } }
		public override bool keepWaiting { get { return false; } }
		public string text { get { return content == null ? "" : Encoding.UTF8.GetString(content); } }

		/// <summary>
		/// Each read makes a new texture from the downloaded bytes, as the engine's does.
		/// </summary>
		public Texture2D texture
		{
			get
			{
				var textureValue = new Texture2D(2, 2);
				if (content != null)
				{
					textureValue.LoadImage(content);
				}
				return textureValue;
			}
		}

		public void Dispose()
		{
		}
	}
}

namespace UnityEngine.Networking
{
	public class DownloadHandler : IDisposable
	{
		internal byte[] content;
		public string text { get { return content == null ? null : Encoding.UTF8.GetString(content); } }
		public bool isDone { get; internal set; }

		public void Dispose()
		{
		}
	}

	public class DownloadHandlerBuffer : DownloadHandler
	{
	}

	public class UploadHandler : IDisposable
	{
		public void Dispose()
		{
		}
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		public UnityWebRequest webRequest { get; internal set; }
	}

	public class UnityWebRequest : IDisposable
	{
		public const string kHttpVerbGET = "GET";

		public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
		{
			this.url = url;
			this.method = method;
			this.downloadHandler = downloadHandler;
			this.uploadHandler = uploadHandler;
		}

		public string url { get; set; }
		public string method { get; set; } = kHttpVerbGET;
		public DownloadHandler downloadHandler { get; set; }
		public UploadHandler uploadHandler { get; set; }
		public string error { get; private set; }
		public bool isDone { get; private set; }
		public bool isError { get { return error != null; } }
		public long responseCode { get; private set; }

		public static UnityWebRequest Get(string uri)
		{
			return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
		}

		public AsyncOperation Send()
		{
			return SendWebRequest();
		}

		// Completes at once: a file:// URL is read, anything else ends with the "unreachable" error.
		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			string err;
			byte[] content = OfflineFetch.Fetch(url, out err);
			error = err;
			responseCode = err == null ? 200 : 0;
			if (downloadHandler != null)
			{
				downloadHandler.content = content;
				downloadHandler.isDone = true;
			}
			isDone = true;
			UnityWebRequestAsyncOperation op = new UnityWebRequestAsyncOperation();
			op.webRequest = this;
			op.SetDone();
			return op;
		}

		public void Dispose()
		{
		}
	}
}
