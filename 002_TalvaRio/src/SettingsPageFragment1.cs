/*
 * Settings page with two actions: one button opens GeneralListActivity to scan and list MCells,
 * the other clears the chosen MCells. Clearing loads the stored settings, sets all four selection
 * slots to -1, saves them, then removes every MCell from the device store, shows a toast and
 * writes a log line.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using AlertDialog = Android.App.AlertDialog;
using IDialogInterfaceOnClickListener = Android.Content.IDialogInterfaceOnClickListener;
using TalvaRio.Framework;

namespace TalvaRio 
{
	public class SettingsPageFragment1 : Android.Support.V4.App.Fragment
    {
        public SettingsPageFragment1() { }

        public static SettingsPageFragment1 newInstance()
        {
            var fragment = new SettingsPageFragment1();
            return fragment;
        }

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var rootView = inflater.Inflate(Resource.Layout.Settings_s1Layout, container, false);

            var buttonMakeList = rootView.FindViewById<Button>(Resource.Id.btnListMbodies);
            var buttonMakeSelection = rootView.FindViewById<Button>(Resource.Id.btnSelectMbodies);
			var buttonClearSelection = rootView.FindViewById<Button>(Resource.Id.btnClearAll);

			buttonMakeList.Click += (sender, e)=> 
            {
                //activity to scan and list MCells 

                Intent intent = new Intent(rootView.Context, typeof(GeneralListActivity));
                StartActivity(intent);
            };
			buttonClearSelection.Click += (sender, e) =>
            {
                // Fresh manager objects are made on every click and nothing is kept in fields, so
                // each click rereads the current settings before changing them.
                SettingsItemManager mSettingsManager = new SettingsItemManager();
                MCellDeviceItemManager mDevManager = new MCellDeviceItemManager();
				SettingsItem mSettings = mSettingsManager.GetSettings();

				// -> Set none of mCellID's for classic ex. selected
				mSettings.SelectedMCellID1 = -1;
				mSettings.SelectedMCellID2 = -1;
				mSettings.SelectedMCellID3 = -1;
				mSettings.SelectedMCellID4 = -1;
				// Settings are saved before the devices are deleted, so if the delete throws, the
				// selections are already cleared.
				mSettingsManager.SetSettings(mSettings);

				//-> delete all MCells from internal database
				mDevManager.DeleteAllDevices();
				Toast.MakeText(rootView.Context, "Selected MCells reset!", ToastLength.Short).Show();

				// This goes to the same Logger class whose contents the second settings page reads
				// and shows.
				Debug.Logger.WriteLog("-- CLEAR SELECTED MCELLS CALLED --");
			};

			return rootView;
        }
			
        }
    }
