using System;
using UnityEngine;

[Serializable]
public class MongoID : IJSONEntity
{
	public string _id;
	
	public MongoID(){}
	public MongoID(string _id){ this._id = _id; }
	
	public override string ToString()
	{
		return _id;
	}
	
	public override bool Equals(object obj)
	{
		return this == (obj as MongoID);
	}
	
	public override int GetHashCode()
	{
		return _id == null ? 0 : _id.GetHashCode();
	}
	
	public void PopulateFromJSON( JSONWrapper json )
	{
		json.Get( "$id", ref _id );
	}
	
    public static bool operator ==(MongoID a, MongoID b)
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
        return a._id == b._id;
    }

    public static bool operator !=(MongoID a, MongoID b)
    {
        return !(a == b);
    }
}
