// Stand-in of the Unity engine API (AndroidJavaClass, AndroidJavaObject, AndroidJNI) for running the game
// without Unity or a Java VM: a "Java class" is the C# type whose full name is the Java class name
// (the stand-ins of the game's Java plugins live in stubs/Plugins), reached by reflection. A class or
// method that is not there logs a warning and answers default, as a call that has nothing behind it.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		protected readonly Type type;
		protected readonly string javaName;

		protected AndroidJavaObject(string className, bool isClass)
		{
			javaName = className;
			type = Find(className);
			if (type == null) Debug.LogWarning("AndroidJavaClass: no class " + className);
		}

		static Type Find(string name)
		{
			lock (types)
			{
				Type found;
				if (types.TryGetValue(name, out found)) return found;
				found = Search(name);
				if (found == null)
				{
					// The assembly holding it may not be loaded yet: load what the loaded ones reference.
					foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
						foreach (AssemblyName r in a.GetReferencedAssemblies())
						{
							if (r.Name.StartsWith("System") || r.Name.StartsWith("Microsoft") || r.Name == "netstandard" || r.Name == "mscorlib") continue;
							try { Assembly.Load(r); } catch (Exception) { }
						}
					found = Search(name);
				}
				types[name] = found;
				return found;
			}
		}

		static Type Search(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name, false);
				if (t != null) return t;
			}
			return null;
		}

		static object Convert(object value, Type to)
		{
			if (value == null || to.IsInstanceOfType(value)) return value;
			if (to.IsEnum) return Enum.ToObject(to, value);
			return System.Convert.ChangeType(value, to, System.Globalization.CultureInfo.InvariantCulture);
		}

		object Invoke(string methodName, object[] args)
		{
			if (type == null) return null;
			args = args ?? new object[0];
			BindingFlags flags = BindingFlags.Public | BindingFlags.Static;
			foreach (MethodInfo m in type.GetMethods(flags))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (m.Name != methodName || ps.Length != args.Length) continue;
				object[] converted = new object[args.Length];
				try { for (int i = 0; i < args.Length; i++) converted[i] = Convert(args[i], ps[i].ParameterType); }
				catch (Exception) { continue; }
				try { return m.Invoke(null, converted); }
				catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
			}
			Debug.LogWarning("AndroidJavaObject: no method " + javaName + "." + methodName + " taking " + args.Length + " argument(s)");
			return null;
		}

		static T As<T>(object value)
		{
			if (value == null) return default(T);
			return (T)Convert(value, typeof(T));
		}

		public void CallStatic(string methodName, params object[] args) { Invoke(methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { return As<T>(Invoke(methodName, args)); }

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true) { }
	}

	public static class AndroidJNI
	{
		public static int AttachCurrentThread() { return 0; }
	}
}
