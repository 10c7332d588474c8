/*
 * Typed setting wrappers in two families. The DefaultedPlayerPref classes read and write
 * PlayerPrefs under the key "GameSettings_" plus their name, falling back to their default when
 * the key is absent. The serializable Default classes only read, asking
 * GameSettings.instance.definition.data for the named value and starting from the Inspector
 * default. Implicit conversions let either family be used directly as its value or as a string.
 */
using UnityEngine;

public class DefaultedPlayerPrefBool
{
    public string name;
    public bool defaultValue;
    public DefaultedPlayerPrefBool(string name, bool defaultValue)
    {
        this.name = name;
        this.defaultValue = defaultValue;
    }

    public bool current
    {
        get{
            // Stored as an int; only a stored 1 reads as true, so any other number reads false.
            return PlayerPrefs.GetInt("GameSettings_"+name, defaultValue ? 1 : 0) == 1;
        }
        set{
            PlayerPrefs.SetInt("GameSettings_"+name, value ? 1 : 0);
        }
    }

    /// <summary>
    /// Each conversion reads PlayerPrefs afresh, so it reflects the latest write.
    /// </summary>
    public static implicit operator bool(DefaultedPlayerPrefBool d)
    {
        return d.current;
    }
    
    public static implicit operator string(DefaultedPlayerPrefBool d)
    {
        return d.current.ToString();
    }
}

[System.Serializable]
public class DefaultBool
{
    public string name;
    public bool defaultedValue;
    public DefaultBool()
    {

    }

    public override string ToString()
    {
        // Returns through the implicit string conversion below, which resolves the setting at call
        // time.
        return this;
    }

    public static implicit operator bool(DefaultBool d)
    {
        // The default is passed by ref to Get and whatever the variable holds afterwards is
        // returned, so the default comes back whenever Get leaves it alone.
        bool test = d.defaultedValue;
        // Requires GameSettings.instance and its definition to be set whenever this conversion
        // runs.
        GameSettings.instance.definition.data.Get(d.name, ref test);
        return test;
    }
    
    public static implicit operator string(DefaultBool d)
    {
        return ((bool)d).ToString();
    }
}

public class DefaultedPlayerPrefFloat
{
    public string name;
    public float defaultValue;
    public DefaultedPlayerPrefFloat(string name, float defaultValue)
    {
        this.name = name;
        this.defaultValue = defaultValue;
    }
    
    public float current
    {
        get{
            return PlayerPrefs.GetFloat("GameSettings_"+name, defaultValue);
        }
        set{
            PlayerPrefs.SetFloat("GameSettings_"+name, value);
        }
    }
    
    public static implicit operator float(DefaultedPlayerPrefFloat d)
    {
        return d.current;
    }
    
    public static implicit operator string(DefaultedPlayerPrefFloat d)
    {
        return d.current.ToString();
    }
}

[System.Serializable]
public class DefaultFloat
{
    public string name;
    public float defaultedValue;
    public DefaultFloat()
    {
    }
    
    public override string ToString()
    {
        return this;
    }
    
    public static implicit operator float(DefaultFloat d)
    {
        float test = d.defaultedValue;
        GameSettings.instance.definition.data.Get(d.name, ref test);
        return test;
    }
    
    public static implicit operator string(DefaultFloat d)
    {
        return ((float)d).ToString();
    }
}

public class DefaultedPlayerPrefInt
{
    public string name;
    public int defaultValue;
    public DefaultedPlayerPrefInt(string name, int defaultValue)
    {
        this.name = name;
        this.defaultValue = defaultValue;
    }
    
    public int current
    {
        get{
            return PlayerPrefs.GetInt("GameSettings_"+name, defaultValue);
        }
        set{
            PlayerPrefs.SetInt("GameSettings_"+name, value);
        }
    }
    
    /// <summary>
    /// Writes the new total to PlayerPrefs immediately and returns the same instance, so counter +=
    /// 5 on a stored 3 leaves 8 stored.
    /// </summary>
    public static DefaultedPlayerPrefInt operator +(DefaultedPlayerPrefInt c1, int c2) {
        c1.current += c2;
        return c1;
    }
    
    public static DefaultedPlayerPrefInt operator -(DefaultedPlayerPrefInt c1, int c2) {
        c1.current -= c2;
        return c1;
    }
    
    public static implicit operator int(DefaultedPlayerPrefInt d)
    {
        return d.current;
    }
    
    public static implicit operator string(DefaultedPlayerPrefInt d)
    {
        return d.current.ToString();
    }
}

[System.Serializable]
public class DefaultInt
{
    public string name;
    public int defaultedValue;
    public DefaultInt()
    {

    }

    public override string ToString()
    {
        return this;
    }

    public static implicit operator int(DefaultInt d)
    {
		int test = d.defaultedValue;
        // An empty name skips the settings lookup and yields the Inspector default unchanged.
        if (d.name.Length == 0)
        {
            return test;
        }
        GameSettings.instance.definition.data.Get(d.name, ref test);
	    return test;
    }
    
    public static implicit operator string(DefaultInt d)
    {
        return ((int)d).ToString();
    }
}

public class DefaultedPlayerPrefString
{
    public string name;
    public string defaultValue;
    public DefaultedPlayerPrefString(string name, string defaultValue)
    {
        this.name = name;
        this.defaultValue = defaultValue;
    }
    
    public string current
    {
        get{
            // A stored empty string is returned as is; the default applies only when the key does
            // not exist.
            return PlayerPrefs.GetString("GameSettings_"+name, defaultValue);
        }
        set{
            PlayerPrefs.SetString("GameSettings_"+name, value);
        }
    }

    public static implicit operator string(DefaultedPlayerPrefString d)
    {
        return d.current;
    }
}

[System.Serializable]
public class DefaultString
{
    public string name;
    public string defaultedValue;
    public DefaultString()
    {

    }

    /// <summary>
    /// Same lookup as the other Default types, resolved each time the object is converted to a
    /// string.
    /// </summary>
    public static implicit operator string(DefaultString d)
    {
        string test = d.defaultedValue;
        GameSettings.instance.definition.data.Get(d.name, ref test);
        return test;
    }
}
