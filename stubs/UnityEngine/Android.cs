// STAND-IN for the phone's Android activity (ads, sharing, payment, offer wall, rating): every call is logged as "[android] Class.method(args)"
// and answered with nothing. Payment and the offer wall never call back, so the player stays unpaid.
using System;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		readonly string name;
		public AndroidJavaObject(string className, params object[] args) { name = className.Substring(className.LastIndexOf('.') + 1); }

		static void Log(string call) { Driver.AndroidCalls.Add(call); Console.WriteLine("[android] " + call); }
		void Log(string method, object[] args) => Log(name + "." + method + "(" + string.Join(", ", args.Select(a => a is string s ? "\"" + s + "\"" : a?.ToString() ?? "null")) + ")");

		public void Call(string method, params object[] args) => Log(method, args);
		// a static object field (the current activity) is a stand-in object of that name; other fields are empty
		public T GetStatic<T>(string field)
		{
			Log(name + "." + field);
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(field) : default;
		}
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
