/*
 * Turns each section model into a view for a list: GetView inflates a section layout, fills its
 * header and appends one child view per row, built by GetRowView. GetRowView tests the row model
 * against a chain of types and inflates the matching layout, filling its text views and showing or
 * hiding marker views. Items, count and ids come from ListItemsAdapter.
 */
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using DORVIREN.MINDALookup.Core.ViewModels;

namespace DORVIREN.MINDALookup.Android.Adapters
{
    /// <summary>
    /// One view per section: its header and a row view for each row model.
    /// </summary>
    public class DataSectionAdapter : ListItemsAdapter<DataSectionModel>
    {
        public DataSectionAdapter(Activity context, List<DataSectionModel> sections) : base(context, sections)
        {
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A new section view is inflated on every call, so rows appended below never land in a
            // view that already holds rows.
            var view = _context.LayoutInflater.Inflate(Resource.Layout.DataSection, parent, false);
            view.FindViewById<TextView>(Resource.Id.Header).Text = _items[position].Header;
            var items = view.FindViewById<LinearLayout>(Resource.Id.DataItemsLayout);
            // Rows are appended in list order; a section with no rows shows only its header.
            foreach (var row in _items[position].Rows)
                items.AddView(GetRowView(row));
            return view;
        }

        /// <summary>
        /// The row view is picked by the row model's type, most derived first.
        /// </summary>
        View GetRowView(DataRowModel row)
        {
            // The checks run in a fixed order and each one returns, so a row matching an earlier
            // test never reaches a later one; a row matching none gets the plain one-line layout.
            if (row is SeparatorDataRowModel)
                return Inflate(Resource.Layout.Separator);

            if (row is RightColumnTitleDataRowModel)
            {
                var title = Inflate(Resource.Layout.RightColumnTitle);
                title.FindViewById<TextView>(Resource.Id.Title).Text = row.Value;
                return title;
            }

            var twoColumn = row as TwoColumnDataRowModel;
            if (twoColumn != null)
            {
                var view = Inflate(Resource.Layout.TwoColumnDataRow);
                view.FindViewById<TextView>(Resource.Id.LeftTitle).Text = twoColumn.Label;
                view.FindViewById<TextView>(Resource.Id.LeftValue).Text = twoColumn.Value;
                // Each marker view is Gone rather than invisible when its flag is false, so it
                // takes no space in the row.
                view.FindViewById<View>(Resource.Id.LeftDerived).Visibility = twoColumn.Derived ? ViewStates.Visible : ViewStates.Gone;
                view.FindViewById<TextView>(Resource.Id.RightValue).Text = twoColumn.Value2;
                view.FindViewById<View>(Resource.Id.RightDerived).Visibility = twoColumn.Derived2 ? ViewStates.Visible : ViewStates.Gone;
                return view;
            }

            var labelled = row as LabelledDataRowModel;
            if (labelled != null)
            {
                var view = Inflate(Resource.Layout.DataRow);
                view.FindViewById<TextView>(Resource.Id.Title).Text = labelled.Label;
                view.FindViewById<TextView>(Resource.Id.LineOne).Text = labelled.Value;
                // The highlight gets a line of its own unless the value already holds it.
                var highlight = view.FindViewById<TextView>(Resource.Id.BottomLine);
                highlight.Text = labelled.HighlightText;
                // For example, Value "12 kg high" with HighlightText "high" hides the line, a null
                // Value with "high" shows it, and an empty or null HighlightText always hides it.
                highlight.Visibility = !string.IsNullOrEmpty(labelled.HighlightText) && (labelled.Value == null || !labelled.Value.Contains(labelled.HighlightText))
                    ? ViewStates.Visible : ViewStates.Gone;
                return view;
            }

            var plain = Inflate(Resource.Layout.NoLabelDataRow);
            plain.FindViewById<TextView>(Resource.Id.LineOne).Text = row.Value;
            return plain;
        }

        View Inflate(int layout)
        {
            // Inflated with no root, so the inflated view itself is returned unattached and the
            // caller's AddView can place it in the rows layout.
            return _context.LayoutInflater.Inflate(layout, null);
        }
    }
}
