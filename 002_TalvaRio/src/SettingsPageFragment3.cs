/*
 * Settings page for stored analysis files and for wiping heart rate data on the wear device. On
 * creation it loads settings, lists every .csv file found one folder below the ergo-analysis
 * folder in public Documents, and lets the user pick one; the open button rebuilds that file's
 * full path and hands it to SummaryActivity in the "csvPath" extra. The delete button asks for
 * confirmation with this fragment as the dialog listener; on Yes it starts a StaticGoogleApiClass
 * connection and sends the delete message once its connected event fires. OnDestroyView tears that
 * connection down if one was made.
 */
using System;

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
using System.Collections.Generic;
using Android.Gms.Wearable;
using Android.Gms.Common.Apis;
using Android.Gms.Common;
using Java.IO;
using Android.Util;

namespace TalvaRio 
{
	public class SettingsPageFragment3 : Android.Support.V4.App.Fragment, IDialogInterfaceOnClickListener
	{
        public SettingsPageFragment3() { }
        private View rootView;
        private SettingsItemManager mSettingsManager;
        private SettingsItem mSettings;
        /// <summary>
        /// Holds only the file name picked in the list, not a path; empty means nothing is picked,
        /// which the open button checks.
        /// </summary>
        private string selectedCsv = "";
        private TextView textSelected;

        public static SettingsPageFragment3 newInstance()
        {
            var fragment = new SettingsPageFragment3();
            return fragment;
        }

        /// <summary>
        /// Stays null until the user confirms the delete dialog; OnDestroyView checks for that.
        /// </summary>
        StaticGoogleApiClass mGoogleApi;

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            rootView = inflater.Inflate(Resource.Layout.Settings_s3Layout, container, false);

            textSelected = rootView.FindViewById<TextView>(Resource.Id.textSelectedItem);

            var listView = rootView.FindViewById<ListView>(Resource.Id.listAppHistoryFiles);
            var buttonOpenFile = rootView.FindViewById<Button>(Resource.Id.buttonOpenFile);
            var buttonWearDeleteHr = rootView.FindViewById<Button>(Resource.Id.buttonWearHrdel);

            // If loading fails the two settings fields stay null and only a log line records it;
            // the page is still built.
            try
			{
				mSettingsManager = new SettingsItemManager();
				mSettings = mSettingsManager.GetSettings();
			}
			catch (Exception exc)
			{
				Debug.Logger.WriteLog("Settings load failed!" + exc.Message);

			}

            // Runs after rootView is set, because LoadCSVFiles shows its toasts with rootView's
            // context.
            List<String> dirs = LoadCSVFiles();

            //Populate listview with file names:
            try
			{
				var adapter = new ArrayAdapter(rootView.Context, Android.Resource.Layout.SimpleListItem1, dirs);
				if (adapter != null)
				{
					listView.Adapter = adapter;

					listView.ItemClick += ListView_ItemClick;
				}
			}
            catch (Exception exc)
			{
				Debug.Logger.WriteLog("Settings Array adapter failed!" + exc.Message);
			}

			buttonOpenFile.Click += (sender, e) =>
            {
                if (selectedCsv != "")
                {
                    string csvPath = GetCSVPath(selectedCsv);

                    // start activity and send filepath with intent
					Intent intent = new Intent(rootView.Context, typeof(SummaryActivity));
					intent.PutExtra("csvPath", csvPath);
					StartActivity(intent);
                }
                else
                {
                    Toast.MakeText(rootView.Context, "CSV file not selected", ToastLength.Short).Show();
                }

			};

            buttonWearDeleteHr.Click += (sender, e) =>
            {
                AskConfirmation();
            };

			return rootView;
        }

        private void AskConfirmation()
        {
            {

                // The fragment itself is passed as the listener for both buttons, so either answer
                // arrives in OnClick.
                new AlertDialog.Builder(Context)
                        .SetTitle("Delete HR datafile?")
                        .SetMessage("Do you really want to delete heart rate data from wear?\n")
                        .SetIcon(Android.Resource.Drawable.IcDialogInfo)
                        .SetPositiveButton(Android.Resource.String.Yes, this)
                        .SetNegativeButton(Android.Resource.String.No, this)
                        .Show();
            }
        }

        public void OnClick(IDialogInterface dialog, int which)
        {

            // Only the Yes button acts; No just closes the dialog.
            if (which == (int)DialogButtonType.Positive)
            {
                // Delete hr data from wear:
                mGoogleApi = new StaticGoogleApiClass();
                // The handler is attached before Init, because Init starts connecting and the
                // event is raised from the connection callback.
                mGoogleApi.CONNECTED_EVENT += MGoogleApi_CONNECTED_EVENT;
                mGoogleApi.Init(Activity);
            }
        }

		public override void OnDestroyView()
		{
			// DoOnDestroy is async void, so listener removal and disconnect may still be running
			// when the base call proceeds.
			if (mGoogleApi != null)
			{
                mGoogleApi.DoOnDestroy();
			}

			base.OnDestroyView();
		}

		private void MGoogleApi_CONNECTED_EVENT(object sender, System.EventArgs e)
		{
			// The connection is checked again because the event is raised only after several
			// awaited calls in DoOnConnected.
			if (mGoogleApi.mGoogleApiClient.IsConnected)
			{
                mGoogleApi.SendDeleteDataMessage();
			}
			
		}

        private void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
			try
			{
				// The list holds plain strings, so the item's text is the file name; errors here
				// are only logged.
				selectedCsv = (sender as ListView).GetItemAtPosition(e.Position).ToString();
                
                textSelected.Text = selectedCsv;
			}
			catch (Exception exc)
			{
				Debug.Logger.WriteLog("Settings CSV selection failed!" + exc.Message);
			}
            

        }

		/// <summary>
		/// Rebuilds a full path on the same base folder LoadCSVFiles scans, treating the first 15
		/// characters of the name as the subfolder. For example, a name made of a 15-character
		/// prefix P followed by "_x.csv" resolves to ergo-analysis/P/P_x.csv. Names containing
		/// ".csv" must be at least 15 characters long or Substring throws; a name without ".csv"
		/// gets no subfolder and is joined straight to the base folder.
		/// </summary>
		private string GetCSVPath(string fileName)
		{
			// Select the parent directory that the "fileName" is located:
            string path = new Java.IO.File(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDocuments), "/Rensalia/ergo-analysis").Path;

            Java.IO.File parent = new Java.IO.File(path);
			string parentFolder = "";

            if (fileName.Contains(".csv"))
            {
                parentFolder = fileName.Substring(0, 15);
            }

			string timestamp = new Java.IO.File(parent, parentFolder).Path;
			return new Java.IO.File(timestamp, fileName).Path;
		}

		/// <summary>
		/// Collects names, not paths, of files whose path contains ".csv" anywhere, looking exactly
		/// one level deep: files directly in ergo-analysis and deeper folders are skipped. Names
		/// are not deduplicated, so equal names from two folders both appear. A missing base folder
		/// gives a toast and an empty list; an exception gives a toast, a log line and whatever was
		/// gathered so far.
		/// </summary>
		private List<string> LoadCSVFiles()
        {
            List<string> dirs = new List<string>();

            try
            {
				//parse wanted contents from subfolder .../ext/Documents/Rensalia/ergo-analysis/ 

                string path = new Java.IO.File(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDocuments), "/Rensalia/ergo-analysis").Path;

                Java.IO.File dir = new Java.IO.File(path);

                if (dir.Exists())
                {
                    Java.IO.File[] subDirs = dir.ListFiles();

					Android.Util.Log.Debug("Files", "Size: " + subDirs.Length);

					for (int i = 0; i < subDirs.Length; i++)
                    {
                        if (subDirs[i].IsDirectory)
                        {
                            Java.IO.File[] files = subDirs[i].ListFiles();
						
                            for (int j=0; j < files.Length; j++)
						    {
							    string filepath = files[j].Path;
							
							    Android.Util.Log.Debug("Files", "FileName:" + filepath);
                                if (filepath.Contains(".csv"))
                                {
                                    dirs.Add(files[j].Name);
                                }
						    }
                        }
					}
                }
                else
                {
                    Toast.MakeText(rootView.Context, "No history files found!", ToastLength.Short).Show();
                }
            }
            catch (Exception ex)
            {
                Toast.MakeText(rootView.Context, "Error reading log! Something is wrong!", ToastLength.Short).Show();
				Debug.Logger.WriteLog("LoadCSvFiles() Exception: " + ex.Message);
			}

			return dirs;
        }

        private void MmExt_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (e.IsChecked != mSettings.RecordToMCell)
            {
                try
                {
                    mSettings.RecordToMCell = e.IsChecked;
                    mSettingsManager.SetSettings(mSettings);
                    Log.Debug("store", "MM Extension: " + mSettings.RecordToMCell.ToString());
                }
                catch (Exception exc)
                {
                    string errorMsg = exc.Message;
                }
            }
        }
    }
}
