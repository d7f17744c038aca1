// Stand-in for Mono.Android's Android.Views and Android.Widget: views built from the app's layout files,
// touches and clicks, lists with adapters and check state, toasts. Only the members ErgoMobile calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Android.Widget;
using StandIn;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    public enum WindowFeatures
    {
        NoTitle = 1,
    }

    [Flags]
    public enum WindowManagerFlags
    {
        KeepScreenOn = 128,
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3,
        Outside = 4,
        PointerUp = 6,
    }

    public class MotionEvent : Java.Lang.Object
    {
        public MotionEvent(MotionEventActions action) { Action = action; }

        public MotionEventActions Action { get; }
    }

    public class Window : Java.Lang.Object
    {
        /// <summary>
        /// Ignores both arguments, so KeepScreenOn and every other flag have no effect, unlike
        /// Android's Window.setFlags.
        /// </summary>
        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) { }
    }

    public class View : Java.Lang.Object
    {
        public interface IOnTouchListener
        {
            bool OnTouch(View v, MotionEvent e);
        }

        IOnTouchListener touchListener;
        internal Color? BackgroundColor;

        public View(Context context) { Context = context; }

        public Context Context { get; }
        public int Id { get; set; } = -1;
        public ViewStates Visibility { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Pressed { get; set; }
        public ColorStateList BackgroundTintList { get; set; }
        internal ViewGroup Parent { get; set; }

        public event EventHandler Click;

        public void SetOnTouchListener(IOnTouchListener l) => touchListener = l;

        public void SetBackgroundColor(Color color) => BackgroundColor = color;

        public View FindViewById(int id) => Id == id ? this : (this as ViewGroup)?.Children.Select(c => c.FindViewById(id)).FirstOrDefault(v => v != null);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        /// <summary>Shown and touchable: it and each parent visible.</summary>
        internal bool Shown => Visibility == ViewStates.Visible && (Parent == null || Parent.Shown);

        /// <summary>One touch event: the touch listener first; without one, a press state as a button has.</summary>
        internal bool Touch(MotionEventActions action)
        {
            if (touchListener != null && touchListener.OnTouch(this, new MotionEvent(action))) return true;
            Pressed = action == MotionEventActions.Down;
            return false;
        }

        internal void PerformClick() => Click?.Invoke(this, EventArgs.Empty);
    }

    public class ViewGroup : View
    {
        internal readonly List<View> Children = new List<View>();

        public ViewGroup(Context context) : base(context) { }

        public void AddView(View child)
        {
            // Android throws when the child already has a parent, but this stub re-parents it
            // without a check.
            child.Parent = this;
            Children.Add(child);
        }

        /// <summary>
        /// Removed children keep their Parent here, whereas Android clears each child's parent so
        /// it can be added elsewhere.
        /// </summary>
        public void RemoveAllViews() => Children.Clear();
    }

    public class LayoutInflater : Java.Lang.Object
    {
        readonly Context context;

        internal LayoutInflater(Context context) { this.context = context; }

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            View view = Android.Resource.Layout.Build(resource, context)
                ?? Build(Device.ReadXml("Resources/layout/" + Device.NameOf("Layout", resource) + ".xml").Root);
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }

        View Build(XElement element)
        {
            View view = element.Name.LocalName switch
            {
                "LinearLayout" => new LinearLayout(context),
                "TextView" => new TextView(context),
                "Button" => new Button(context),
                "ImageView" => new ImageView(context),
                "ProgressBar" => new ProgressBar(context),
                "ListView" => new ListView(context),
                "android.support.v4.view.ViewPager" => new Android.Support.V4.View.ViewPager(context),
                var other => throw new NotSupportedException("view " + other),
            };
            string id = element.Attribute(Device.AndroidNs + "id")?.Value;
            if (id != null) view.Id = Device.ValueOf("Id", id.Substring(id.IndexOf('/') + 1));
            // The text attribute is taken literally, so an @string/ reference shows as written
            // instead of being resolved as Android's inflater does.
            if (view is TextView text) text.Text = element.Attribute(Device.AndroidNs + "text")?.Value ?? "";
            view.Visibility = element.Attribute(Device.AndroidNs + "visibility")?.Value switch
            {
                "invisible" => ViewStates.Invisible,
                "gone" => ViewStates.Gone,
                _ => ViewStates.Visible,
            };
            foreach (var child in element.Elements())
                ((ViewGroup)view).AddView(Build(child));
            return view;
        }
    }
}

namespace Android.Widget
{
    using Android.Views;

    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    public enum ChoiceMode
    {
        Multiple = 2,
    }

    public class TextView : View
    {
        public TextView(Context context) : base(context) { }

        public string Text { get; set; } = "";
        internal Color? TextColor;

        public void SetTextColor(Color color) => TextColor = color;
    }

    public class CheckedTextView : TextView
    {
        public CheckedTextView(Context context) : base(context) { }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
    }

    public class CompoundButton : Button
    {
        public CompoundButton(Context context) : base(context) { }

        public class CheckedChangeEventArgs : EventArgs
        {
            public bool IsChecked { get; }
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context) { }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
    }

    public interface IListAdapter
    {
        int Count { get; }

        Java.Lang.Object GetItem(int position);

        long GetItemId(int position);

        View GetView(int position, View convertView, ViewGroup parent);
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
    {
        public abstract int Count { get; }

        public abstract Java.Lang.Object GetItem(int position);

        public abstract long GetItemId(int position);

        public abstract View GetView(int position, View convertView, ViewGroup parent);

        /// <summary>Nothing to redraw: a list reads its adapter each time the screen is shown.</summary>
        public void NotifyDataSetChanged() { }
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }

        public override Java.Lang.Object GetItem(int position) => new Java.Lang.Object(this[position]);
    }

    public class ArrayAdapter : BaseAdapter
    {
        readonly Context context;
        readonly int resource;
        readonly System.Collections.IList objects;

        public ArrayAdapter(Context context, int textViewResourceId, System.Collections.IList objects)
        {
            this.context = context;
            resource = textViewResourceId;
            this.objects = objects;
        }

        public override int Count => objects.Count;

        public override Java.Lang.Object GetItem(int position) => new Java.Lang.Object(objects[position]);

        public override long GetItemId(int position) => position;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView ?? new LayoutInflater(context).Inflate(resource, parent, false);
            view.FindViewById<TextView>(Android.Resource.Id.Text1).Text = objects[position]?.ToString();
            return view;
        }
    }

    public abstract class AdapterView : ViewGroup
    {
        protected AdapterView(Context context) : base(context) { }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(View view, int position, long id)
            {
                View = view;
                Position = position;
                Id = id;
            }

            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }
    }

    public class ListView : AdapterView
    {
        readonly SortedDictionary<int, bool> checks = new SortedDictionary<int, bool>();

        public ListView(Context context) : base(context) { }

        IListAdapter adapter;

        /// <summary>A new adapter clears the check states, as Android's setAdapter does.</summary>
        public IListAdapter Adapter
        {
            get => adapter;
            set
            {
                adapter = value;
                checks.Clear();
            }
        }

        public ChoiceMode ChoiceMode { get; set; }
        public int CheckedItemCount => checks.Count(c => c.Value);

        /// <summary>
        /// Always returns the states, whereas Android returns null when the list has no choice
        /// mode.
        /// </summary>
        public SparseBooleanArray CheckedItemPositions => new SparseBooleanArray(checks);

        public event EventHandler<ItemClickEventArgs> ItemClick;

        /// <summary>
        /// Records the state in any choice mode, whereas Android's setItemChecked does nothing when
        /// the choice mode is none.
        /// </summary>
        public void SetItemChecked(int position, bool value) => checks[position] = value;

        internal bool IsItemChecked(int position) => checks.TryGetValue(position, out var c) && c;

        public Java.Lang.Object GetItemAtPosition(int position) => Adapter.GetItem(position);

        /// <summary>A tap on row <paramref name="position"/>: its check state toggles in multiple choice, then the click is told.</summary>
        internal void ClickItem(int position)
        {
            var row = Adapter.GetView(position, null, this);
            if (ChoiceMode == ChoiceMode.Multiple) SetItemChecked(position, !IsItemChecked(position));
            ItemClick?.Invoke(this, new ItemClickEventArgs(row, position, Adapter.GetItemId(position)));
        }
    }

    public class Toast : Java.Lang.Object
    {
        readonly string text;

        Toast(string text) { this.text = text; }

        /// <summary>
        /// Ignores the duration, and Show only records the text instead of displaying it.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public void Show()
        {
            lock (Device.Toasts) Device.Toasts.Add(text);
        }
    }
}
