/*
 * Adapts the caller's list of MCell device items to a ListView, showing each device name in the
 * platform's checked list row. The adapter keeps a reference to that list rather than a copy, so
 * items the caller adds appear after NotifyDataSetChanged.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using TalvaRio.Framework;
using System.Collections.Generic;

namespace TalvaRio
{
    public class HomeScreenAdapter : BaseAdapter<string>
    {
        #region Fields

        private List<MCellDeviceItem> items;
        private Activity context;

        #endregion

        #region Constructor

        public HomeScreenAdapter(Activity context, List<MCellDeviceItem> items)
        {
            this.context = context;
            this.items = items;
        }
        #endregion

        #region Methods
        /// <summary>
        /// The row id is simply the position.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }
        /// <summary>
        /// The indexer returns the device name at a position, not the item itself.
        /// </summary>
        public override string this[int position]
        {
            get { return items[position].DeviceName; }
        }
        public override int Count
        {
            get { return items.Count; }
        }
        /// <summary>
        /// Reuses convertView when the ListView offers one and sets only the text. The check mark
        /// is handled by the ListView's choice mode.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            if (view == null)
            {
                view = context.LayoutInflater.Inflate(Android.Resource.Layout.SimpleListItemChecked, null);
            }
            view.FindViewById<TextView>(Android.Resource.Id.Text1).Text = items[position].DeviceName;
            return view;
        }
        #endregion
    }

}
