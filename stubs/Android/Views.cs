// Stands in for Mono.Android's Android.Views (+ .Animations, .InputMethods), Android.Graphics (+ .Drawables) and Android.Text (+ .Method) types that the app calls.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views.Animations;

namespace Android.Views
{
	public enum ViewStates
	{
		Visible = 0,
		Invisible = 4,
		Gone = 8
	}

	public enum Keycode
	{
		Del = 67
	}

	[Flags]
	public enum SoftInput
	{
		AdjustPan = 0x20
	}

	public class View : Java.Lang.Object
	{
		internal const int NoId = -1;
		internal int id = NoId;
		internal ViewGroup parent;
		internal bool clickable, selected;
		internal Animation animation;
		EventHandler click;
		ViewTreeObserver observer;

		public View(Context context)
		{
			Context = context;
			Enabled = true;
			Background = new Drawable();
		}

		public Context Context { get; private set; }
		public ViewStates Visibility { get; set; }
		public bool Enabled { get; set; }
		public Drawable Background { get; set; }
		public bool Clickable { get { return clickable; } set { clickable = value; } }
		// A plain fixed screen: a shown view is as tall as the screen, less the soft keyboard below the window's root view.
		public int Height
		{
			// Android instead reports the height measured in the last layout pass, which is 0
			// before the first layout.
			get
			{
				if (Visibility == ViewStates.Gone)
					return 0;
				var activity = Context as Activity;
				return parent != null && activity != null && activity.KeyboardShown ? Display.ScreenHeight - Display.KeyboardHeight : Display.ScreenHeight;
			}
		}
		public IBinder WindowToken { get { return Token.Instance; } }

		public View RootView
		{
			get
			{
				var view = this;
				while (view.parent != null)
					view = view.parent;
				return view;
			}
		}

		public ViewTreeObserver ViewTreeObserver
		{
			get
			{
				if (observer == null)
					observer = new ViewTreeObserver();
				return observer;
			}
		}

		public event EventHandler Click
		{
			add { click += value; clickable = true; }
			remove { click -= value; }
		}

		public event EventHandler<KeyEventArgs> KeyPress;

		public View FindViewById(int id)
		{
			return Find(id);
		}

		public T FindViewById<T>(int id) where T : View
		{
			return (T)Find(id);
		}

		internal virtual View Find(int id)
		{
			return this.id == id ? this : null;
		}

		public bool RequestFocus()
		{
			var activity = Context as Activity;
			if (Visibility != ViewStates.Visible || !Enabled || activity == null)
				return false;
			activity.focused = this;
			return true;
		}

		public void ClearAnimation()
		{
			animation = null;
		}

		public void StartAnimation(Animation animation)
		{
			// This only records the animation, while Android also starts it and redraws the view
			// as it runs.
			this.animation = animation;
		}

		public void SetBackgroundColor(Color color)
		{
			// The color is ignored and a blank drawable is put in its place, while Android sets a
			// ColorDrawable of that color as the background.
			Background = new Drawable();
		}

		/// <summary>
		/// This is empty here, while Android schedules a redraw of the view.
		/// </summary>
		public void Invalidate()
		{
		}

		public virtual bool PerformClick()
		{
			var handler = click;
			if (handler == null)
				return false;
			handler(this, EventArgs.Empty);
			return true;
		}

		// True when a KeyPress handler handled the key.
		internal bool RaiseKeyPress(Keycode keyCode)
		{
			var handler = KeyPress;
			if (handler == null)
				return false;
			var args = new KeyEventArgs(true, keyCode);
			handler(this, args);
			return args.Handled;
		}

		internal void RaiseGlobalLayout()
		{
			if (observer != null)
				observer.RaiseGlobalLayout(this);
		}

		public class KeyEventArgs : EventArgs
		{
			public KeyEventArgs(bool handled, Keycode keyCode)
			{
				Handled = handled;
				KeyCode = keyCode;
			}

			public bool Handled { get; set; }
			public Keycode KeyCode { get; private set; }
		}

		sealed class Token : Java.Lang.Object, IBinder
		{
			internal static readonly Token Instance = new Token();
		}
	}

	public abstract class ViewGroup : View
	{
		internal readonly List<View> children = new List<View>();

		protected ViewGroup(Context context) : base(context)
		{
		}

		public int ChildCount { get { return children.Count; } }

		public View GetChildAt(int index)
		{
			return index >= 0 && index < children.Count ? children[index] : null;
		}

		public virtual void AddView(View child)
		{
			if (child.parent != null)
				throw new InvalidOperationException("The specified child already has a parent. You must call removeView() on the child's parent first.");
			child.parent = this;
			children.Add(child);
		}

		public virtual void RemoveAllViews()
		{
			foreach (var child in children)
				child.parent = null;
			children.Clear();
		}

		internal override View Find(int id)
		{
			if (this.id == id)
				return this;
			foreach (var child in children)
			{
				var found = child.Find(id);
				if (found != null)
					return found;
			}
			return null;
		}
	}

	public sealed class ViewTreeObserver : Java.Lang.Object
	{
		public event EventHandler GlobalLayout;

		internal void RaiseGlobalLayout(View sender)
		{
			var handler = GlobalLayout;
			if (handler != null)
				handler(sender, EventArgs.Empty);
		}
	}

	public class LayoutInflater : Java.Lang.Object
	{
		readonly Context context;

		LayoutInflater(Context context)
		{
			this.context = context;
		}

		public static LayoutInflater From(Context context)
		{
			return new LayoutInflater(context);
		}

		public View Inflate(int resource, ViewGroup root)
		{
			return Inflate(resource, root, root != null);
		}

		public View Inflate(int resource, ViewGroup root, bool attachToRoot)
		{
			return context.phone.Inflate(context, resource, root, attachToRoot);
		}
	}

	public class Window : Java.Lang.Object
	{
		public IWindowManager WindowManager { get { return Display.Manager; } }
	}

	public interface IWindowManager
	{
		Display DefaultDisplay { get; }
	}

	public class Display : Java.Lang.Object, IWindowManager
	{
		internal const int ScreenWidth = 720, ScreenHeight = 1280, KeyboardHeight = 580;
		internal static readonly Display Manager = new Display();

		Display IWindowManager.DefaultDisplay { get { return this; } }

		public int Width { get { return ScreenWidth; } }
		public int Height { get { return ScreenHeight; } }
	}
}

namespace Android.Views.Animations
{
	public class Animation : Java.Lang.Object
	{
	}

	public static class AnimationUtils
	{
		public static Animation LoadAnimation(Context context, int id)
		{
			return context.phone.Animation(id);
		}
	}
}

namespace Android.Views.InputMethods
{
	public enum ImeAction
	{
		Next = 5,
		Done = 6
	}

	[Flags]
	public enum HideSoftInputFlags
	{
		None = 0
	}

	// Hides the soft keyboard of the screen in front; true when it was up.
	public class InputMethodManager : Java.Lang.Object
	{
		readonly Android.Runtime.Phone phone;

		internal InputMethodManager(Android.Runtime.Phone phone)
		{
			this.phone = phone;
		}

		public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags)
		{
			var top = phone.TopActivity;
			if (top == null || !top.keyboard)
				return false;
			top.keyboard = false;
			return true;
		}
	}
}

namespace Android.Graphics
{
	public struct Color
	{
		readonly int argb;

		public Color(int argb)
		{
			this.argb = argb;
		}

		public byte A { get { return (byte)(argb >> 24); } }
		public byte R { get { return (byte)(argb >> 16); } }
		public byte G { get { return (byte)(argb >> 8); } }
		public byte B { get { return (byte)argb; } }

		public static Color Transparent { get { return new Color(0); } }

		public int ToArgb()
		{
			return argb;
		}

		public override string ToString()
		{
			return string.Format("#{0:X8}", argb);
		}
	}

	public class PorterDuff : Java.Lang.Object
	{
		public enum Mode
		{
			SrcAtop = 9
		}
	}
}

namespace Android.Graphics.Drawables
{
	public class Drawable : Java.Lang.Object
	{
		internal int alpha = 255;

		public void SetAlpha(int alpha)
		{
			this.alpha = alpha;
		}

		/// <summary>
		/// This is empty, so the color and mode are dropped, while Android tints the drawable with
		/// them.
		/// </summary>
		public void SetColorFilter(Color color, PorterDuff.Mode mode)
		{
		}

		protected virtual bool OnStateChange(int[] state)
		{
			return false;
		}

		public virtual bool IsStateful { get { return false; } }
	}

	public class LayerDrawable : Drawable
	{
		/// <summary>
		/// The layers are discarded here, while Android keeps them and draws them stacked in array
		/// order.
		/// </summary>
		public LayerDrawable(Drawable[] layers)
		{
		}
	}
}

namespace Android.Text
{
	public interface ISpanned : Java.Lang.ICharSequence
	{
	}

	public class TextChangedEventArgs : EventArgs
	{
	}

	// Html as plain text: tags dropped, line breaks kept, entities decoded.
	public static class Html
	{
		public static ISpanned FromHtml(string source)
		{
			var text = Regex.Replace(source ?? "", @"\s+", " ");
			text = Regex.Replace(text, @"<(br|/p|/h\d|/div|/li)\b[^>]*>\s*", "\n", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, @"<!--.*?-->|<(head|script|style|title)\b.*?</\1\s*>|<[^>]*>", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			text = Regex.Replace(WebUtility.HtmlDecode(text), @"[ \t]*\n[ \t]*", "\n");
			return new SpannedText(text.Trim());
		}
	}

	internal sealed class SpannedText : Java.Lang.Object, ISpanned
	{
		readonly string text;

		internal SpannedText(string text)
		{
			this.text = text;
		}

		public override string ToString()
		{
			return text;
		}
	}
}

namespace Android.Text.Method
{
	public interface IMovementMethod
	{
	}

	public class LinkMovementMethod : Java.Lang.Object, IMovementMethod
	{
		static readonly LinkMovementMethod instance = new LinkMovementMethod();

		public static IMovementMethod Instance { get { return instance; } }
	}
}
