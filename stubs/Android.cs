// Stand-in for Unity's Android Java bridge: there is no Android here, so each call is printed as
// "[android] ..." with its arguments. An object's ToString tells how it was made and the calls made
// on it, e.g. android.net.Uri.parse(file:///x.png), so a started intent shows its action, type and
// stream.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class AndroidJavaObject {
		private protected string origin;	// how the object was made
		readonly List<string> calls = new List<string>();

		public AndroidJavaObject(string className, params object[] args) {
			origin = className + "(" + Join(args) + ")";
			Console.WriteLine("[android] new " + origin);
		}

		private protected AndroidJavaObject() {
		}

		public void Call(string methodName, params object[] args) {
			Invoke(methodName, args);
		}

		public T Call<T>(string methodName, params object[] args) {
			return Result<T>(Invoke(methodName, args));
		}

		public T CallStatic<T>(string methodName, params object[] args) {
			string call = origin + "." + methodName + "(" + Join(args) + ")";
			Console.WriteLine("[android] " + call);
			return Result<T>(call);
		}

		public T GetStatic<T>(string fieldName) {
			string field = origin + "." + fieldName;
			if (typeof(T) == typeof(string))
				return (T)(object)field;
			return Result<T>(field);
		}

		public override string ToString() {
			return origin + string.Concat(calls);
		}

		string Invoke(string methodName, object[] args) {
			string call = "." + methodName + "(" + Join(args) + ")";
			Console.WriteLine("[android] " + origin + call);
			calls.Add(call);
			return origin + call;
		}

		static T Result<T>(string description) {
			if (typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject { origin = description };
			return default(T);
		}

		static string Join(object[] args) {
			if (args == null)
				return "";
			return string.Join(", ", args.Select(a => a == null ? "null" : a.ToString()));
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) {
			origin = className;
		}
	}
}
