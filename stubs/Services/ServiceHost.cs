// Stand-in of the game's web servers, for running the game without them: one small HTTP program on
// 127.0.0.1 (System.Net.HttpListener on a free loopback port), usable in-process by tests and the player.
// The engine stand-in sends every request to <BaseUrl>/<original host><original path>?<query>
// (Engine.Route); the first path segment picks the service of that host.
// A service is a class in this assembly marked [Service("host")] that implements IService: each
// ServiceHost makes its own instance (so its state lives as long as the host), found by reflection.
// A service's data is its public fields: in memory, or kept in a data file (read at start, written after each request).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace Services
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ServiceAttribute : Attribute
	{
		public string Host { get; }
		public ServiceAttribute(string host) { Host = host; }
	}

	public interface IService
	{
		ServiceResponse Handle(ServiceRequest request);
	}

	public sealed class ServiceRequest
	{
		public string Method = "GET";
		public string Host = "";
		public string Path = "/";
		public string ContentType = "";
		public byte[] Body = Array.Empty<byte>();
		public Dictionary<string, string> Query = new Dictionary<string, string>();
		public Dictionary<string, string> Form = new Dictionary<string, string>();

		public string BodyText => Encoding.UTF8.GetString(Body);

		// A form field, else a query parameter, else null.
		public string this[string name] => Form.TryGetValue(name, out var v) ? v : Query.TryGetValue(name, out v) ? v : null;
	}

	public sealed class ServiceResponse
	{
		public int Status = 200;
		public string ContentType = "application/json";
		public string Body = "";
		public byte[] Bytes; // sent instead of Body when set

		public static ServiceResponse Json(string json) => new ServiceResponse { Body = json };
		public static ServiceResponse Text(string text) => new ServiceResponse { Body = text, ContentType = "text/plain" };
		public static ServiceResponse NotFound() => new ServiceResponse { Status = 404, ContentType = "text/plain", Body = "Not found" };
	}

	public sealed class ServiceHost : IDisposable
	{
		private readonly HttpListener listener;
		private readonly Dictionary<string, Func<ServiceRequest, ServiceResponse>> routes = new Dictionary<string, Func<ServiceRequest, ServiceResponse>>(StringComparer.OrdinalIgnoreCase);
		private readonly List<IService> services = new List<IService>();
		private readonly object gate = new object();
		private readonly string dataFile;
		private static readonly JsonSerializerOptions withFields = new JsonSerializerOptions { IncludeFields = true };

		public string BaseUrl { get; }

		private ServiceHost(HttpListener listener, string baseUrl, string dataFile)
		{
			this.listener = listener;
			BaseUrl = baseUrl;
			this.dataFile = dataFile;
			JsonNode kept = dataFile != null && File.Exists(dataFile) ? JsonNode.Parse(File.ReadAllText(dataFile)) : null;
			foreach (Type type in typeof(ServiceHost).Assembly.GetTypes())
			{
				ServiceAttribute attribute = type.GetCustomAttribute<ServiceAttribute>();
				if (attribute == null || !typeof(IService).IsAssignableFrom(type)) continue;
				IService service = (IService)Activator.CreateInstance(type);
				foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
					if (kept?[type.Name]?[field.Name] is JsonNode value) field.SetValue(service, value.Deserialize(field.FieldType, withFields));
				services.Add(service);
				Register(attribute.Host, service.Handle);
			}
		}

		// dataFile: where the services' data is kept; null keeps it in memory only.
		public static ServiceHost Start(string dataFile = null)
		{
			for (int attempt = 0; ; attempt++)
			{
				TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				int port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();

				string baseUrl = "http://127.0.0.1:" + port;
				HttpListener listener = new HttpListener();
				listener.Prefixes.Add(baseUrl + "/");
				try
				{
					listener.Start();
				}
				catch (HttpListenerException) when (attempt < 5)
				{
					listener.Close();
					continue;
				}
				ServiceHost host = new ServiceHost(listener, baseUrl, dataFile);
				Task.Run(host.Loop);
				return host;
			}
		}

		// Adds or replaces the handler of an original host (tests may stand in their own).
		public void Register(string host, Func<ServiceRequest, ServiceResponse> handler)
		{
			lock (gate) routes[host] = handler;
		}

		// The running instance of a service, to look at or seed its state.
		public T Service<T>() where T : class, IService => services.OfType<T>().FirstOrDefault();

		public void Dispose()
		{
			try { listener.Close(); } catch (ObjectDisposedException) { }
		}

		private async Task Loop()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try { context = await listener.GetContextAsync(); }
				catch (Exception) { return; }
				_ = Task.Run(() => Serve(context));
			}
		}

		private void Serve(HttpListenerContext context)
		{
			ServiceResponse response;
			try
			{
				ServiceRequest request = Read(context.Request);
				Func<ServiceRequest, ServiceResponse> handler;
				lock (gate)
				{
					routes.TryGetValue(request.Host, out handler);
					response = handler == null ? ServiceResponse.NotFound() : handler(request) ?? ServiceResponse.NotFound();
					if (dataFile != null) File.WriteAllText(dataFile, Data().ToJsonString());
				}
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("[Services] " + e);
				response = new ServiceResponse { Status = 500, ContentType = "text/plain", Body = "Server error" };
			}
			try
			{
				byte[] bytes = response.Bytes ?? Encoding.UTF8.GetBytes(response.Body ?? "");
				context.Response.StatusCode = response.Status;
				context.Response.ContentType = response.ContentType + "; charset=utf-8";
				context.Response.ContentLength64 = bytes.Length;
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
			}
			catch (Exception) { }
		}

		// Each service's public fields, by service and field name.
		private JsonObject Data() => new JsonObject(services.Select(s => KeyValuePair.Create(s.GetType().Name, (JsonNode)new JsonObject(
			s.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => KeyValuePair.Create(f.Name, JsonSerializer.SerializeToNode(f.GetValue(s), f.FieldType, withFields)))))));

		private static ServiceRequest Read(HttpListenerRequest http)
		{
			string path = Uri.UnescapeDataString(http.Url.AbsolutePath).TrimStart('/');
			int slash = path.IndexOf('/');
			ServiceRequest request = new ServiceRequest
			{
				Method = http.HttpMethod,
				Host = slash < 0 ? path : path.Substring(0, slash),
				Path = slash < 0 ? "/" : path.Substring(slash),
				ContentType = http.ContentType ?? "",
			};
			ParseUrlEncoded(http.Url.Query.TrimStart('?'), request.Query);
			using (MemoryStream body = new MemoryStream())
			{
				http.InputStream.CopyTo(body);
				request.Body = body.ToArray();
			}
			if (request.ContentType.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
				ParseMultipart(request);
			else if (!request.ContentType.Contains("json"))
				ParseUrlEncoded(request.BodyText, request.Form);
			return request;
		}

		// A repeated name keeps its last value.
		private static void ParseUrlEncoded(string text, Dictionary<string, string> into)
		{
			foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				string name = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
				into[name] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
			}
		}

		private static void ParseMultipart(ServiceRequest request)
		{
			string marker = request.ContentType.Split(';').Select(p => p.Trim()).FirstOrDefault(p => p.StartsWith("boundary=", StringComparison.OrdinalIgnoreCase));
			if (marker == null) return;
			string boundary = "--" + marker.Substring("boundary=".Length).Trim('"');
			foreach (string part in request.BodyText.Split(boundary))
			{
				int split = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
				if (split < 0) continue;
				string headers = part.Substring(0, split);
				int nameAt = headers.IndexOf("name=\"", StringComparison.Ordinal);
				if (nameAt < 0) continue;
				nameAt += 6;
				string name = headers.Substring(nameAt, headers.IndexOf('"', nameAt) - nameAt);
				string value = part.Substring(split + 4);
				request.Form[name] = value.EndsWith("\r\n") ? value.Substring(0, value.Length - 2) : value;
			}
		}
	}
}
