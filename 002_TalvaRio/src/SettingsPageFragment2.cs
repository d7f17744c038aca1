/*
 * Settings page that shows the app's debug log in a text view, with a button that empties the log
 * and shows the result.
 */
using System;

using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;

using TalvaRio.Debug;

namespace TalvaRio 
{
	public class SettingsPageFragment2 : Android.Support.V4.App.Fragment
	{
        public SettingsPageFragment2() { }

        public static SettingsPageFragment2 newInstance()
        {
            var fragment = new SettingsPageFragment2();
            return fragment;
        }

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var rootView = inflater.Inflate(Resource.Layout.Settings_s2Layout, container, false);

            TextView textLog = rootView.FindViewById<TextView>(Resource.Id.textViewDebugLog);
            Button buttonClearLog = rootView.FindViewById<Button>(Resource.Id.btnClearDebugLog);

            // After ClearLog the text is reread from the logger rather than blanked, so it shows
            // whatever ReadLog returns for the cleared log.
            buttonClearLog.Click += (sender, e) =>
            {
                //--Clear logger and update display txt
                Logger.ClearLog();
                textLog.Text = Logger.ReadLog();
            };

            // A failed first read is swallowed, leaving the text view as the layout defined it.
            try
			{
				textLog.Text = Logger.ReadLog();
			}
			catch (Exception)
			{
			}

            return rootView;
        }
			
        }
}
