using UnityEngine;
namespace HTTP {
	public class HTTPException : System.Exception {
		public HTTPException(string message) : base(message) {}
	}
}
