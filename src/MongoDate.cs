/*
 * A timestamp kept as whole seconds since the Unix epoch plus a separate microsecond part, with
 * JSON conversion and ordering.
 */
using System;
using UnityEngine;

[Serializable]
public class MongoDate : IJSONEncodable, IJSONEntity
{
	public int sec;
	public int usec;
	
	public void PopulateFromJSON( JSONWrapper json )
	{
		json.Get( "sec", ref sec );
		json.Get( "usec", ref usec );
	}
	
	public override string ToString()
	{
		return string.Format("[MongoDate sec:{0}]", sec);
	}
	
	public string ConvertToJSON()
	{
		return "{\"sec\":" + this.sec + ",\"usec\":" + this.usec + "}";
	}
	public static MongoDate Now
	{
		get
		{
			DateTime epoch = new DateTime(1970,1,1,0,0,0,0);
			// Only sec is set, so usec stays 0 and the fractional seconds are lost in the int
			// cast.
			return new MongoDate{ sec = (int)(DateTime.UtcNow - epoch).TotalSeconds };
		}
	}
	/// <summary>
	/// All four comparisons look only at sec and return false when either side is null. For equal
	/// sec with differing usec, &gt; is false and &gt;= is true.
	/// </summary>
	public static bool operator >( MongoDate a, MongoDate b )
	{
		if (a == null || b == null)
		{
			return false;
		}
		return a.sec > b.sec;
	}
	public static bool operator >=( MongoDate a, MongoDate b )
	{
		if (a == null || b == null)
		{
			return false;
		}
		return a.sec >=  b.sec;
	}
	public static bool operator <( MongoDate a, MongoDate b )
	{
		return b > a;
	}
	public static bool operator <=( MongoDate a, MongoDate b )
	{
		return b >= a;
	}
}
