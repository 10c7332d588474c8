/*
 * Wraps a JSON entity with an MD5 signature. Sign serialises the payload, Base64-encodes its UTF-8
 * text, and hashes that encoded text with the key appended. IsSignatureValid recomputes that hash
 * and compares it with the stored signature. ConvertToJSON writes out only the encoded payload and
 * the signature, so both are empty unless Sign or PopulateFromJSON has run first.
 */
using System;
using System.Text;

public class SignedJSON<T> : IJSONEncodable, IJSONEntity
	where T : IJSONEntity, IJSONEncodable, new()
{
	public T signedData;
	string _signedData = string.Empty;
	public string signature = string.Empty;
	
	public SignedJSON(T data)
	{
		signedData = data;
	}
	
	public void Sign(string key)
	{
		_signedData = EncodeTo64(signedData.ConvertToJSON());
		signature = (_signedData + key).MD5();
	}
	
	public bool IsSignatureValid(string key)
	{
		return (_signedData + key).MD5() == signature;
	}

	public void PopulateFromJSON (JSONWrapper json)
	{
		// The received encoded text is kept exactly as it came in, so that validation hashes the
		// same string that was signed.
		_signedData = json.GetString("signedData", string.Empty); // This is an encoded string
		// Convert.FromBase64String throws a FormatException when the text is not valid Base64.
		JSONWrapper signedJSON = new JSONWrapper(DecodeFrom64(_signedData));
		signedData = new T();
		signedData.PopulateFromJSON(signedJSON);
		
		json.Get("signature", ref signature);
	}
	
	public string ConvertToJSON ()
	{
		JSONWrapper json = new JSONWrapper();
		json.Put("signedData", _signedData);
		json.Put("signature", signature);
		
		return json.ToString();
	}
	
	public static string EncodeTo64(string toEncode)
	{
    		byte[] toEncodeAsBytes= Encoding.UTF8.GetBytes(toEncode);
			string returnValue= System.Convert.ToBase64String(toEncodeAsBytes);
			return returnValue;
	}
	
	public static string DecodeFrom64(string encodedData)
	{
    		byte[] encodedDataAsBytes= System.Convert.FromBase64String(encodedData);
        	string returnValue= Encoding.UTF8.GetString(encodedDataAsBytes);
			return returnValue;
	}
}
