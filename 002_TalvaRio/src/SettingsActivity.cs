/*
 * Shows a portrait, untitled settings screen that keeps the display on and holds three swipeable
 * pages in a ViewPager. OnCreate inflates the layout, finds the pager and attaches a fragment
 * adapter, which builds one fragment per position and supplies its tab title. The back key steps
 * to the previous page before leaving the activity.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;

using Android.Util;

using Android.Support.V4.View;
using Android.Support.V4.App;

using Android.Widget;

namespace TalvaRio
{
    [Activity(Label = "SettingsActivity",  Theme = "@style/AppTheme",
              ConfigurationChanges = ConfigChanges.Orientation,
              ScreenOrientation = ScreenOrientation.Portrait)]
    public class SettingsActivity:FragmentActivity
    {
		private ViewPager mPager;
		private PagerAdapter mPagerAdapter;

		private static int NUM_PAGES = 3;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			// Window features must be requested before SetContentView adds content, so this call
			// has to stay first.
			this.RequestWindowFeature(WindowFeatures.NoTitle);
			base.OnCreate(savedInstanceState);

			this.Window.SetFlags(WindowManagerFlags.KeepScreenOn, WindowManagerFlags.KeepScreenOn);
			SetContentView(Resource.Layout.RectangleSettingsSwipeable);

			mPager = (ViewPager)FindViewById(Resource.Id.rectangle_settings_swipeable);
			mPagerAdapter = new SettingsPagerAdapter(this.SupportFragmentManager, mPager);
			mPager.Adapter = mPagerAdapter;
		}

		public override void OnBackPressed()
		{
			// Back moves the pager one page left, for example from History (2) to Log (1), and
			// only leaves the activity from the first page.
			if (mPager.CurrentItem == 0)
			{
				base.OnBackPressed();
			}
			else
			{
				mPager.CurrentItem = mPager.CurrentItem - 1;
			}
		}

		private class SettingsPagerAdapter : FragmentPagerAdapter
		{
			public ViewPager Pager;

			public SettingsPagerAdapter(Android.Support.V4.App.FragmentManager fm, ViewPager pager) : base(fm)
			{
				Pager = pager;
			}

			public override Android.Support.V4.App.Fragment GetItem(int position)
			{
				switch (position)
				{
					case 0:
						return new SettingsPageFragment1();
					case 1:
						return new SettingsPageFragment2();
					case 2:
						return new SettingsPageFragment3();
					// Positions past 2 are only requested if NUM_PAGES grows; they fall back to
					// the first fragment.
					default:
						return new SettingsPageFragment1();
				}
			}

			public override int Count
			{
				get { return NUM_PAGES; }
			}

			public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
			{
				switch (position)
				{
					case 0:
						return new Java.Lang.String("Devices");
					case 1:
						return new Java.Lang.String("Log");
					case 2:
						return new Java.Lang.String("History");
					default:
						return new Java.Lang.String("About");
				}
			}
		}
}
}
