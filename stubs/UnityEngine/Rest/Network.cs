// Stand-in for the Unity engine: WWW, WWWForm and UnityWebRequest. Nothing connects anywhere: a request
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

	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, byte[]>> fields = new List<KeyValuePair<string, byte[]>>();
		readonly Dictionary<string, string> headerList = new Dictionary<string, string>();

		public WWWForm()
		{
			headerList["Content-Type"] = "application/x-www-form-urlencoded";
		}

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, byte[]>(fieldName, Encoding.UTF8.GetBytes(value ?? "")));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}

		public void AddBinaryData(string fieldName, byte[] contents)
		{
			fields.Add(new KeyValuePair<string, byte[]>(fieldName, contents ?? new byte[0]));
		}

		public Dictionary<string, string> headers { get { return new Dictionary<string, string>(headerList); } }

		public byte[] data
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, byte[]> f in fields)
				{
					if (sb.Length > 0)
					{
						sb.Append('&');
					}
					sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(Encoding.UTF8.GetString(f.Value)));
				}
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}
	}

	// Finished as soon as it is made, so `yield return www` resumes on the next frame.
	public class WWW : CustomYieldInstruction, IDisposable
	{
		readonly byte[] content;
		Texture2D textureValue;

		public WWW(string url)
		{
			this.url = url;
			string err;
			content = OfflineFetch.Fetch(url, out err);
			error = err;
		}

		public WWW(string url, WWWForm form) : this(url)
		{
		}

		public WWW(string url, byte[] postData) : this(url)
		{
		}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url)
		{
		}

		public string url { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public float uploadProgress { get { return 1f; } }
		public int bytesDownloaded { get { return content == null ? 0 : content.Length; } }
		public override bool keepWaiting { get { return false; } }

		public Dictionary<string, string> responseHeaders
		{
			get { return new Dictionary<string, string>(); }
		}

		public byte[] bytes { get { return content ?? new byte[0]; } }
		public string text { get { return content == null ? "" : Encoding.UTF8.GetString(content); } }

		public Texture2D texture
		{
			get
			{
				if (textureValue == null)
				{
					textureValue = new Texture2D(2, 2);
					if (content != null)
					{
						textureValue.LoadImage(content);
					}
				}
				return textureValue;
			}
		}

		public void LoadImageIntoTexture(Texture2D tex)
		{
			if (content != null && tex != null)
			{
				tex.LoadImage(content);
			}
		}

		public static string EscapeURL(string s)
		{
			return Uri.EscapeDataString(s ?? "");
		}

		public static string UnEscapeURL(string s)
		{
			return Uri.UnescapeDataString(s ?? "");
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

		public byte[] data { get { return content; } }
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
		public byte[] data { get; internal set; }

		public void Dispose()
		{
		}
	}

	public class UploadHandlerRaw : UploadHandler
	{
		public UploadHandlerRaw(byte[] data)
		{
			this.data = data;
		}
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		public UnityWebRequest webRequest { get; internal set; }
	}

	public class UnityWebRequest : IDisposable
	{
		public const string kHttpVerbGET = "GET";
		public const string kHttpVerbPOST = "POST";

		readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>();

		public UnityWebRequest()
		{
		}

		public UnityWebRequest(string url)
		{
			this.url = url;
		}

		public UnityWebRequest(string url, string method)
		{
			this.url = url;
			this.method = method;
		}

		public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
		{
			this.url = url;
			this.method = method;
			this.downloadHandler = downloadHandler;
			this.uploadHandler = uploadHandler;
		}

		public string url { get; set; }
		public string method { get; set; } = kHttpVerbGET;
		public int timeout { get; set; }
		public DownloadHandler downloadHandler { get; set; }
		public UploadHandler uploadHandler { get; set; }
		public string error { get; private set; }
		public bool isDone { get; private set; }
		public bool isNetworkError { get { return isDone && error != null && responseCode == 0; } }
		public bool isHttpError { get { return responseCode >= 400; } }
		public bool isError { get { return error != null; } }
		public long responseCode { get; private set; }
		public float downloadProgress { get { return isDone ? 1f : 0f; } }
		public float uploadProgress { get { return isDone ? 1f : 0f; } }

		public static UnityWebRequest Get(string uri)
		{
			return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
		}

		public static UnityWebRequest Post(string uri, WWWForm formData)
		{
			return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(formData != null ? formData.data : null));
		}

		public static UnityWebRequest Post(string uri, string postData)
		{
			return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(Encoding.UTF8.GetBytes(postData ?? "")));
		}

		public void SetRequestHeader(string name, string value)
		{
			requestHeaders[name] = value;
		}

		public string GetRequestHeader(string name)
		{
			string v;
			return requestHeaders.TryGetValue(name, out v) ? v : null;
		}

		public string GetResponseHeader(string name)
		{
			return null;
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

		public void Abort()
		{
		}

		public void Dispose()
		{
		}
	}
}
