// Stands in for Mono.Android's Android.App types and the SlidingMenu library (Com.Slidingmenu.Lib) that the app calls.
using System;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Com.Slidingmenu.Lib;

namespace Android.App
{
	public enum Result
	{
		Canceled = 0,
		FirstUser = 1,
		Ok = -1
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : System.Attribute
	{
		public string Label { get; set; }
		public string Theme { get; set; }
		public string Name { get; set; }
		public string Icon { get; set; }
		public LaunchMode LaunchMode { get; set; }
		public ConfigChanges ConfigurationChanges { get; set; }
		public SoftInput WindowSoftInputMode { get; set; }
		public ScreenOrientation ScreenOrientation { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ApplicationAttribute : System.Attribute
	{
		public string Label { get; set; }
		public string Theme { get; set; }
		public string Icon { get; set; }
	}

	public class Application : ContextWrapper
	{
		public Application()
		{
		}

		protected Application(IntPtr javaReference, JniHandleOwnership transfer)
		{
		}

		public static Context Context { get { return Phone.Current == null ? null : Phone.Current.App; } }

		public virtual void OnCreate()
		{
		}
	}

	public class Activity : ContextWrapper
	{
		// Lifecycle state, kept by the phone.
		internal bool started, resumed, destroyed;
		internal View focused;
		// The soft keyboard: up from a touch on a text field until hidden or the screen pauses.
		internal bool keyboard;
		bool called, finishing;
		Window window;
		internal readonly FrameLayout Content;

		public Activity()
		{
			Content = new FrameLayout(this);
		}

		public Intent Intent { get; set; }
		public Application Application { get { return phone.App; } }
		public bool IsFinishing { get { return finishing; } }
		public LayoutInflater LayoutInflater { get { return LayoutInflater.From(this); } }
		internal Result ResultCode { get; private set; }

		public Window Window
		{
			get
			{
				if (window == null)
					window = new Window();
				return window;
			}
		}

		internal bool KeyboardShown { get { return keyboard && focused is EditText; } }

		// The view tree the screen shows.
		internal virtual View Root { get { return Content; } }

		protected virtual void OnCreate(Bundle savedInstanceState) { called = true; }
		protected virtual void OnStart() { called = true; }
		protected virtual void OnResume() { called = true; }
		protected virtual void OnPause() { called = true; }
		protected virtual void OnStop() { called = true; }
		protected virtual void OnDestroy() { called = true; }

		protected virtual void OnNewIntent(Intent intent)
		{
		}

		public virtual void OnBackPressed()
		{
			Finish();
		}

		public virtual void SetContentView(int layoutResID)
		{
			Content.RemoveAllViews();
			LayoutInflater.Inflate(layoutResID, Content);
		}

		public virtual View FindViewById(int id)
		{
			return Content.FindViewById(id);
		}

		public T FindViewById<T>(int id) where T : View
		{
			return (T)FindViewById(id);
		}

		public void RunOnUiThread(Action action)
		{
			phone.RunOnUiThread(action);
		}

		// Only marks the activity; the phone closes it after the current work.
		public void Finish()
		{
			if (finishing)
				return;
			finishing = true;
			phone.Post(() => phone.Close(this));
		}

		internal void MarkFinishing()
		{
			finishing = true;
		}

		public void SetResult(Result resultCode)
		{
			ResultCode = resultCode;
		}

		internal virtual void PerformCreate(Bundle savedInstanceState)
		{
			OnCreate(savedInstanceState);
		}

		// Runs one lifecycle step and checks that the override called through to the base.
		internal void Perform(string step, Intent intent)
		{
			called = false;
			switch (step)
			{
				case "Create": PerformCreate(null); break;
				case "Start": OnStart(); break;
				case "Resume": OnResume(); break;
				case "Pause": OnPause(); break;
				case "Stop": OnStop(); break;
				case "Destroy": OnDestroy(); break;
				default: OnNewIntent(intent); called = true; break;
			}
			// A missed call-through throws InvalidOperationException here, whereas Android throws
			// SuperNotCalledException.
			if (!called)
				throw new InvalidOperationException(string.Format("Activity {0} did not call through to super.On{1}()", GetType().Name, step));
		}
	}

	public class Dialog : Java.Lang.Object
	{
		internal readonly Context Owner;
		internal bool Cancelable = true;

		public Dialog(Context context)
		{
			Owner = context;
		}

		public bool IsShowing { get { return Owner.phone.dialogs.Contains(this); } }

		/// <summary>
		/// Only records the dialog in the phone's list; unlike Android, no window is drawn.
		/// </summary>
		public void Show()
		{
			lock (Owner.phone.dialogs)
				if (!Owner.phone.dialogs.Contains(this))
					Owner.phone.dialogs.Add(this);
		}

		public void Dismiss()
		{
			lock (Owner.phone.dialogs)
				Owner.phone.dialogs.Remove(this);
		}

		public void Cancel()
		{
			Dismiss();
		}

		public void SetCancelable(bool flag)
		{
			Cancelable = flag;
		}
	}

	public class AlertDialog : Dialog
	{
		public const int ButtonPositive = -1;
		public const int ButtonNegative = -2;

		internal string Title, Message, PositiveText, NegativeText;
		internal EventHandler<DialogClickEventArgs> Positive, Negative;

		AlertDialog(Context context) : base(context)
		{
		}

		// Runs the button's handler, then dismisses, as a press on the button does (a button without text is not shown).
		internal void Press(bool positive)
		{
			if ((positive ? PositiveText : NegativeText) == null)
				throw new InvalidOperationException("the dialog has no " + (positive ? "positive" : "negative") + " button");
			var handler = positive ? Positive : Negative;
			if (handler != null)
				handler(this, new DialogClickEventArgs(positive ? ButtonPositive : ButtonNegative));
			Dismiss();
		}

		public class Builder : Java.Lang.Object
		{
			readonly Context context;
			string title, message, positiveText, negativeText;
			EventHandler<DialogClickEventArgs> positive, negative;
			bool cancelable = true;

			public Builder(Context context)
			{
				this.context = context;
			}

			public Builder SetTitle(string title)
			{
				this.title = title;
				return this;
			}

			public Builder SetMessage(string message)
			{
				this.message = message;
				return this;
			}

			public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
			{
				positiveText = text;
				positive = handler;
				return this;
			}

			public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
			{
				negativeText = text;
				negative = handler;
				return this;
			}

			public Builder SetCancelable(bool cancelable)
			{
				this.cancelable = cancelable;
				return this;
			}

			public AlertDialog Create()
			{
				var dialog = new AlertDialog(context) { Title = title, Message = message, PositiveText = positiveText, NegativeText = negativeText, Positive = positive, Negative = negative };
				dialog.SetCancelable(cancelable);
				return dialog;
			}

			public AlertDialog Show()
			{
				var dialog = Create();
				dialog.Show();
				return dialog;
			}
		}
	}
}

namespace Com.Slidingmenu.Lib
{
	// Holds the behind (menu) view and the above (content) view.
	public class SlidingMenu : RelativeLayout
	{
		internal readonly FrameLayout Behind, Above;

		public SlidingMenu(Context context) : base(context)
		{
			Behind = new FrameLayout(context);
			Above = new FrameLayout(context);
			AddView(Behind);
			AddView(Above);
		}

		public bool IsMenuShowing { get; private set; }
		/// <summary>
		/// Stored only. Unlike the library, where it sets how much of the content stays visible
		/// when the menu is open, it changes no layout here.
		/// </summary>
		public int BehindOffset { get; set; }

		/// <summary>
		/// Only flips the flag. The library's Toggle also slides the content view to open or close
		/// the menu.
		/// </summary>
		public void Toggle()
		{
			IsMenuShowing = !IsMenuShowing;
		}
	}
}

namespace Com.Slidingmenu.Lib.App
{
	public class SlidingActivity : Android.App.Activity
	{
		readonly SlidingMenu menu;

		public SlidingActivity()
		{
			menu = new SlidingMenu(this);
		}

		public SlidingMenu SlidingMenu { get { return menu; } }

		internal override View Root { get { return menu; } }

		public new virtual void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		internal override void PerformCreate(Bundle savedInstanceState)
		{
			OnCreate(savedInstanceState);
		}

		public override void SetContentView(int layoutResID)
		{
			menu.Above.RemoveAllViews();
			LayoutInflater.Inflate(layoutResID, menu.Above);
		}

		public void SetBehindContentView(int layoutResID)
		{
			menu.Behind.RemoveAllViews();
			LayoutInflater.Inflate(layoutResID, menu.Behind);
		}

		// The content first, then the menu.
		public override View FindViewById(int id)
		{
			return menu.Above.FindViewById(id) ?? menu.Behind.FindViewById(id);
		}

		public void Toggle()
		{
			menu.Toggle();
		}
	}
}
