/*
 * Binds each herd to a recycled or newly inflated HerdItem row, writing its Name and CustomerName
 * into two text views; the item list, count and ids come from ListItemsAdapter.
 */
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using DORVIREN.MINDASuite.Core.Domain.Model;

namespace DORVIREN.MINDALookup.Android.Adapters
{
    /// <summary>
    /// One row per herd: its participant code and customer name.
    /// </summary>
    public class HerdListAdapter : ListItemsAdapter<Herd>
    {
        public HerdListAdapter(Activity context, List<Herd> herds) : base(context, herds)
        {
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A recycled row is reused as it is, and a layout is inflated only when the list has
            // none to give.
            var view = convertView ?? _context.LayoutInflater.Inflate(Resource.Layout.HerdItem, parent, false);
            view.FindViewById<TextView>(Resource.Id.HerdName).Text = _items[position].Name;
            view.FindViewById<TextView>(Resource.Id.HerdCustomerName).Text = _items[position].CustomerName;
            return view;
        }
    }
}
