/*
 * Binds each menu herd to a recycled or newly inflated row, showing its names, enabling the row
 * from IsEnabled and colouring it when its group number equals the one given at construction.
 */
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using DORVIREN.MINDASuite.Core.Domain.Model;

namespace DORVIREN.MINDALookup.Android.Adapters
{
    /// <summary>
    /// One menu row per herd. The selected herd's row is coloured and a disabled herd's row is
    /// disabled.
    /// </summary>
    public class MenuHerdListAdapter : ListItemsAdapter<MenuHerd>
    {
        /// <summary>
        /// Compared by string equality, so a null here matches herds whose number is also null.
        /// </summary>
        readonly string _selectedHerdBPNumber;

        public MenuHerdListAdapter(Activity context, List<MenuHerd> herds, string selectedHerdBPNumber) : base(context, herds)
        {
            _selectedHerdBPNumber = selectedHerdBPNumber;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var herd = _items[position];
            var view = convertView ?? _context.LayoutInflater.Inflate(Resource.Layout.MenuHerdItem, parent, false);
            view.FindViewById<TextView>(Resource.Id.HerdName).Text = herd.Name;
            view.FindViewById<TextView>(Resource.Id.HerdCustomerName).Text = herd.CustomerName;
            // A disabled row is still drawn but does not respond to taps.
            view.Enabled = herd.IsEnabled;
            if (herd.AnimalGroupBPNumber == _selectedHerdBPNumber)
                view.SetBackgroundColor(_context.Resources.GetColor(Resource.Color.lagreen));
            return view;
        }
    }
}
