// Stands in for Mono.Android's Android.Content (+ .PM, .Res), Android.Accounts and Android.Net types that the app calls.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;

namespace Android.Content
{
	public abstract class Context : Java.Lang.Object
	{
		public const string InputMethodService = "input_method";
		public const string ConnectivityService = "connectivity";

		internal readonly Phone phone;

		protected Context()
		{
			phone = Phone.Current;
		}

		public virtual Context ApplicationContext { get { return phone.App; } }
		public virtual Android.Content.Res.AssetManager Assets { get { return phone.assets; } }
		public virtual Android.Content.Res.Resources Resources { get { return phone.resources; } }
		public virtual Android.Content.PM.PackageManager PackageManager { get { return phone.packages; } }
		public virtual string PackageName { get { return phone.Package; } }

		public virtual void StartActivity(Intent intent)
		{
			phone.StartActivity(intent);
		}

		public void StartActivity(Type type)
		{
			StartActivity(new Intent(this, type));
		}

		public virtual Java.Lang.Object GetSystemService(string name)
		{
			return phone.GetSystemService(name);
		}

		public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
		{
			return phone.Preferences(name);
		}
	}

	public class ContextWrapper : Context
	{
	}

	public enum FileCreationMode
	{
		Private = 0
	}

	public interface ISharedPreferences : IDisposable
	{
		bool Contains(string key);
		string GetString(string key, string defValue);
		bool GetBoolean(string key, bool defValue);
		ISharedPreferencesEditor Edit();
	}

	public interface ISharedPreferencesEditor : IDisposable
	{
		ISharedPreferencesEditor PutString(string key, string value);
		ISharedPreferencesEditor PutBoolean(string key, bool value);
		ISharedPreferencesEditor Remove(string key);
		ISharedPreferencesEditor Clear();
		bool Commit();
		void Apply();
	}

	public class Intent : Java.Lang.Object
	{
		public const string ActionView = "android.intent.action.VIEW";
		public const string ActionMain = "android.intent.action.MAIN";
		public const string CategoryLauncher = "android.intent.category.LAUNCHER";

		Bundle extras;
		// The explicit activity, or the package whose launcher activity is meant.
		internal Type Target;
		internal string TargetPackage;

		public Intent()
		{
		}

		public Intent(string action)
		{
			Action = action;
		}

		public Intent(string action, Android.Net.Uri uri)
		{
			Action = action;
			Data = uri;
		}

		public Intent(Context packageContext, Type type)
		{
			// The context is ignored and only the type is kept, whereas Android also takes the
			// context's package to name the target component.
			Target = type;
		}

		public string Action { get; private set; }
		public Android.Net.Uri Data { get; private set; }
		public Bundle Extras { get { return extras; } }

		public string GetStringExtra(string name)
		{
			return extras == null ? null : extras.GetString(name);
		}

		public bool GetBooleanExtra(string name, bool defaultValue)
		{
			return extras == null ? defaultValue : extras.GetBoolean(name, defaultValue);
		}

		public Intent PutExtra(string name, string value)
		{
			Bundle().PutString(name, value);
			return this;
		}

		public Intent PutExtra(string name, bool value)
		{
			Bundle().PutBoolean(name, value);
			return this;
		}

		public void RemoveExtra(string name)
		{
			if (extras != null)
				extras.Remove(name);
		}

		public Intent SetAction(string action)
		{
			Action = action;
			return this;
		}

		/// <summary>
		/// The category is dropped, unlike Android, which adds it to the intent's categories.
		/// </summary>
		public Intent AddCategory(string category)
		{
			return this;
		}

		/// <summary>
		/// The package is dropped, unlike Android, which limits the intent to activities in that
		/// package.
		/// </summary>
		public Intent SetPackage(string packageName)
		{
			return this;
		}

		Bundle Bundle()
		{
			if (extras == null)
				extras = new Bundle();
			return extras;
		}
	}

	public class DialogClickEventArgs : EventArgs
	{
		public DialogClickEventArgs(int which)
		{
			Which = which;
		}

		public int Which { get; private set; }
	}

	public class ActivityNotFoundException : Exception
	{
		public ActivityNotFoundException(string message) : base(message)
		{
		}
	}
}

namespace Android.Content.PM
{
	public enum LaunchMode
	{
		Multiple = 0,
		SingleTop = 1,
		SingleTask = 2,
		SingleInstance = 3
	}

	[Flags]
	public enum ConfigChanges
	{
		KeyboardHidden = 0x20,
		Orientation = 0x80
	}

	public enum ScreenOrientation
	{
		Unspecified = -1,
		Landscape = 0,
		Portrait = 1
	}

	[Flags]
	public enum PackageInfoFlags
	{
		Activities = 1
	}

	public class PackageInfo : Java.Lang.Object
	{
		public string PackageName { get; internal set; }
		public string VersionName { get; internal set; }
	}

	public class PackageManager : Java.Lang.Object
	{
		readonly Phone phone;

		internal PackageManager(Phone phone)
		{
			this.phone = phone;
		}

		/// <summary>
		/// Only the phone's own package is known, and the flags are ignored. Android answers for
		/// any installed package and fills in what the flags ask for.
		/// </summary>
		public virtual PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
		{
			if (packageName != phone.Package)
				throw new NameNotFoundException(packageName);
			return new PackageInfo { PackageName = packageName, VersionName = phone.VersionName };
		}

		// Every package counts as installed; starting the intent is printed by the phone.
		public virtual Intent GetLaunchIntentForPackage(string packageName)
		{
			var intent = new Intent(Intent.ActionMain);
			intent.TargetPackage = packageName;
			return intent;
		}

		public class NameNotFoundException : Exception
		{
			public NameNotFoundException(string name) : base(name)
			{
			}
		}
	}
}

namespace Android.Content.Res
{
	public class Resources : Java.Lang.Object
	{
		readonly Phone phone;

		internal Resources(Phone phone)
		{
			this.phone = phone;
		}

		public Color GetColor(int id)
		{
			return phone.Color(id);
		}

		public Drawable GetDrawable(int id)
		{
			return phone.Drawable(id);
		}

		public ColorStateList GetColorStateList(int id)
		{
			return phone.ColorStateList(id);
		}

		public class NotFoundException : Exception
		{
			public NotFoundException(string message) : base(message)
			{
			}
		}
	}

	public class ColorStateList : Java.Lang.Object
	{
		internal ColorStateList(int defaultColor)
		{
			DefaultColor = defaultColor;
		}

		public int DefaultColor { get; private set; }
	}

	public class AssetManager : Java.Lang.Object
	{
		readonly string folder;

		internal AssetManager(string folder)
		{
			this.folder = folder;
		}

		public Stream Open(string fileName)
		{
			return File.OpenRead(System.IO.Path.Combine(folder, fileName));
		}
	}
}

namespace Android.Accounts
{
	public class Account : Java.Lang.Object
	{
		public Account(string name, string type)
		{
			Name = name;
			Type = type;
		}

		public string Name { get; private set; }
		public string Type { get; private set; }

		public override bool Equals(object obj)
		{
			var other = obj as Account;
			return other != null && other.Name == Name && other.Type == Type;
		}

		public override int GetHashCode()
		{
			return (Name + "/" + Type).GetHashCode();
		}

		public override string ToString()
		{
			return string.Format("Account {{name={0}, type={1}}}", Name, Type);
		}
	}

	// The phone's accounts, kept in accounts.json in its data folder.
	public class AccountManager : Java.Lang.Object
	{
		internal sealed class Entry
		{
			public string Name { get; set; }
			public string Type { get; set; }
			public string Password { get; set; }
			public Dictionary<string, string> Tokens { get; set; }
			public Dictionary<string, string> UserData { get; set; }
		}

		readonly string file;
		readonly List<Entry> entries;

		internal AccountManager(string file)
		{
			this.file = file;
			entries = File.Exists(file)
				? System.Text.Json.JsonSerializer.Deserialize<List<Entry>>(File.ReadAllText(file))
				: new List<Entry>();
		}

		public static AccountManager Get(Context context)
		{
			return context.phone.accounts;
		}

		public Account[] GetAccountsByType(string type)
		{
			lock (entries)
				return entries.FindAll(e => e.Type == type).ConvertAll(e => new Account(e.Name, e.Type)).ToArray();
		}

		/// <summary>
		/// Any account type is accepted here. Android throws SecurityException unless the caller's
		/// authenticator owns that type.
		/// </summary>
		public bool AddAccountExplicitly(Account account, string password, Bundle userdata)
		{
			lock (entries)
			{
				if (Find(account) != null)
					return false;
				var entry = new Entry { Name = account.Name, Type = account.Type, Password = password, Tokens = new Dictionary<string, string>(), UserData = new Dictionary<string, string>() };
				if (userdata != null)
					foreach (var key in userdata.KeySet())
						entry.UserData[key] = userdata.GetString(key);
				entries.Add(entry);
				Save();
				return true;
			}
		}

		public bool RemoveAccountExplicitly(Account account)
		{
			lock (entries)
			{
				var entry = Find(account);
				if (entry == null)
					return false;
				entries.Remove(entry);
				Save();
				return true;
			}
		}

		public string GetPassword(Account account)
		{
			return Read(account, e => e.Password);
		}

		// As on Android, a new password drops the account's auth tokens.
		public void SetPassword(Account account, string password)
		{
			Change(account, e => { e.Password = password; e.Tokens.Clear(); });
		}

		public string PeekAuthToken(Account account, string authTokenType)
		{
			return Read(account, e => e.Tokens.ContainsKey(authTokenType) ? e.Tokens[authTokenType] : null);
		}

		public void SetAuthToken(Account account, string authTokenType, string authToken)
		{
			Change(account, e =>
			{
				if (authToken == null)
					e.Tokens.Remove(authTokenType);
				else
					e.Tokens[authTokenType] = authToken;
			});
		}

		public void InvalidateAuthToken(string accountType, string authToken)
		{
			lock (entries)
			{
				foreach (var entry in entries.FindAll(e => e.Type == accountType))
					foreach (var key in new List<string>(entry.Tokens.Keys))
						if (entry.Tokens[key] == authToken)
							entry.Tokens.Remove(key);
				Save();
			}
		}

		public string GetUserData(Account account, string key)
		{
			return Read(account, e => e.UserData.ContainsKey(key) ? e.UserData[key] : null);
		}

		public void SetUserData(Account account, string key, string value)
		{
			Change(account, e =>
			{
				if (value == null)
					e.UserData.Remove(key);
				else
					e.UserData[key] = value;
			});
		}

		string Read(Account account, Func<Entry, string> read)
		{
			lock (entries)
			{
				var entry = Find(account);
				return entry == null ? null : read(entry);
			}
		}

		void Change(Account account, Action<Entry> change)
		{
			lock (entries)
			{
				var entry = Find(account);
				if (entry == null)
					return;
				change(entry);
				Save();
			}
		}

		Entry Find(Account account)
		{
			return entries.Find(e => e.Name == account.Name && e.Type == account.Type);
		}

		void Save()
		{
			File.WriteAllText(file, System.Text.Json.JsonSerializer.Serialize(entries));
		}
	}
}

namespace Android.Net
{
	public class Uri : Java.Lang.Object
	{
		readonly string text;

		Uri(string text)
		{
			this.text = text;
		}

		public static Uri Parse(string uriString)
		{
			return new Uri(uriString);
		}

		public override string ToString()
		{
			return text;
		}
	}

	public class ConnectivityManager : Java.Lang.Object
	{
		readonly Phone phone;

		internal ConnectivityManager(Phone phone)
		{
			this.phone = phone;
		}

		// Null while the phone's network is off.
		public NetworkInfo ActiveNetworkInfo { get { return phone.connected ? new NetworkInfo() : null; } }
	}

	public class NetworkInfo : Java.Lang.Object
	{
		internal NetworkInfo()
		{
		}

		/// <summary>
		/// Always true in this stub. On Android an active network can report false while it is
		/// still connecting.
		/// </summary>
		public bool IsConnected { get { return true; } }
	}
}
