using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
public static class StringExtensions
{
	public static string MD5(this string strToEncrypt)
	{
		System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
		byte[] bytes = ue.GetBytes(strToEncrypt);
		
		// encrypt bytes
		System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash(bytes);
		
		// Convert the encrypted bytes back to a string (base 16)
		string hashString = "";
		
		for (int i = 0; i < hashBytes.Length; i++)
		{
			hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}
		
		return hashString.PadLeft(32, '0');
	}
	
	public static string ZeroPadLeft(this string target, int count)
	{
		while(target.Length < count)
			target = "0" + target;
		return target;
	}
	
	public static string ThousandSeparate(this int target)
	{
		return string.Format("{0:#,0}", target);
	}
	
	public static string ThousandSeparate(this float target)
	{
		return string.Format("{0:#,0}", target);
	}
	
	public static string Wordify(this string pascalCaseString)
	{
		pascalCaseString = Regex.Replace(pascalCaseString, "(?<a>(?<!^)((?:[A-Z][a-z])|(?:(?<!^[A-Z]+)[A-Z0-9]+(?:(?=[A-Z][a-z])|$))|(?:[0-9]+)))", " ${a}");
		
		if (pascalCaseString.Length > 1)
			pascalCaseString = pascalCaseString.Substring(0, 1).ToUpper() + pascalCaseString.Substring(1);
		
		pascalCaseString = pascalCaseString.Replace("_", " ");
		return pascalCaseString;
	}
	
	/// <summary>
	/// Wordwraps the text.
	/// </summary>
	/// <param name='text'>
	/// Text.
	/// </param>
	/// <param name='width'>
	/// Number of characters per line
	/// </param>
	public static string Wrap(this string text, int width) {
		int pos, next;
		StringBuilder sb = new StringBuilder();

		// Lucidity check
		if (width < 1)
			return text;
		
		// Parse each line of text
		for (pos = 0; pos < text.Length; pos = next) {
			// Find end of line
			int eol = text.IndexOf("\n", pos);
			
			if (eol == -1)
				next = eol = text.Length;
			else
				next = eol + 1;
			
			// Copy this line of text, breaking into smaller lines as needed
			if (eol > pos) {
				do {
					int len = eol - pos;
					
					if (len > width)
						len = BreakLine(text, pos, width);
					sb.Append(text, pos, len);
					sb.Append("\n");
					
					// Trim whitespace following break
					pos += len;
					
					while (pos < eol && char.IsWhiteSpace(text[pos]))
						pos++;
					
				} while (eol > pos);
			} else sb.Append("\n"); // Empty line
		}

		string txt = sb.ToString();
		return txt.EndsWith("\n") ? txt.Substring(0,txt.Length-1) : txt;
	}

	/// <summary>
	/// Locates position to break the given line so as to avoid breaking words.
	/// </summary>
	private static int BreakLine(string text, int pos, int max) {
		// Find last whitespace in line
		int i = max;
		while (i >= 0 && !char.IsWhiteSpace(text[pos + i])) i--;
		// If no whitespace found, break at maximum length
		if (i < 0) return max;
		// Find start of whitespace
		while (i >= 0 && char.IsWhiteSpace(text[pos + i])) i--;
		// Return length of text before whitespace
		return i + 1;
	}

	public static string DecodeHtmlChars(this string aText)
	{
		string[] splits = aText.Split(new string[] { "&#x" }, StringSplitOptions.None);

		for (int i = 1; i < splits.Length; i++)
		{
			int index = splits[i].IndexOf(';');
			if (index < 0) continue;
			string parsedText = splits[i].Substring(0, index);

			try
			{
				int parsedInt = Convert.ToInt32(parsedText, 16);
				splits[i] = (char)parsedInt + splits[i].Substring(index + 1);
			}
			catch {}
		}

		return String.Join(String.Empty, splits);
	}

}
