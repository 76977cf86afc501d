// Stands in for Mono.Android's Android.Widget types that the app calls: plain views that hold their state and raise their events.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Widget
{
	public enum ChoiceMode
	{
		None = 0,
		Single = 1,
		Multiple = 2
	}

	public class FrameLayout : ViewGroup
	{
		public FrameLayout(Context context) : base(context) { }
	}

	public class LinearLayout : ViewGroup
	{
		public LinearLayout(Context context) : base(context) { }
	}

	public class RelativeLayout : ViewGroup
	{
		public RelativeLayout(Context context) : base(context) { }
	}

	public class ScrollView : FrameLayout
	{
		public ScrollView(Context context) : base(context) { }
	}

	public class TextView : View
	{
		string text = "";
		internal int selection;
		internal ColorStateList textColors;

		public TextView(Context context) : base(context) { }

		// Setting the text puts the cursor at the start, as Android does.
		public string Text
		{
			get { return text; }
			set { SetText(value, 0); }
		}

		public string Hint { get; set; }

		public Java.Lang.ICharSequence HintFormatted
		{
			get { return Hint == null ? null : new SpannedText(Hint); }
			set { Hint = value == null ? null : value.ToString(); }
		}

		public IMovementMethod MovementMethod { get; set; }
		public int SelectionStart { get { return selection; } }

		public event EventHandler<TextChangedEventArgs> TextChanged;
		public event EventHandler<EditorActionEventArgs> EditorAction;

		public void SetText(Java.Lang.ICharSequence text, BufferType type)
		{
			// The buffer type is ignored here, while Android uses it to choose a plain, spannable
			// or editable buffer for the text.
			Text = text == null ? null : text.ToString();
		}

		public void SetTextColor(ColorStateList colors)
		{
			textColors = colors;
		}

		public void OnEditorAction(ImeAction actionCode)
		{
			// This only raises EditorAction, while Android also acts on the action when no
			// listener handles it, such as moving focus on Next or hiding the keyboard on Done.
			var handler = EditorAction;
			if (handler != null)
				handler(this, new EditorActionEventArgs(false, actionCode));
		}

		internal void SetText(string value, int cursor)
		{
			text = value ?? "";
			selection = Math.Min(cursor, text.Length);
			var handler = TextChanged;
			if (handler != null)
				handler(this, new TextChangedEventArgs());
		}

		// A key the KeyPress handlers leave unhandled reaches the field: Del removes the character before the cursor.
		internal void PressKey(Keycode keyCode)
		{
			if (RaiseKeyPress(keyCode) || keyCode != Keycode.Del || selection == 0)
				return;
			int at = selection;
			SetText(text.Remove(at - 1, 1), at - 1);
		}

		public enum BufferType
		{
			Normal = 0,
			Spannable = 1,
			Editable = 2
		}

		public class EditorActionEventArgs : EventArgs
		{
			public EditorActionEventArgs(bool handled, ImeAction actionId)
			{
				Handled = handled;
				ActionId = actionId;
			}

			public bool Handled { get; set; }
			public ImeAction ActionId { get; private set; }
		}
	}

	public class EditText : TextView
	{
		// android:inputType="number": the phone's number keyboard types digits only.
		internal bool number;

		public EditText(Context context) : base(context)
		{
			clickable = true;
		}

		public void SetSelection(int index)
		{
			if (index < 0 || index > Text.Length)
				throw new ArgumentOutOfRangeException("index", string.Format("setSelection({0}) out of range for length {1}", index, Text.Length));
			selection = index;
		}
	}

	public class Button : TextView
	{
		public Button(Context context) : base(context)
		{
			clickable = true;
		}
	}

	public class CompoundButton : Button
	{
		bool isChecked;

		public CompoundButton(Context context) : base(context) { }

		public event EventHandler<CheckedChangeEventArgs> CheckedChange;

		// Raises CheckedChange only on a change; a radio button checked in a RadioGroup then unchecks the others.
		public bool Checked
		{
			get { return isChecked; }
			set
			{
				if (value == isChecked)
					return;
				isChecked = value;
				var handler = CheckedChange;
				if (handler != null)
					handler(this, new CheckedChangeEventArgs(value));
				if (value && this is RadioButton && parent is RadioGroup)
					foreach (var sibling in parent.children.ToArray())
						if (sibling != this && sibling is RadioButton)
							((RadioButton)sibling).Checked = false;
			}
		}

		internal void SetCheckedQuietly(bool value)
		{
			isChecked = value;
		}

		public virtual void Toggle()
		{
			Checked = !Checked;
		}

		public override bool PerformClick()
		{
			Toggle();
			return base.PerformClick();
		}

		public class CheckedChangeEventArgs : EventArgs
		{
			public CheckedChangeEventArgs(bool isChecked)
			{
				IsChecked = isChecked;
			}

			public bool IsChecked { get; private set; }
		}
	}

	public class CheckBox : CompoundButton
	{
		public CheckBox(Context context) : base(context) { }
	}

	public class RadioButton : CompoundButton
	{
		public RadioButton(Context context) : base(context) { }

		// A click only checks a radio button.
		public override void Toggle()
		{
			if (!Checked)
				Checked = true;
		}
	}

	public class RadioGroup : LinearLayout
	{
		public RadioGroup(Context context) : base(context) { }
	}

	public class ImageView : View
	{
		internal Drawable drawable;

		public ImageView(Context context) : base(context) { }

		public void SetImageDrawable(Drawable drawable)
		{
			this.drawable = drawable;
		}
	}

	public class ImageButton : ImageView
	{
		public ImageButton(Context context) : base(context)
		{
			clickable = true;
		}
	}

	public class ProgressBar : View
	{
		public ProgressBar(Context context) : base(context) { }
	}

	public interface IAdapter
	{
		int Count { get; }
		Java.Lang.Object GetItem(int position);
		long GetItemId(int position);
		View GetView(int position, View convertView, ViewGroup parent);
	}

	public interface IListAdapter : IAdapter
	{
	}

	public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
	{
		public abstract int Count { get; }
		public abstract Java.Lang.Object GetItem(int position);
		public abstract long GetItemId(int position);
		public abstract View GetView(int position, View convertView, ViewGroup parent);
	}

	public abstract class BaseAdapter<T> : BaseAdapter
	{
		public override Java.Lang.Object GetItem(int position)
		{
			return null;
		}

		public abstract T this[int position] { get; }
	}

	public abstract class AdapterView : ViewGroup
	{
		protected AdapterView(Context context) : base(context) { }

		public event EventHandler<ItemClickEventArgs> ItemClick;

		internal void PerformItemClick(View view, int position, long id)
		{
			var handler = ItemClick;
			if (handler != null)
				handler(this, new ItemClickEventArgs(this, view, position, id));
		}

		public class ItemClickEventArgs : EventArgs
		{
			public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
			{
				Parent = parent;
				View = view;
				Position = position;
				Id = id;
			}

			public AdapterView Parent { get; private set; }
			public View View { get; private set; }
			public int Position { get; private set; }
			public long Id { get; private set; }
		}
	}

	public abstract class AbsListView : AdapterView
	{
		protected AbsListView(Context context) : base(context) { }

		/// <summary>
		/// The adapter is only stored, so no rows are created from it, while Android builds the
		/// visible rows by calling the adapter's GetView.
		/// </summary>
		public IListAdapter Adapter { get; set; }
		public ChoiceMode ChoiceMode { get; set; }

		// The fixed screen shows every row at once, so a list never scrolls.
		public event EventHandler<ScrollStateChangedEventArgs> ScrollStateChanged { add { } remove { } }

		/// <summary>
		/// This is empty here, while Android rebuilds and redraws the list's rows.
		/// </summary>
		public void InvalidateViews()
		{
		}

		public class ScrollStateChangedEventArgs : EventArgs
		{
		}

		public class ScrollEventArgs : EventArgs
		{
		}
	}

	public class ListView : AbsListView
	{
		public ListView(Context context) : base(context) { }
	}

	public class Spinner : AdapterView
	{
		public Spinner(Context context) : base(context) { }
	}

	public class TabWidget : LinearLayout
	{
		public TabWidget(Context context) : base(context) { }

		public int TabCount { get { return ChildCount; } }
	}

	// Shows only the current tab's content: the others are set Gone.
	public class TabHost : FrameLayout
	{
		readonly List<TabSpec> specs = new List<TabSpec>();
		TabWidget widget;
		FrameLayout content;
		int current = -1;

		public TabHost(Context context) : base(context) { }

		public TabWidget TabWidget { get { return widget; } }

		public event EventHandler<TabChangeEventArgs> TabChanged;

		public void Setup()
		{
			widget = FindViewById(global::Android.Resource.Id.Tabs) as TabWidget;
			if (widget == null)
				throw new InvalidOperationException("Your TabHost must have a TabWidget whose id attribute is 'android.R.id.tabs'");
			content = FindViewById(global::Android.Resource.Id.Tabcontent) as FrameLayout;
			if (content == null)
				throw new InvalidOperationException("Your TabHost must have a FrameLayout whose id attribute is 'android.R.id.tabcontent'");
		}

		public TabSpec NewTabSpec(string tag)
		{
			return new TabSpec(this, tag);
		}

		public void AddTab(TabSpec tabSpec)
		{
			if (widget == null)
				throw new InvalidOperationException("Call Setup() before adding tabs");
			if (tabSpec.indicator == null || tabSpec.view == null)
				throw new ArgumentException("you must specify a way to create the tab indicator and content");
			widget.AddView(tabSpec.indicator);
			specs.Add(tabSpec);
			if (current == -1)
				CurrentTab = 0;
		}

		public int CurrentTab
		{
			get { return current; }
			set
			{
				if (value < 0 || value >= specs.Count || value == current)
					return;
				if (current >= 0)
				{
					specs[current].view.Visibility = ViewStates.Gone;
					specs[current].indicator.selected = false;
				}
				current = value;
				specs[current].view.Visibility = ViewStates.Visible;
				specs[current].indicator.selected = true;
				var handler = TabChanged;
				if (handler != null)
					handler(this, new TabChangeEventArgs(specs[current].Tag));
			}
		}

		internal string CurrentTag { get { return current < 0 ? null : specs[current].Tag; } }

		public void SetCurrentTabByTag(string tag)
		{
			CurrentTab = specs.FindIndex(s => s.Tag == tag);
		}

		public class TabSpec : Java.Lang.Object
		{
			readonly TabHost host;
			internal View indicator, view;

			internal TabSpec(TabHost host, string tag)
			{
				this.host = host;
				Tag = tag;
			}

			public string Tag { get; private set; }

			public TabSpec SetContent(int viewId)
			{
				view = host.content == null ? null : host.content.FindViewById(viewId);
				if (view == null)
					throw new InvalidOperationException("Could not create tab content because could not find view with id " + viewId);
				view.Visibility = ViewStates.Gone;
				return this;
			}

			public TabSpec SetIndicator(View view)
			{
				indicator = view;
				return this;
			}
		}

		public class TabChangeEventArgs : EventArgs
		{
			public TabChangeEventArgs(string tabId)
			{
				TabId = tabId;
			}

			public string TabId { get; private set; }
		}
	}
}
