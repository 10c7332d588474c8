/*
 * Token substitution: Add maps a token to a callback, and GetValue replaces every registered token
 * in a string with the callback's current result, so "Lv {lvl}" becomes "Lv 3".
 */
using System.Collections.Generic;

public static class ReflectiveStrings
{
    public delegate string HasValue();
    private static Dictionary<string, HasValue> strings = new Dictionary<string, HasValue>();
    public static void Add(string name, HasValue target)
    {
        strings[name] = target;
    }

    public static string GetValue(string name)
    {
        foreach (string key in strings.Keys)
        {
            name = name.Replace(key, strings[key]());
        }
        return name;
    }
}
