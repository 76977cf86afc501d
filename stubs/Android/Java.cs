// Stands in for Mono.Android's Java.Lang, Android.OS, Android.Runtime, Android.Util and Android.Resource types that the app calls.
using System;
using System.Collections.Generic;

namespace Java.Lang
{
	public interface ICharSequence
	{
	}

	public class Object : IDisposable
	{
		/// <summary>
		/// Does nothing here, unlike Mono.Android, where Dispose releases the object's reference to
		/// its Java peer.
		/// </summary>
		public void Dispose()
		{
		}
	}

	// A boxed value handed out by Bundle.Get.
	internal sealed class Boxed : Object
	{
		internal readonly object Value;

		internal Boxed(object value)
		{
			Value = value;
		}

		public override string ToString()
		{
			return Convert.ToString(Value);
		}
	}
}

namespace Android
{
	public sealed class Resource
	{
		public sealed class Attribute
		{
			public const int StateFocused = 0x0101009c;
			public const int StateSelected = 0x010100a1;
			public const int StatePressed = 0x010100a7;
		}

		public sealed class Id
		{
			public const int Tabcontent = 0x01020011;
			public const int Tabs = 0x01020013;
		}
	}
}

namespace Android.OS
{
	public interface IBinder
	{
	}

	public class Bundle : Java.Lang.Object
	{
		internal readonly Dictionary<string, object> Map = new Dictionary<string, object>();

		public Java.Lang.Object Get(string key)
		{
			object value;
			return Map.TryGetValue(key, out value) && value != null ? new Java.Lang.Boxed(value) : null;
		}

		public bool GetBoolean(string key)
		{
			return GetBoolean(key, false);
		}

		public bool GetBoolean(string key, bool defaultValue)
		{
			object value;
			return Map.TryGetValue(key, out value) && value is bool ? (bool)value : defaultValue;
		}

		public string GetString(string key)
		{
			object value;
			Map.TryGetValue(key, out value);
			return value as string;
		}

		public void PutString(string key, string value)
		{
			Map[key] = value;
		}

		public void PutBoolean(string key, bool value)
		{
			Map[key] = value;
		}

		public bool ContainsKey(string key)
		{
			return Map.ContainsKey(key);
		}

		public void Remove(string key)
		{
			Map.Remove(key);
		}

		public ICollection<string> KeySet()
		{
			return new List<string>(Map.Keys);
		}
	}
}

namespace Android.Runtime
{
	public enum JniHandleOwnership
	{
		DoNotTransfer = 0,
		TransferLocalRef = 1,
		TransferGlobalRef = 2
	}

	public class RaiseThrowableEventArgs : EventArgs
	{
		public RaiseThrowableEventArgs(Exception e)
		{
			Exception = e;
		}

		public Exception Exception { get; private set; }
		public bool Handled { get; set; }
	}

	public static class AndroidEnvironment
	{
		public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;

		// True when a handler marked the exception handled.
		internal static bool Raise(Exception e)
		{
			var handler = UnhandledExceptionRaiser;
			if (handler == null)
				return false;
			var args = new RaiseThrowableEventArgs(e);
			handler(null, args);
			return args.Handled;
		}

		internal static void Reset()
		{
			UnhandledExceptionRaiser = null;
		}
	}

	public static class ResourceIdManager
	{
		/// <summary>
		/// Empty here, unlike Xamarin.Android, where it copies the app's resource id values into
		/// the Resource classes of referenced libraries.
		/// </summary>
		public static void UpdateIdValues()
		{
		}
	}
}

namespace Android.Util
{
	// Written to standard error, one logcat-style line per call.
	public static class Log
	{
		public static int Verbose(string tag, string msg) { return Write("V", tag, msg); }
		public static int Debug(string tag, string msg) { return Write("D", tag, msg); }
		public static int Info(string tag, string msg) { return Write("I", tag, msg); }
		public static int Warn(string tag, string msg) { return Write("W", tag, msg); }
		public static int Error(string tag, string msg) { return Write("E", tag, msg); }

		/// <summary>
		/// The result counts the characters of the whole formatted line, level and tag included,
		/// where Android returns the bytes written to the log.
		/// </summary>
		static int Write(string level, string tag, string msg)
		{
			var line = level + "/" + tag + ": " + msg;
			Console.Error.WriteLine(line);
			return line.Length;
		}
	}
}
