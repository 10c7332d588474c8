/*
 * Debug logging gated by compile symbols. Every public method is marked Conditional, so its calls
 * and their argument expressions are removed unless DEVELOPMENT_BUILD or UNITY_EDITOR is defined.
 * Hide and Focus fill two type lists that the single-message Log<T> checks before printing, and
 * printed text is prefixed with the type name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public static class GeekLog
{
    /// <summary>
    /// Types whose Log&lt;T&gt; output is suppressed; this list is checked before focus, so a type
    /// in both lists stays silent.
    /// </summary>
    static readonly List<Type> hide = new List<Type>();
    /// <summary>
    /// When non-empty, only these types may log through Log&lt;T&gt;; when empty, every type that
    /// is not hidden may log.
    /// </summary>
    static readonly List<Type> focus = new List<Type>();

    [Conditional("DEVELOPMENT_BUILD"), Conditional("UNITY_EDITOR")]
    public static void Hide(System.Type type)
    {
        // Adding a type twice is ignored, so each type appears in the list at most once.
        if (!hide.Contains(type))
        {
            hide.Add(type);
        }
    }

    [Conditional("DEVELOPMENT_BUILD"), Conditional("UNITY_EDITOR")]
    public static void Focus(System.Type type)
    {
        if (!focus.Contains(type))
        {
            focus.Add(type);
        }
    }

    [Conditional("DEVELOPMENT_BUILD"), Conditional("UNITY_EDITOR")]
    public static void Assert(bool condition){
        if(!condition){
            // Only logs an error; execution continues and nothing is thrown.
            Debug.LogError("Assert Failed");
        }
    }

    [Conditional("UNITY_EDITOR"), Conditional("DEVELOPMENT_BUILD")]
    public static void Log<T>(object obj){

    }

    [Conditional("DEVELOPMENT_BUILD"), Conditional("UNITY_EDITOR")]
    public static void Log<T>(string message)
    {
        if (hide.Contains(typeof(T)))
        {
            return;
        }
        // Example: after Focus(typeof(A)), Log<B>("x") returns here while Log<A>("x") prints "A:
        // x".
        if (focus.Count > 0 && !focus.Contains(typeof(T)))
        {
            return;
        }
        Debug.Log(typeof(T) + ": " + message);
    }

    [Conditional("DEVELOPMENT_BUILD"), Conditional("UNITY_EDITOR")]
    public static void Log<T>(string message, object param1)
    {
    }

    [Conditional("DEVELOPMENT_BUILD"), Conditional("UNITY_EDITOR")]
    public static void Log<T>(string message, object param1, object param2)
    {
    }

    [Conditional("DEVELOPMENT_BUILD"), Conditional("UNITY_EDITOR")]
    public static void Log<T>(string message, object param1, object param2, object param3)
    {
    }

    [Conditional("DEVELOPMENT_BUILD"), Conditional("UNITY_EDITOR")]
    public static void Log<T>(string message, object[] param)
    {
    }

    [Conditional("UNITY_EDITOR"), Conditional("DEVELOPMENT_BUILD")]
    public static void LogWarning<T>(object obj)
    {
        
    }

    [Conditional("DEVELOPMENT_BUILD"), Conditional("UNITY_EDITOR")]
    public static void LogWarning<T>(string message)
    {
        // Warnings ignore the hide and focus lists and always print with the type prefix.
        Debug.LogWarning(typeof(T) + ": " + message);
    }

    [Conditional("UNITY_EDITOR"), Conditional("DEVELOPMENT_BUILD")]
    public static void LogWarning<T>(string message, object param1)
    {
    }

    [Conditional("UNITY_EDITOR"), Conditional("DEVELOPMENT_BUILD")]
    public static void LogWarning<T>(string message, object param1, object param2)
    {
    }

    [Conditional("UNITY_EDITOR"), Conditional("DEVELOPMENT_BUILD")]
    public static void LogWarning<T>(string message, object param1, object param2, object param3)
    {
    }

    [Conditional("UNITY_EDITOR"), Conditional("DEVELOPMENT_BUILD")]
    public static void LogWarning<T>(string message, object[] param)
    {
    }
}
