using System;
using UnityEngine;

public class StringID
{
	private string _id;
	
	public StringID( string id )
	{
		this._id = id;
	}
	
	public bool IsNullOrEmpty()
	{
		return string.IsNullOrEmpty( this._id );
	}
	
	public override bool Equals(object obj)
	{
		return base.Equals(obj);
	}
	
	public override int GetHashCode()
	{
		return base.GetHashCode();
	}
	
	public override string ToString()
	{
		return this._id;
	}
	
    public static implicit operator string (StringID id)
    {
        return id._id;
    }
	
    public static bool operator ==(StringID a, StringID b)
    {
        // If both are null, or both are same instance, return true.
        if (System.Object.ReferenceEquals(a, b))
        {
            return true;
        }

        // If one is null, but not both, return false.
        if (((object)a == null) || ((object)b == null))
        {
            return false;
        }

        // Actual Comparison.
        return a._id.ToLower() == b._id.ToLower();
    }

    public static bool operator !=(StringID a, StringID b)
    {
        return !(a == b);
    }
}
