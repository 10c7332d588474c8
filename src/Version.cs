/*
 * Parses "major.minor[.revision]" strings into three integers, missing parts becoming 0, and
 * compares them field by field. Implicit conversions let strings and Version be used in place of
 * one another.
 */
using System.Text.RegularExpressions;

public struct Version
{
	public int major, minor, revision;

	public Version(string version)
	{
		revision = minor = major = 0;
		if(string.IsNullOrEmpty(version)) return;

		// Major and minor are required, and revision is optional: "2.5" parses as 2.5.0, and text
		// with no "digits.digits" leaves all fields 0.
		Regex rx = new Regex(@"(?<Major>[0-9]{1,6})\.(?<Minor>[0-9]{1,6})\.?(?<Revision>[0-9]{1,6})?");
		if(!rx.IsMatch(version)) return;

		MatchCollection matches = rx.Matches(version);
		// Each match overwrites the fields, so the last version in the string wins; "1.2 or 3.4"
		// gives 3.4.0.
		foreach (Match match in matches)
		{
			major = match.Groups["Major"].Success ? int.Parse(match.Groups["Major"].Value) : 0;
			minor = match.Groups["Minor"].Success ? int.Parse(match.Groups["Minor"].Value) : 0;
			revision = match.Groups["Revision"].Success ? int.Parse(match.Groups["Revision"].Value) : 0;
		}
	}

	public override string ToString()
	{
		return string.Format("{0}.{1}.{2}", major, minor, revision);
	}

	public override bool Equals(object obj)
	{
		return base.Equals (obj);
	}
	public override int GetHashCode()
	{
		return base.GetHashCode ();
	}

	public static implicit operator Version(string value)
	{
		return new Version(value);
	}

	public static implicit operator string(Version value)
	{
		return value.major  + "." + value.minor + "." + value.revision;
	}

	public static bool operator ==(Version a, Version b)
	{
		return a.major == b.major && a.minor == b.minor && a.revision == b.revision;
	}

	/// <summary>
	/// Compares major first, then minor, then revision, so 1.10.0 is greater than 1.9.5.
	/// </summary>
	public static bool operator <(Version a, Version b)
	{
		if(a.major < b.major) return true;
		if(a.major == b.major && a.minor < b.minor) return true;
		if(a.major == b.major && a.minor == b.minor && a.revision < b.revision) return true;

		return false;
	}
	
	public static bool operator >(Version a, Version b)
	{
		return b < a;
	}

	public static bool operator !=(Version a, Version b)
	{
		return !(a == b);
	}

}
