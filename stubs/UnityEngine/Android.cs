/*
 * Stand-in for Unity's Android bridge: no Java runs. An object that the game makes keeps its class
 * name, its constructor arguments and the calls made on it; an object that the bridge hands back
 * (an activity, a content resolver, a static) prints each call made on it, so what startActivity
 * and insert are given shows in full.
 */
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		private readonly string description;
		private readonly bool fromBridge;
		private readonly List<string> calls = new List<string>();

		public AndroidJavaObject(string className, params object[] args)
		{
			description = className + "(" + Describe(args) + ")";
		}

		internal AndroidJavaObject(string description, bool fromBridge)
		{
			this.description = description;
			this.fromBridge = fromBridge;
		}

		public void Call(string methodName, params object[] args)
		{
			Record(methodName, args);
		}

		/// <summary>
		/// An object result stands for what the Java call would return; other results are default.
		/// </summary>
		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			string call = Record(methodName, args);
			return Result<ReturnType>(description + "." + call);
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			return Result<ReturnType>(description + "." + methodName + "(" + Describe(args) + ")");
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			return Result<FieldType>(description + "." + fieldName);
		}

		public override string ToString()
		{
			return (calls.Count == 0) ? description : description + "{" + string.Join("; ", calls) + "}";
		}

		private string Record(string methodName, object[] args)
		{
			string call = methodName + "(" + Describe(args) + ")";
			if (fromBridge)
			{
				Player.Print("android", description + "." + call);
			}
			else
			{
				calls.Add(call);
			}
			return call;
		}

		private static ReturnType Result<ReturnType>(string description)
		{
			if (typeof(ReturnType) == typeof(AndroidJavaObject))
			{
				return (ReturnType)(object)new AndroidJavaObject(description, true);
			}
			return default(ReturnType);
		}

		private static string Describe(object[] args)
		{
			List<string> parts = new List<string>();
			foreach (object arg in args)
			{
				if (arg is string)
				{
					parts.Add("\"" + arg + "\"");
				}
				else if (arg is string[])
				{
					parts.Add("[\"" + string.Join("\", \"", (string[])arg) + "\"]");
				}
				else
				{
					parts.Add((arg == null) ? "null" : arg.ToString());
				}
			}
			return string.Join(", ", parts);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, false)
		{
		}
	}
}
