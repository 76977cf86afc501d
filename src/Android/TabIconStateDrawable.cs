/*
 * A layered drawable that tints all of its layers with one of two colours according to the view's
 * state. A disabled icon uses the unselected colour for both cases, so it never shows the
 * highlight.
 */
using Android.Graphics;
using Android.Graphics.Drawables;

namespace DORVIREN.MINDALookup.Android
{
	public class TabIconStateDrawable : LayerDrawable
	{
		Color _selectedColour;
		Color _unselectedColour;

		public TabIconStateDrawable(Drawable[] layers, Color selectedColour, Color unselectedColour, bool disabled) : base(layers)
		{
			_selectedColour = selectedColour;
			_unselectedColour = unselectedColour;

			if(disabled)
			{
				_selectedColour = _unselectedColour;
			}
		}
		
		protected override bool OnStateChange (int[] states)
		{
			// Each state overwrites the filter, so the last entry decides. For example, [pressed,
			// enabled] ends up with the unselected colour. An empty array leaves the current tint
			// unchanged.
			foreach (var state in states) {
				switch (state) {
					case global::Android.Resource.Attribute.StatePressed:
					case global::Android.Resource.Attribute.StateFocused:
					case global::Android.Resource.Attribute.StateSelected:
						SetColorFilter(_selectedColour, PorterDuff.Mode.SrcAtop);
						break;
				
					default:
						SetColorFilter(_unselectedColour, PorterDuff.Mode.SrcAtop);
						break;
				}
			}

			return base.OnStateChange (states);
		}
		
		/// <summary>
		/// Returning true makes the framework deliver state changes to OnStateChange.
		/// </summary>
		public override bool IsStateful {
			get {
				return true;
			}
		}
	}
}
