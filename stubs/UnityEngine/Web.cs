// Stand-in of the Unity engine API (WWW, WWWForm) for running the game without Unity: requests really go
// over HTTP (System.Net.Http), started at once in the background, to where Engine.Route sends them (the
// stand-in services on this machine, the original host and path carried in the path). With
// Engine.Offline or no Engine.ServicesUrl a request fails at once, as with no connection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		// Requests only ever go to the stand-in services on this machine: no proxy.
		static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(30) };

		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		volatile bool done;
		byte[] body = new byte[0];
		string failure, decoded;
		Texture2D tex;

		public string url { get; private set; }

		public WWW(string url) : this(url, (byte[])null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

		public WWW(string url, byte[] postData, Hashtable headers)
		{
			this.url = url;
			if (Engine.Offline || string.IsNullOrEmpty(Engine.ServicesUrl))
			{
				failure = "Couldn't resolve host name";
				done = true;
				return;
			}
			HttpRequestMessage request;
			try
			{
				request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, Engine.Route(url));
			}
			catch (Exception)
			{
				failure = "Malformed URL";
				done = true;
				return;
			}
			if (postData != null)
			{
				request.Content = new ByteArrayContent(postData);
				request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
			}
			if (headers != null)
				foreach (DictionaryEntry h in headers)
				{
					string name = Convert.ToString(h.Key), value = Convert.ToString(h.Value);
					if (request.Content != null && name.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
					{
						request.Content.Headers.Remove(name);
						request.Content.Headers.TryAddWithoutValidation(name, value);
					}
					else request.Headers.TryAddWithoutValidation(name, value);
				}
			Task.Run(() => Run(request));
		}

		async Task Run(HttpRequestMessage request)
		{
			try
			{
				using (HttpResponseMessage response = await client.SendAsync(request, cancel.Token))
				{
					body = await response.Content.ReadAsByteArrayAsync();
					if ((int)response.StatusCode >= 400) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (OperationCanceledException)
			{
				failure = cancel.IsCancellationRequested ? "Request aborted" : "Operation timed out";
			}
			catch (Exception)
			{
				failure = "Couldn't connect to host";
			}
			finally
			{
				request.Dispose();
				done = true;
			}
		}

		public bool isDone { get { return done; } }
		/// <summary>null on success, else what went wrong ("404 Not Found", "Couldn't connect to host" ...).</summary>
		public string error { get { return done ? failure : null; } }

		public string text
		{
			get
			{
				if (!done) return string.Empty;
				if (decoded == null)
				{
					int skip = body.Length >= 3 && body[0] == 0xEF && body[1] == 0xBB && body[2] == 0xBF ? 3 : 0;
					decoded = Encoding.UTF8.GetString(body, skip, body.Length - skip);
				}
				return decoded;
			}
		}

		/// <summary>A blank placeholder: images are not decoded.</summary>
		public Texture2D texture { get { return tex ?? (tex = new Texture2D(2, 2)); } }

		public void Dispose() { if (!done) cancel.Cancel(); }

		public static string EscapeURL(string s) { return EscapeURL(s, Encoding.UTF8); }
		public static string EscapeURL(string s, Encoding e)
		{
			if (s == null) return null;
			var sb = new StringBuilder();
			foreach (byte b in e.GetBytes(s))
			{
				char c = (char)b;
				if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-' || c == '_' || c == '.' || c == '~') sb.Append(c);
				else if (c == ' ') sb.Append('+');
				else sb.Append('%').Append(b.ToString("x2"));
			}
			return sb.ToString();
		}
	}

	public class WWWForm
	{
		sealed class Field { public string name; public byte[] value; }

		readonly List<Field> fields = new List<Field>();

		public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }
		public void AddField(string fieldName, string value, Encoding e)
		{
			fields.Add(new Field { name = fieldName, value = e.GetBytes(value ?? string.Empty) });
		}
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture)); }

		public Hashtable headers
		{
			get
			{
				var h = new Hashtable();
				h["Content-Type"] = "application/x-www-form-urlencoded";
				return h;
			}
		}

		/// <summary>The body: url-encoded fields.</summary>
		public byte[] data
		{
			get
			{
				var stream = new MemoryStream();
				for (int i = 0; i < fields.Count; i++)
				{
					// Each value is decoded back as UTF-8 before it is escaped, whatever Encoding
					// AddField was given, so a field added in another encoding is sent differently
					// here. Unity's WWWForm escapes the field's bytes in the encoding they were
					// added with.
					string pair = (i > 0 ? "&" : "") + WWW.EscapeURL(fields[i].name) + "=" + WWW.EscapeURL(Encoding.UTF8.GetString(fields[i].value));
					byte[] b = Encoding.UTF8.GetBytes(pair);
					stream.Write(b, 0, b.Length);
				}
				return stream.ToArray();
			}
		}
	}
}
