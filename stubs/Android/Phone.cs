// Stands in for the Android device: runs the app's Application and activities on one UI thread with dialogs, layouts, resources, storage and connectivity, driven by the device commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;
using Android.Accounts;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Net;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Com.Slidingmenu.Lib.App;

namespace Android.Runtime
{
	/// <summary>
	/// The phone: created with its data folder (accounts, preferences, and the Personal folder
	/// as data/Documents), it runs the app found in the app folder (AndroidManifest.xml,
	/// Resources/, Assets/ and the app's assemblies). Each command runs on the calling thread,
	/// which is the UI thread while the command lasts, and then runs the work posted to the UI
	/// thread until the app is quiet.
	/// </summary>
	public class Phone
	{
		static readonly XNamespace A = "http://schemas.android.com/apk/res/android";
		static readonly HashSet<System.Type> Layouts = new HashSet<System.Type> { typeof(FrameLayout), typeof(LinearLayout), typeof(RelativeLayout), typeof(ScrollView), typeof(RadioGroup) };
		const int SettleMilliseconds = 100;

		public static Phone Current { get; private set; }

		readonly string dataDir, appDir;
		readonly List<Activity> stack = new List<Activity>();
		readonly Queue<Action> queue = new Queue<Action>();
		readonly AutoResetEvent posted = new AutoResetEvent(false);
		readonly object output = new object();
		internal readonly List<Dialog> dialogs = new List<Dialog>();
		readonly Dictionary<string, SharedPreferences> preferences = new Dictionary<string, SharedPreferences>();
		Thread uiThread;
		StringBuilder capture;
		internal bool connected = true;
		bool booted;
		int poolBaseline;

		internal Application App;
		internal string Package, VersionName;
		internal Resources resources;
		internal AssetManager assets;
		internal PackageManager packages;
		internal AccountManager accounts;
		System.Type launcher;
		readonly Dictionary<System.Type, string> labels = new Dictionary<System.Type, string>();
		readonly HashSet<System.Type> singleTask = new HashSet<System.Type>();
		readonly Dictionary<string, Dictionary<string, int>> ids = new Dictionary<string, Dictionary<string, int>>();
		readonly Dictionary<int, string> idNames = new Dictionary<int, string>();
		readonly Dictionary<string, string> values = new Dictionary<string, string>();
		List<Assembly> appAssemblies;

		public Phone(string dataDir) : this(dataDir, AppContext.BaseDirectory)
		{
		}

		public Phone(string dataDir, string appDir)
		{
			this.dataDir = Path.GetFullPath(dataDir);
			this.appDir = appDir;
			Out = Console.Out;
			QuietTimeout = TimeSpan.FromSeconds(10);
			Current = this;
		}

		/// <summary>Where `opened …` lines go outside Run (Run returns them).</summary>
		public TextWriter Out { get; set; }
		/// <summary>The longest a command waits for the app to become quiet.</summary>
		public TimeSpan QuietTimeout { get; set; }
		public Application Application { get { return App; } }
		public Activity TopActivity { get { return Top; } }
		public bool HasQuit { get; private set; }

		Activity Top { get { return stack.Count == 0 ? null : stack[stack.Count - 1]; } }

		#region Commands

		/// <summary>Runs one device command line and returns what it prints (errors included).</summary>
		public string Run(string line)
		{
			var text = new StringBuilder();
			lock (output)
				capture = text;
			try
			{
				var screen = Execute(line.Trim());
				if (screen != null)
					text.Append(screen);
			}
			catch (Exception e)
			{
				if (e is TargetInvocationException && e.InnerException != null)
					e = e.InnerException;
				Print(e is Refused ? "error: " + e.Message : string.Format("error: {0}: {1}", e.GetType().Name, e.Message));
			}
			finally
			{
				lock (output)
					capture = null;
			}
			return text.ToString();
		}

		string Execute(string line)
		{
			var words = new List<string>();
			foreach (Match match in Regex.Matches(line, "(?:\"[^\"]*\"|\\S)+"))
				words.Add(match.Value.Replace("\"", ""));
			if (words.Count == 0 || words[0].StartsWith("#"))
				return null;
			switch (words[0])
			{
				case "start": Start(words.GetRange(1, words.Count - 1).ToArray()); break;
				case "screen": return Screen();
				case "tap": Tap(Arg(words, 1)); break;
				case "item": Item(Arg(words, 1), int.Parse(Arg(words, 2))); break;
				case "type":
					var parts = line.Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries);
					Type(Arg(words, 1), parts.Length > 2 ? parts[2] : "");
					break;
				case "key": Key(Arg(words, 1), Arg(words, 2)); break;
				case "check": Check(Arg(words, 1)); break;
				case "tab": Tab(int.Parse(Arg(words, 1))); break;
				case "dialog": Dialog(Arg(words, 1)); break;
				case "back": Back(); break;
				case "network": Network(Arg(words, 1) == "on" ? true : Arg(words, 1) == "off" ? false : Fail<bool>("network on|off")); break;
				case "wait": Wait(double.Parse(Arg(words, 1), CultureInfo.InvariantCulture)); break;
				case "quit": Quit(); break;
				default: throw new Refused("unknown command " + words[0]);
			}
			return null;
		}

		static string Arg(List<string> words, int index)
		{
			return index < words.Count ? words[index] : Fail<string>("missing argument for " + words[0]);
		}

		static T Fail<T>(string message)
		{
			throw new Refused(message);
		}

		/// <summary>Starts the app (its Application first, once) and launches its launcher activity with string extras "key=value".</summary>
		public void Start(params string[] extras)
		{
			Command(() =>
			{
				if (!booted)
					Boot();
				HasQuit = false;
				// A launcher that is not SingleTask only brings its running task to the front.
				if (stack.Count > 0 && !singleTask.Contains(launcher))
					return;
				var intent = new Intent(App, launcher).SetAction(Intent.ActionMain).AddCategory(Intent.CategoryLauncher);
				foreach (var extra in extras)
				{
					int equals = extra.IndexOf('=');
					if (equals <= 0)
						throw new Refused("an extra is key=value: " + extra);
					intent.PutExtra(extra.Substring(0, equals), extra.Substring(equals + 1));
				}
				Post(() => Launch(launcher, intent));
			}, 0);
		}

		/// <summary>The top activity, its visible views in layout order and the open dialog, one line each.</summary>
		public string Screen()
		{
			Current = this;
			var text = new StringBuilder();
			var top = Top;
			if (top == null)
				text.Append("activity (none)\n");
			else
			{
				string label;
				labels.TryGetValue(top.GetType(), out label);
				text.AppendFormat("activity {0} {1}\n", top.GetType().Name, Quote(label ?? ""));
				var sliding = top as SlidingActivity;
				if (sliding != null && sliding.SlidingMenu.IsMenuShowing)
				{
					text.Append("[menu]\n");
					Print(text, sliding.SlidingMenu.Behind, top);
					text.Append("[content]\n");
				}
				Print(text, sliding != null ? sliding.SlidingMenu.Above : top.Root, top);
			}
			var dialog = OpenDialog() as AlertDialog;
			if (dialog != null)
			{
				if (dialog.Title != null)
					text.Append("dialog title ").Append(Quote(dialog.Title)).Append('\n');
				if (dialog.Message != null)
					text.Append("dialog message ").Append(Quote(dialog.Message)).Append('\n');
				if (!string.IsNullOrEmpty(dialog.PositiveText))
					text.Append("dialog positive ").Append(Quote(dialog.PositiveText)).Append('\n');
				if (!string.IsNullOrEmpty(dialog.NegativeText))
					text.Append("dialog negative ").Append(Quote(dialog.NegativeText)).Append('\n');
			}
			return text.ToString();
		}

		public void Tap(string id)
		{
			Command(() =>
			{
				var view = Touchable(id);
				if (!view.clickable)
					throw new Refused(id + " takes no clicks");
				if (view is EditText)
					Focus((EditText)view);
				Guard(() => view.PerformClick());
			}, 0);
		}

		/// <summary>Clicks row n of a list view, or child n of another view group (e.g. a menu built by hand).</summary>
		public void Item(string id, int n)
		{
			Command(() =>
			{
				var view = Touchable(id);
				var list = view as AbsListView;
				var group = view as ViewGroup;
				if (list != null)
				{
					var adapter = list.Adapter;
					if (adapter == null || n < 0 || n >= adapter.Count)
						throw new Refused(string.Format("{0} has no row {1}", id, n));
					Guard(() => list.PerformItemClick(adapter.GetView(n, null, list), n, adapter.GetItemId(n)));
				}
				else if (group != null)
				{
					var child = group.GetChildAt(n);
					if (child == null || !child.Enabled)
						throw new Refused(string.Format("{0} has no enabled item {1}", id, n));
					Guard(() => child.PerformClick());
				}
				else
					throw new Refused(id + " is not a list");
			}, 0);
		}

		/// <summary>Focuses the field and sets its text (raising TextChanged), with the cursor at the end.</summary>
		public void Type(string id, string text)
		{
			Command(() =>
			{
				var field = Field(id);
				Guard(() =>
				{
					Focus(field);
					if (field.number)
						text = Regex.Replace(text, "[^0-9]", "");
					field.SetText(text, text.Length);
				});
			}, 0);
		}

		/// <summary>key "done" raises the editor action Done; key "del" sends the Del key.</summary>
		public void Key(string id, string key)
		{
			Command(() =>
			{
				var field = Field(id);
				if (key != "done" && key != "del")
					throw new Refused("key done|del");
				Guard(() =>
				{
					Focus(field);
					if (key == "done")
						field.OnEditorAction(ImeAction.Done);
					else
						field.PressKey(Keycode.Del);
				});
			}, 0);
		}

		public void Check(string id)
		{
			Command(() =>
			{
				var button = Touchable(id) as CompoundButton;
				if (button == null)
					throw new Refused(id + " is not a radio or check button");
				Guard(() => button.PerformClick());
			}, 0);
		}

		/// <summary>Selects tab n of the screen's tab host, as a touch on its indicator does.</summary>
		public void Tab(int n)
		{
			Command(() =>
			{
				if (OpenDialog() != null)
					throw new Refused("a dialog is open");
				var host = Top == null ? null : FindFirst<TabHost>(Top.Root);
				if (host == null || host.TabWidget == null)
					throw new Refused("no tab host on the screen");
				var indicator = host.TabWidget.GetChildAt(n);
				if (indicator == null)
					throw new Refused("no tab " + n);
				if (!indicator.Enabled)
					throw new Refused(string.Format("tab {0} is disabled", n));
				Guard(() => host.CurrentTab = n);
			}, 0);
		}

		/// <summary>Presses the open dialog's button ("positive" or "negative"): its handler runs, then the dialog closes.</summary>
		public void Dialog(string button)
		{
			Command(() =>
			{
				var dialog = OpenDialog() as AlertDialog;
				if (dialog == null)
					throw new Refused("no dialog is open");
				bool positive = button == "positive";
				if (!positive && button != "negative")
					throw new Refused("dialog positive|negative");
				if (string.IsNullOrEmpty(positive ? dialog.PositiveText : dialog.NegativeText))
					throw new Refused("the dialog has no " + button + " button");
				Guard(() => dialog.Press(positive));
			}, 0);
		}

		/// <summary>The back key: it cancels an open cancelable dialog, else goes to the top activity's OnBackPressed.</summary>
		public void Back()
		{
			Command(() =>
			{
				var dialog = OpenDialog();
				if (dialog != null)
				{
					if (dialog.Cancelable)
						dialog.Cancel();
					return;
				}
				var top = Top;
				if (top == null)
					throw new Refused("no activity is running");
				Guard(top.OnBackPressed);
			}, 0);
		}

		public void Network(bool on)
		{
			Command(() => connected = on, 0);
		}

		/// <summary>Lets background work run for the given time, running what it posts to the UI thread.</summary>
		public void Wait(double seconds)
		{
			Command(() => { }, seconds);
		}

		/// <summary>Pauses, stops and destroys the activities, top first.</summary>
		public void Quit()
		{
			Command(() =>
			{
				Settle(0);
				for (var i = stack.Count - 1; i >= 0; i--)
				{
					var activity = stack[i];
					stack.RemoveAt(i);
					if (activity.resumed)
						Step(activity, "Pause");
					if (activity.started)
						Step(activity, "Stop");
					Step(activity, "Destroy");
				}
				lock (dialogs)
					dialogs.Clear();
			}, 0);
			HasQuit = true;
		}

		void Command(Action body, double seconds)
		{
			Current = this;
			var previous = uiThread;
			uiThread = Thread.CurrentThread;
			poolBaseline = BusyPoolThreads();
			try
			{
				body();
				Settle(seconds);
			}
			finally
			{
				uiThread = previous;
			}
		}

		View Touchable(string id)
		{
			if (OpenDialog() != null)
				throw new Refused("a dialog is open");
			var top = Top;
			if (top == null)
				throw new Refused("no activity is running");
			int value;
			if (!TryId(id, out value))
				throw new Refused("unknown id " + id);
			var view = top.FindViewById(value);
			if (view == null)
				throw new Refused("no view " + id + " on the screen");
			if (!Shown(view, top))
				throw new Refused(id + " is hidden");
			if (!view.Enabled)
				throw new Refused(id + " is disabled");
			return view;
		}

		// A user reaches only what the screen shows: the view and every view around it visible, and the menu only while it is open.
		static bool Shown(View view, Activity top)
		{
			var sliding = top as SlidingActivity;
			for (; view != null; view = view.parent)
				if (view.Visibility != ViewStates.Visible || (sliding != null && view == sliding.SlidingMenu.Behind && !sliding.SlidingMenu.IsMenuShowing))
					return false;
			return true;
		}

		// A touch on a text field focuses it and brings up the soft keyboard.
		void Focus(EditText field)
		{
			if (field.RequestFocus())
				Top.keyboard = true;
		}

		EditText Field(string id)
		{
			var field = Touchable(id) as EditText;
			if (field == null)
				throw new Refused(id + " is not a text field");
			return field;
		}

		static T FindFirst<T>(View view) where T : View
		{
			if (view is T)
				return (T)view;
			var group = view as ViewGroup;
			if (group != null)
				foreach (var child in group.children)
				{
					var found = FindFirst<T>(child);
					if (found != null)
						return found;
				}
			return null;
		}

		Dialog OpenDialog()
		{
			lock (dialogs)
			{
				var top = Top;
				for (var i = dialogs.Count - 1; i >= 0; i--)
					if (dialogs[i].Owner == top || !(dialogs[i].Owner is Activity))
						return dialogs[i];
			}
			return null;
		}

		void Print(string line)
		{
			lock (output)
			{
				if (capture != null)
					capture.Append(line).Append('\n');
				else
					Out.WriteLine(line);
			}
		}

		#endregion

		#region Screen

		void Print(StringBuilder text, View view, Activity activity)
		{
			if (view.Visibility != ViewStates.Visible)
				return;
			if (view.id != View.NoId || !Layouts.Contains(view.GetType()))
				text.Append(Describe(view, activity)).Append('\n');
			var list = view as AbsListView;
			var widget = view as TabWidget;
			var group = view as ViewGroup;
			if (list != null)
			{
				for (var i = 0; list.Adapter != null && i < list.Adapter.Count; i++)
					text.AppendFormat("  [{0}]{1}\n", i, Texts(list.Adapter.GetView(i, null, list)));
			}
			else if (widget != null)
			{
				for (var i = 0; i < widget.ChildCount; i++)
				{
					var indicator = widget.GetChildAt(i);
					text.AppendFormat("  tab {0}{1}{2}{3}\n", i, Texts(indicator), indicator.selected ? " selected" : "", indicator.Enabled ? "" : " disabled");
				}
			}
			else if (group != null)
				foreach (var child in group.children.ToArray())
					Print(text, child, activity);
		}

		string Describe(View view, Activity activity)
		{
			var line = new StringBuilder(IdName(view.id)).Append(' ').Append(view.GetType().Name);
			var text = view as TextView;
			var host = view as TabHost;
			var button = view as CompoundButton;
			var list = view as AbsListView;
			if (text != null)
			{
				line.Append(' ').Append(Quote(text.Text));
				if (text.Text.Length == 0 && text.Hint != null)
					line.Append(" hint ").Append(Quote(text.Hint));
			}
			if (host != null && host.CurrentTab >= 0)
				line.Append(" tab ").Append(host.CurrentTab).Append(' ').Append(Quote(host.CurrentTag));
			if (list != null)
				line.Append(" rows ").Append(list.Adapter == null ? 0 : list.Adapter.Count);
			if (button != null && button.Checked)
				line.Append(" checked");
			if (!view.Enabled)
				line.Append(" disabled");
			if (activity.focused == view)
				line.Append(" focused");
			if (view.animation != null)
				line.Append(" animating");
			return line.ToString();
		}

		// The visible texts under a view, each quoted after a space.
		static string Texts(View view)
		{
			if (view == null || view.Visibility != ViewStates.Visible)
				return "";
			var text = view as TextView;
			var group = view as ViewGroup;
			var result = text != null ? " " + Quote(text.Text) : "";
			if (group != null)
				foreach (var child in group.children)
					result += Texts(child);
			return result;
		}

		static string Quote(string text)
		{
			return "\"" + text.Replace("\r", "").Replace("\n", "\\n") + "\"";
		}

		string IdName(int id)
		{
			string name;
			if (id == View.NoId)
				return "-";
			if (id == global::Android.Resource.Id.Tabs)
				return "android:tabs";
			if (id == global::Android.Resource.Id.Tabcontent)
				return "android:tabcontent";
			return idNames.TryGetValue(id, out name) ? name : string.Format("0x{0:x8}", id);
		}

		#endregion

		#region UI thread

		internal void RunOnUiThread(Action action)
		{
			if (Thread.CurrentThread == uiThread)
				action();
			else
				Post(action);
		}

		/// <summary>
		/// Work posted between commands waits in the queue until the next command's Settle runs it,
		/// where a device's UI thread would run it without waiting.
		/// </summary>
		internal void Post(Action action)
		{
			lock (queue)
				queue.Enqueue(action);
			posted.Set();
		}

		// Runs posted work until the queue is empty, no pool thread is busy and nothing was posted
		// for a short settle time (after at least `seconds`), or until QuietTimeout has passed.
		void Settle(double seconds)
		{
			var clock = System.Diagnostics.Stopwatch.StartNew();
			long minimum = (long)(seconds * 1000), idleSince = -1;
			bool laidOut = false;
			while (true)
			{
				Action action = null;
				lock (queue)
					if (queue.Count > 0)
						action = queue.Dequeue();
				if (action != null)
				{
					Guard(action);
					laidOut = false;
					idleSince = -1;
					continue;
				}
				if (!laidOut)
				{
					laidOut = true;
					if (Top != null && Top.resumed)
						Guard(() => LayOut(Top.Root));
					continue;
				}
				long now = clock.ElapsedMilliseconds;
				if (PoolBusy())
					idleSince = -1;
				else if (idleSince < 0)
					idleSince = now;
				if (now >= minimum && ((idleSince >= 0 && now - idleSince >= SettleMilliseconds) || now - minimum >= QuietTimeout.TotalMilliseconds))
					return;
				posted.WaitOne(10);
			}
		}

		// Pool threads already busy when the command began (the caller's own, a test runner's) are not the app's.
		bool PoolBusy()
		{
			return BusyPoolThreads() > poolBaseline || ThreadPool.PendingWorkItemCount > 0;
		}

		static int BusyPoolThreads()
		{
			int available, max, io;
			ThreadPool.GetAvailableThreads(out available, out io);
			ThreadPool.GetMaxThreads(out max, out io);
			return max - available;
		}

		// A layout pass: GlobalLayout on every view of the window.
		static void LayOut(View view)
		{
			view.RaiseGlobalLayout();
			var group = view as ViewGroup;
			if (group != null)
				foreach (var child in group.children.ToArray())
					LayOut(child);
		}

		// App code that throws goes to AndroidEnvironment.UnhandledExceptionRaiser, then to the command.
		static void Guard(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				var inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
				if (inner is Refused || !AndroidEnvironment.Raise(inner))
					ExceptionDispatchInfo.Capture(inner).Throw();
			}
		}

		#endregion

		#region Activities

		void Boot()
		{
			Directory.CreateDirectory(Path.Combine(dataDir, "Documents"));
			Environment.SetEnvironmentVariable("HOME", dataDir);
			// The phone's language setting: English (New Zealand), as the app's users have it.
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("en-NZ");
			var manifest = XDocument.Load(Path.Combine(appDir, "AndroidManifest.xml")).Root;
			Package = (string)manifest.Attribute("package");
			VersionName = (string)manifest.Attribute(A + "versionName");
			var application = manifest.Element("application");
			var appType = typeof(Application);
			if (application != null && application.Attribute(A + "name") != null)
				appType = FindType((string)application.Attribute(A + "name"));
			foreach (var element in application == null ? new XElement[0] : application.Elements("activity"))
			{
				var type = FindType((string)element.Attribute(A + "name"));
				var attribute = (ActivityAttribute)System.Attribute.GetCustomAttribute(type, typeof(ActivityAttribute), false);
				labels[type] = attribute != null && attribute.Label != null ? attribute.Label : (string)element.Attribute(A + "label") ?? type.Name;
				if ((attribute != null && attribute.LaunchMode == LaunchMode.SingleTask) || (string)element.Attribute(A + "launchMode") == "singleTask")
					singleTask.Add(type);
				foreach (var filter in element.Elements("intent-filter"))
					if (filter.Elements("action").Any(e => (string)e.Attribute(A + "name") == Intent.ActionMain)
						&& filter.Elements("category").Any(e => (string)e.Attribute(A + "name") == Intent.CategoryLauncher))
						launcher = type;
			}
			if (launcher == null)
				throw new Refused("AndroidManifest.xml has no MAIN/LAUNCHER activity");
			LoadResources(appType == typeof(Application) ? launcher.Assembly : appType.Assembly);
			resources = new Resources(this);
			assets = new AssetManager(Path.Combine(appDir, "Assets"));
			packages = new PackageManager(this);
			accounts = new AccountManager(Path.Combine(dataDir, "accounts.json"));
			AndroidEnvironment.Reset();
			var withHandle = appType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(IntPtr), typeof(JniHandleOwnership) }, null);
			// The activation constructor gets IntPtr.Zero here, where Xamarin.Android passes a
			// live Java reference.
			App = (Application)Create(appType, withHandle == null ? new object[0] : new object[] { IntPtr.Zero, JniHandleOwnership.DoNotTransfer });
			Guard(App.OnCreate);
			booted = true;
		}

		// A manifest name: a .NET full type name, or the Name of an [Activity] attribute.
		System.Type FindType(string name)
		{
			foreach (var assembly in AppAssemblies())
			{
				var type = assembly.GetType(name);
				if (type != null)
					return type;
			}
			foreach (var assembly in AppAssemblies())
				foreach (var type in Types(assembly))
				{
					var attribute = (ActivityAttribute)System.Attribute.GetCustomAttribute(type, typeof(ActivityAttribute), false);
					if (attribute != null && attribute.Name == name)
						return type;
				}
			throw new Refused(string.Format("AndroidManifest.xml names {0}, which no app assembly in {1} holds", name, appDir));
		}

		// The assemblies in the app folder that reference Mono.Android.
		List<Assembly> AppAssemblies()
		{
			if (appAssemblies != null)
				return appAssemblies;
			appAssemblies = new List<Assembly>();
			foreach (var file in Directory.GetFiles(appDir, "*.dll"))
			{
				bool app = false;
				try
				{
					using (var pe = new PEReader(File.OpenRead(file)))
					{
						if (!pe.HasMetadata)
							continue;
						var metadata = pe.GetMetadataReader();
						app = metadata.AssemblyReferences.Any(r => metadata.GetString(metadata.GetAssemblyReference(r).Name) == "Mono.Android");
					}
				}
				catch (BadImageFormatException)
				{
				}
				if (app)
					appAssemblies.Add(Assembly.Load(AssemblyName.GetAssemblyName(file)));
			}
			return appAssemblies;
		}

		static IEnumerable<System.Type> Types(Assembly assembly)
		{
			try
			{
				return assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				return e.Types.Where(t => t != null);
			}
		}

		static object Create(System.Type type, params object[] args)
		{
			try
			{
				return Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args, null);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		// Called from any thread: checks the intent now, launches after the current work.
		internal void StartActivity(Intent intent)
		{
			// Intents for another package, or for viewing a URL, only print an `opened …` line
			// here, and no other app or browser runs as it would on a device.
			if (intent.Target != null)
			{
				if (!labels.ContainsKey(intent.Target))
					throw new ActivityNotFoundException(string.Format("Unable to find explicit activity class {0}; have you declared this activity in your AndroidManifest.xml?", intent.Target.FullName));
				Post(() => Launch(intent.Target, intent));
			}
			else if (intent.TargetPackage != null && intent.TargetPackage == Package)
				Post(() => Launch(launcher, intent));
			else if (intent.TargetPackage != null)
				Print("opened app " + intent.TargetPackage);
			else if (intent.Action == Intent.ActionView && intent.Data != null)
				Print("opened URL " + intent.Data);
			else
				throw new ActivityNotFoundException("No Activity found to handle Intent { act=" + intent.Action + " }");
		}

		void Launch(System.Type type, Intent intent)
		{
			var existing = singleTask.Contains(type) ? stack.FindLast(a => a.GetType() == type) : null;
			if (existing != null)
			{
				Reuse(existing, intent);
				return;
			}
			var top = Top;
			if (top != null && top.resumed)
				Step(top, "Pause");
			var activity = (Activity)Create(type);
			activity.Intent = intent;
			stack.Add(activity);
			Step(activity, "Create");
			if (!activity.IsFinishing)
				Step(activity, "Start");
			if (!activity.IsFinishing)
				Step(activity, "Resume");
			if (top != null && top.started && activity.resumed)
				Step(top, "Stop");
		}

		// SingleTask: the activities above it close and it gets the intent through OnNewIntent.
		void Reuse(Activity activity, Intent intent)
		{
			var above = stack.GetRange(stack.IndexOf(activity) + 1, stack.Count - stack.IndexOf(activity) - 1);
			foreach (var closing in above)
				closing.MarkFinishing();
			if (Top.resumed)
				Step(Top, "Pause");
			if (!activity.started)
				Step(activity, "Start");
			Step(activity, "NewIntent", intent);
			Step(activity, "Resume");
			above.Reverse();
			foreach (var closing in above)
			{
				stack.Remove(closing);
				if (closing.started)
					Step(closing, "Stop");
				Step(closing, "Destroy");
			}
		}

		// After Finish: pause it, resume the one below, then stop and destroy it.
		internal void Close(Activity activity)
		{
			if (activity.destroyed || !stack.Contains(activity))
				return;
			bool wasTop = activity == Top;
			if (activity.resumed)
				Step(activity, "Pause");
			stack.Remove(activity);
			var next = Top;
			if (wasTop && next != null && !next.resumed)
			{
				if (!next.started)
					Step(next, "Start");
				Step(next, "Resume");
			}
			if (activity.started)
				Step(activity, "Stop");
			Step(activity, "Destroy");
		}

		void Step(Activity activity, string step, Intent intent = null)
		{
			switch (step)
			{
				case "Start": activity.started = true; break;
				case "Resume": activity.resumed = true; break;
				case "Pause": activity.resumed = activity.keyboard = false; break;
				case "Stop": activity.started = false; break;
				case "Destroy": activity.destroyed = true; break;
			}
			activity.Perform(step, intent);
			if (step == "Destroy")
				lock (dialogs)
					dialogs.RemoveAll(d => d.Owner == activity);
		}

		internal Java.Lang.Object GetSystemService(string name)
		{
			switch (name)
			{
				// A new manager is made on each call, and every other service name gives null
				// here, where Android returns its other system services too.
				case Context.InputMethodService: return new InputMethodManager(this);
				case Context.ConnectivityService: return new ConnectivityManager(this);
				default: return null;
			}
		}

		internal ISharedPreferences Preferences(string name)
		{
			lock (preferences)
			{
				SharedPreferences found;
				if (!preferences.TryGetValue(name, out found))
					preferences[name] = found = new SharedPreferences(Path.Combine(dataDir, "shared_prefs", name + ".json"));
				return found;
			}
		}

		#endregion

		#region Resources

		// The app's Resource class: its nested classes (Id, Layout, Drawable, Color, Animation...) map names to ids.
		void LoadResources(Assembly assembly)
		{
			var resource = Types(assembly).FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("Id") != null);
			if (resource != null)
				foreach (var kind in resource.GetNestedTypes())
				{
					var map = ids[kind.Name] = new Dictionary<string, int>();
					foreach (var field in kind.GetFields(BindingFlags.Public | BindingFlags.Static))
						if (field.IsLiteral && field.FieldType == typeof(int))
							map[field.Name] = (int)field.GetRawConstantValue();
				}
			foreach (var pair in Ids("Id"))
				idNames[pair.Value] = pair.Key;
			var folder = Path.Combine(appDir, "Resources", "values");
			// Values are only trimmed here, unlike Android, which also unescapes sequences such as
			// \n and \' and collapses inner whitespace in strings, so such text reaches the app as
			// written in the file.
			if (Directory.Exists(folder))
				foreach (var file in Directory.GetFiles(folder, "*.xml"))
					foreach (var element in XDocument.Load(file).Root.Elements())
						values[element.Name.LocalName + "/" + (string)element.Attribute("name")] = element.Value.Trim();
		}

		Dictionary<string, int> Ids(string kind)
		{
			Dictionary<string, int> map;
			if (!ids.TryGetValue(kind, out map))
				ids[kind] = map = new Dictionary<string, int>();
			return map;
		}

		bool TryId(string name, out int id)
		{
			if (name == "android:tabs" || name == "android:tabcontent")
			{
				id = name == "android:tabs" ? global::Android.Resource.Id.Tabs : global::Android.Resource.Id.Tabcontent;
				return true;
			}
			return Ids("Id").TryGetValue(name, out id);
		}

		string Name(string kind, int id)
		{
			foreach (var pair in Ids(kind))
				if (pair.Value == id)
					return pair.Key;
			throw new Resources.NotFoundException(string.Format("Resource ID #0x{0:x} is not in Resource.{1}", id, kind));
		}

		// Resources/<folder>[-qualifier]/<name>.<ext>
		string ResourceFile(string folder, string name)
		{
			// Unlike Android, no folder is chosen by the device's configuration: folders are tried
			// shortest name first and any qualifier matches, with file names compared without case
			// or extension. With layout/main.xml and layout-land/main.xml, layout/main.xml wins;
			// with only layout-land/main.xml, that file is used whatever the device.
			var root = Path.Combine(appDir, "Resources");
			if (Directory.Exists(root))
				foreach (var dir in Directory.GetDirectories(root).OrderBy(d => d.Length))
				{
					var dirName = Path.GetFileName(dir);
					if (dirName == folder || dirName.StartsWith(folder + "-"))
						foreach (var file in Directory.GetFiles(dir))
							if (string.Equals(Path.GetFileName(file).Split('.')[0], name, StringComparison.OrdinalIgnoreCase))
								return file;
				}
			return null;
		}

		string Value(string kind, string name)
		{
			string value;
			if (!values.TryGetValue(kind + "/" + name, out value))
				throw new Resources.NotFoundException(string.Format("no <{0} name=\"{1}\"> in Resources/values", kind, name));
			return value;
		}

		int ParseColor(string value)
		{
			if (value.StartsWith("@color/"))
				return ParseColor(Value("color", value.Substring(7)));
			var hex = value.TrimStart('#');
			if (hex.Length <= 4)
				hex = string.Concat(hex.Select(c => new string(c, 2)));
			return unchecked((int)(Convert.ToUInt32(hex, 16) | (hex.Length == 6 ? 0xFF000000 : 0)));
		}

		internal Android.Graphics.Color Color(int id)
		{
			return new Android.Graphics.Color(ParseColor(Value("color", Name("Color", id))));
		}

		internal Drawable Drawable(int id)
		{
			var name = Name("Drawable", id);
			if (ResourceFile("drawable", name) == null)
				throw new Resources.NotFoundException("no drawable file for Resource.Drawable." + name);
			// The file's presence is the only check: it is never read and the drawable is empty,
			// unlike Android, which parses the image or XML.
			return new Drawable();
		}

		// A <selector> file in color/ or drawable/, or a plain colour; its default is the item without states.
		internal ColorStateList ColorStateList(int id)
		{
			var name = Ids("Drawable").ContainsValue(id) ? Name("Drawable", id) : Name("Color", id);
			var file = ResourceFile("color", name) ?? ResourceFile("drawable", name);
			if (file == null)
				return new ColorStateList(ParseColor(Value("color", name)));
			var root = XDocument.Load(file).Root;
			var items = root.Elements("item").ToList();
			if (root.Name.LocalName != "selector" || items.Count == 0)
				throw new Resources.NotFoundException(file + " is not a colour selector");
			// Only the default colour is kept and every state item is dropped, so unlike Android
			// the list gives the same colour whether the view is pressed, selected, focused or
			// idle.
			var fallback = items.LastOrDefault(i => !i.Attributes().Any(a => a.Name.LocalName.StartsWith("state_"))) ?? items[0];
			return new ColorStateList(ParseColor((string)fallback.Attribute(A + "color")));
		}

		internal Android.Views.Animations.Animation Animation(int id)
		{
			var name = Name("Animation", id);
			if (ResourceFile("anim", name) == null)
				throw new Resources.NotFoundException("no anim file for Resource.Animation." + name);
			// The anim file is only checked for; unlike Android, it is never parsed, and the
			// animation returned is empty.
			return new Android.Views.Animations.Animation();
		}

		internal View Inflate(Context context, int layoutId, ViewGroup root, bool attach)
		{
			var name = Name("Layout", layoutId);
			var file = ResourceFile("layout", name);
			if (file == null)
				throw new Resources.NotFoundException("no layout file for Resource.Layout." + name);
			var element = XDocument.Load(file).Root;
			if (element.Name.LocalName == "merge")
			{
				if (root == null || !attach)
					throw new InvalidOperationException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
				AddChildren(context, element, root);
				return root;
			}
			var view = Build(context, element);
			if (root == null || !attach)
				return view;
			root.AddView(view);
			return root;
		}

		View Build(Context context, XElement element)
		{
			View view;
			var name = element.Name.LocalName;
			if (name == "include")
			{
				var layout = (string)element.Attribute("layout") ?? "";
				int layoutId;
				if (!Ids("Layout").TryGetValue(layout.Substring(layout.IndexOf('/') + 1), out layoutId))
					throw new Resources.NotFoundException("Resource.Layout has no " + layout);
				view = Inflate(context, layoutId, null, false);
			}
			else
			{
				var type = name.Contains('.')
					? AppAssemblies().Select(a => a.GetType(name, false, true)).FirstOrDefault(t => t != null)
					: typeof(View).Assembly.GetType("Android.Widget." + name) ?? typeof(View).Assembly.GetType("Android.Views." + name);
				if (type == null || !typeof(View).IsAssignableFrom(type) || type.IsAbstract)
					throw new InvalidOperationException("Error inflating class " + name);
				view = (View)Create(type, context);
				AddChildren(context, element, view);
			}
			// Of the android-namespace attributes only these seven take effect here; Android also
			// applies the rest (sizes, margins, gravity, text style and so on), which this stub
			// ignores, as it ignores every other namespace.
			foreach (var attribute in element.Attributes().Where(a => a.Name.Namespace == A))
			{
				var value = attribute.Value;
				var text = view as TextView;
				switch (attribute.Name.LocalName)
				{
					case "id": view.id = ViewId(value); break;
					case "visibility": view.Visibility = value == "gone" ? ViewStates.Gone : value == "invisible" ? ViewStates.Invisible : ViewStates.Visible; break;
					case "enabled": view.Enabled = value != "false"; break;
					case "checked": if (view is CompoundButton) ((CompoundButton)view).SetCheckedQuietly(value == "true"); break;
					case "text": if (text != null) text.Text = Text(value); break;
					case "hint": if (text != null) text.Hint = Text(value); break;
					case "inputType": if (view is EditText) ((EditText)view).number = value == "number"; break;
				}
			}
			return view;
		}

		void AddChildren(Context context, XElement element, View view)
		{
			foreach (var child in element.Elements().Where(e => e.Name.LocalName != "requestFocus"))
			{
				var group = view as ViewGroup;
				if (group == null)
					throw new InvalidOperationException(element.Name.LocalName + " cannot hold child views");
				group.AddView(Build(context, child));
			}
		}

		string Text(string value)
		{
			return value.StartsWith("@string/") ? Value("string", value.Substring(8)) : value;
		}

		// @+id/x and @id/x are the app's Resource.Id.x (a name it lacks gets an id of its own).
		int ViewId(string value)
		{
			if (value == "@android:id/tabs")
				return global::Android.Resource.Id.Tabs;
			if (value == "@android:id/tabcontent")
				return global::Android.Resource.Id.Tabcontent;
			var name = value.Substring(value.IndexOf('/') + 1);
			int id;
			lock (idNames)
				if (!Ids("Id").TryGetValue(name, out id))
				{
					// Android's build assigns each @+id a fixed id; here a name missing from
					// Resource.Id gets 0x7fff0000 plus the count of known ids, e.g. with 40 ids
					// known the first new name gets 0x7fff0028.
					Ids("Id")[name] = id = 0x7fff0000 + Ids("Id").Count;
					idNames[id] = name;
				}
			return id;
		}

		#endregion

		sealed class Refused : Exception
		{
			internal Refused(string message) : base(message)
			{
			}
		}
	}

	// Shared preferences, kept as shared_prefs/<name>.json in the phone's data folder.
	internal sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
	{
		readonly string file;
		readonly Dictionary<string, object> map = new Dictionary<string, object>();

		internal SharedPreferences(string file)
		{
			this.file = file;
			// Kept as JSON here, unlike Android's XML file; only string and boolean values load,
			// and any other JSON value makes loading throw.
			if (File.Exists(file))
				foreach (var pair in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)))
					map[pair.Key] = pair.Value.ValueKind == JsonValueKind.String ? (object)pair.Value.GetString() : pair.Value.GetBoolean();
		}

		public bool Contains(string key)
		{
			lock (map)
				return map.ContainsKey(key);
		}

		public string GetString(string key, string defValue)
		{
			object value;
			lock (map)
				return map.TryGetValue(key, out value) && value is string ? (string)value : defValue;
		}

		public bool GetBoolean(string key, bool defValue)
		{
			object value;
			lock (map)
				return map.TryGetValue(key, out value) && value is bool ? (bool)value : defValue;
		}

		public ISharedPreferencesEditor Edit()
		{
			return new Editor(this);
		}

		sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
		{
			readonly SharedPreferences preferences;
			readonly Dictionary<string, object> changes = new Dictionary<string, object>();
			bool clear;

			internal Editor(SharedPreferences preferences)
			{
				this.preferences = preferences;
			}

			public ISharedPreferencesEditor PutString(string key, string value) { changes[key] = value; return this; }
			public ISharedPreferencesEditor PutBoolean(string key, bool value) { changes[key] = value; return this; }
			public ISharedPreferencesEditor Remove(string key) { changes[key] = null; return this; }
			public ISharedPreferencesEditor Clear() { clear = true; return this; }

			// Clear applies first, then the changes; a null value removes the key.
			public bool Commit()
			{
				var map = preferences.map;
				lock (map)
				{
					if (clear)
						map.Clear();
					foreach (var pair in changes)
						if (pair.Value == null)
							map.Remove(pair.Key);
						else
							map[pair.Key] = pair.Value;
					Directory.CreateDirectory(Path.GetDirectoryName(preferences.file));
					// The whole map is rewritten on each Commit; a failed write throws here, where
					// Android's commit returns false.
					File.WriteAllText(preferences.file, JsonSerializer.Serialize(map));
				}
				changes.Clear();
				clear = false;
				return true;
			}

			public void Apply()
			{
				// Writes to disk before returning, on the calling thread, where Android updates
				// memory at once and writes the file in the background.
				Commit();
			}
		}
	}
}
