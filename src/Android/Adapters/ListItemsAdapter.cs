using System.Collections.Generic;
using Android.App;
using Android.Widget;

namespace DORVIREN.MINDALookup.Android.Adapters
{
    /// <summary>
    /// An adapter over a list: one row per item, its position as its id.
    /// </summary>
    public abstract class ListItemsAdapter<T> : BaseAdapter<T>
    {
        protected readonly Activity _context;
        protected readonly List<T> _items;

        protected ListItemsAdapter(Activity context, List<T> items)
        {
            _context = context;
            _items = items;
        }

        public override T this[int position]
        {
            get { return _items[position]; }
        }

        public override int Count
        {
            get { return _items.Count; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }
    }
}
