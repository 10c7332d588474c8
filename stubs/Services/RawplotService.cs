// Stand-in of the analytics server (http://www.rawplot.com/raw/plot.txt, Rawplot.Track), for running the game without
// it: records and prints each hit's parameters (ca, in, us, se, so, px1..px10, r, h) and answers "OK".
using System;
using System.Collections.Generic;
using System.Linq;

namespace Services
{
	[Service("www.rawplot.com")]
	public sealed class RawplotService : IService
	{
		public readonly List<Dictionary<string, string>> hits = new List<Dictionary<string, string>>();

		// The hits recorded so far, oldest first.
		public List<Dictionary<string, string>> Hits() { lock (hits) return new List<Dictionary<string, string>>(hits); }

		public ServiceResponse Handle(ServiceRequest request)
		{
			if (request.Path != "/raw/plot.txt") return ServiceResponse.NotFound();
			lock (hits) hits.Add(new Dictionary<string, string>(request.Query));
			Console.WriteLine("[analytics] hit " + string.Join(" ", request.Query.Where(p => p.Value != "").Select(p => p.Key + "=" + p.Value)));
			return ServiceResponse.Text("OK");
		}
	}
}
