/*
 * Binds each recent animal to a recycled or newly inflated RecentAnimal row, writing only the
 * animal's Name into the AnimalName text view; the list, count and ids come from ListItemsAdapter.
 */
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using DORVIREN.MINDALookup.Core.Domain.Model;

namespace DORVIREN.MINDALookup.Android.Adapters
{
    /// <summary>
    /// One row per recently viewed animal: its tag number and birth ID.
    /// </summary>
    public class RecentAnimalsAdapter : ListItemsAdapter<RecentAnimal>
    {
        public RecentAnimalsAdapter(Activity context, List<RecentAnimal> animals) : base(context, animals)
        {
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // The layout is inflated only when the list has no row to recycle.
            var view = convertView ?? _context.LayoutInflater.Inflate(Resource.Layout.RecentAnimal, parent, false);
            view.FindViewById<TextView>(Resource.Id.AnimalName).Text = _items[position].Name;
            return view;
        }
    }
}
