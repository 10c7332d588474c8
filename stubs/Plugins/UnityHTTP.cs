// Stand-in for UnityHTTP (third-party HTTP client; its own HTTPException is in HTTP/HTTPException.cs beside it): a Request sent on a background
// thread over real HTTP (System.Net.Http) to where UnityEngine.Engine.Route sends the url, i.e. the stand-in services.
// Offline, or with no services address, a request fails with no response.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

namespace HTTP
{
	/// <summary>
	/// Send resets the result, then fails at once when Engine.Route gives null or else runs the
	/// request on a pool thread with up to maximumRetryCount extra attempts; Finish sets response,
	/// exception and isDone together under one lock.
	/// </summary>
	public class Response
	{
		public int status;
		public byte[] bytes;

		public string Text
		{
			get { return bytes == null ? null : Encoding.UTF8.GetString(bytes); }
		}
	}

	public class Request
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		readonly string method;
		readonly string uri;
		readonly byte[] bytes;
		public int maximumRetryCount;
		public bool useCache;
		public bool isDone;
		public Exception exception;
		public Response response;
		readonly Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		public Request(string method, string uri, byte[] bytes)
		{
			this.method = method;
			this.uri = uri;
			this.bytes = bytes;
		}

		public void SetHeader(string name, string value)
		{
			headers[name] = value;
		}

		public void Send()
		{
			isDone = false;
			exception = null;
			response = null;
			string target = Engine.Route(uri);
			if (target == null)
			{
				Finish(null, new HTTPException("No connection: " + uri));
				return;
			}
			Task.Run(() => Run(target));
		}

		void Run(string target)
		{
			Exception error = null;
			for (int attempt = 0; attempt <= Math.Max(0, maximumRetryCount); attempt++)
			{
				try
				{
					using (HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(method), target))
					{
						if (bytes != null) message.Content = new ByteArrayContent(bytes);
						foreach (KeyValuePair<string, string> header in headers)
						{
							if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value) && message.Content != null)
								message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
						}
						using (HttpResponseMessage reply = client.Send(message))
						{
							Response result = new Response();
							result.status = (int)reply.StatusCode;
							result.bytes = reply.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
							Finish(result, null);
							return;
						}
					}
				}
				catch (Exception e)
				{
					error = e;
				}
			}
			Finish(null, error);
		}

		void Finish(Response result, Exception error)
		{
			lock (this)
			{
				response = result;
				exception = error;
				isDone = true;
			}
		}
	}
}
