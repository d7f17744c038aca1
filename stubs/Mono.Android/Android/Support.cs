// Stand-in for Xamarin.Android.Support.v4: fragments, FragmentActivity, ViewPager with a
// FragmentPagerAdapter, ActivityCompat's permission callback. Only the members ErgoMobile calls.
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;

namespace Android.Support.V4.App
{
    public static class ActivityCompat
    {
        public interface IOnRequestPermissionsResultCallback
        {
            void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults);
        }
    }

    public class Fragment : Java.Lang.Object
    {
        public Android.App.Activity Activity { get; private set; }
        public Context Context => Activity;
        internal Android.Views.View View;

        public virtual void OnAttach(Context context) => Activity = (Android.App.Activity)context;

        public virtual Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

        public virtual void OnDestroyView() { }

        public virtual void OnDestroy() { }

        public void StartActivity(Intent intent) => Activity.StartActivity(intent);
    }

    public class FragmentManager : Java.Lang.Object
    {
        internal readonly List<Fragment> Fragments = new List<Fragment>();
        internal readonly Android.App.Activity Host;

        internal FragmentManager(Android.App.Activity host) { Host = host; }

        internal void DestroyAll()
        {
            foreach (var fragment in Fragments)
            {
                if (fragment.View != null) fragment.OnDestroyView();
                fragment.View = null;
                fragment.OnDestroy();
            }
            Fragments.Clear();
        }
    }

    public class FragmentActivity : Android.App.Activity
    {
        public FragmentActivity() { SupportFragmentManager = new FragmentManager(this); }

        public FragmentManager SupportFragmentManager { get; }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            SupportFragmentManager.DestroyAll();
        }
    }

    public abstract class FragmentPagerAdapter : Android.Support.V4.View.PagerAdapter
    {
        readonly FragmentManager manager;
        readonly Dictionary<int, Fragment> pages = new Dictionary<int, Fragment>();

        protected FragmentPagerAdapter(FragmentManager fm) { manager = fm; }

        public abstract Fragment GetItem(int position);

        /// <summary>The page's fragment, made and attached the first time it is asked for, with its view made anew.</summary>
        internal override Android.Views.View ShowPage(int position, ViewGroup container)
        {
            if (!pages.TryGetValue(position, out var fragment))
            {
                pages[position] = fragment = GetItem(position);
                manager.Fragments.Add(fragment);
                fragment.OnAttach(manager.Host);
            }
            fragment.View = fragment.OnCreateView(manager.Host.LayoutInflater, container, null);
            return fragment.View;
        }

        internal override void HidePage(int position)
        {
            if (pages.TryGetValue(position, out var fragment) && fragment.View != null)
            {
                fragment.View = null;
                fragment.OnDestroyView();
            }
        }
    }
}

namespace Android.Support.V4.View
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        public abstract int Count { get; }

        public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;

        internal abstract Android.Views.View ShowPage(int position, ViewGroup container);

        internal abstract void HidePage(int position);
    }

    public class ViewPager : ViewGroup
    {
        PagerAdapter adapter;
        int current;

        public ViewPager(Context context) : base(context) { }

        public PagerAdapter Adapter
        {
            get => adapter;
            set
            {
                adapter = value;
                current = 0;
                Show();
            }
        }

        public int CurrentItem
        {
            get => current;
            // No clamping here, and setting the page already shown still hides and remakes its
            // view; the real ViewPager clamps the item to 0..Count-1 and does nothing when it is
            // unchanged.
            set
            {
                adapter?.HidePage(current);
                current = value;
                Show();
            }
        }

        /// <summary>
        /// Only the current page gets a view here; the real ViewPager also keeps the views of the
        /// pages beside it (offscreen page limit 1 by default).
        /// </summary>
        void Show()
        {
            RemoveAllViews();
            var page = adapter?.ShowPage(current, this);
            if (page != null) AddView(page);
        }
    }
}
