// Stand-in for UnityHTTP's HTTPException (third-party HTTP client; its Request and Response are in ../UnityHTTP.cs): the error of a failed request.
using UnityEngine;
namespace HTTP {
	public class HTTPException : System.Exception {
		public HTTPException(string message) : base(message) {}
	}
}
