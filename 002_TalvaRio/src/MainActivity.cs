/*
 * Launcher screen of the app: it shows a title-less portrait layout whose two buttons open
 * GoActivity and SettingsActivity, asks for a fixed list of runtime permissions when any of them
 * is not yet granted, writes the build version into a text view and starts the debug log. The
 * permission answer comes back through OnRequestPermissionsResult, which matches the request code
 * used when asking and shows a toast with the outcome.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;

using Android.Support.V4.View;
using System.Timers;
using Android.Content.PM;
using TalvaRio.Framework;

namespace TalvaRio
{
    /// <summary>
    /// Listing Orientation in ConfigurationChanges means an orientation change is handled by the
    /// running activity rather than recreating it.
    /// </summary>
    [Activity(Label = "ErgoMobile", MainLauncher = true, Icon = "@drawable/icon180x180", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, AlwaysRetainTaskState = true, FinishOnTaskLaunch = false)]
    public class MainActivity : Activity
    {
        

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Window features must be requested before SetContentView, so this call has to stay
            // ahead of the layout being set.
            RequestWindowFeature(WindowFeatures.NoTitle);
            base.OnCreate(savedInstanceState);
           
            // Set our view from the "main" layout resource
            SetContentView(Resource.Layout.Main);

            

            Button goButton = FindViewById<Button>(Resource.Id.goButton);
            Button settingsButton = FindViewById<Button>(Resource.Id.settingsButton);
            
            // Each tap starts a new activity instance on top of this one; this screen stays in the
            // back stack.
            goButton.Click += (sender, e) =>
            {
                Intent i = new Intent(this, typeof(GoActivity));
                this.StartActivity(i);
            };

            settingsButton.Click += (sender, e) =>
            {
                Intent i = new Intent(this, typeof(SettingsActivity));
                this.StartActivity(i);
            };

            RequestPermissions();
            SetVersionNumbers();

            Debug.Logger.InitLog();
            Debug.Logger.WriteLog("APP STARTED - " + DateTime.Now.ToString());
        }

        void SetVersionNumbers()
        {
            string buildVersion = RuntimeGlobals.GetVersionNumber(this);
            // Any exception from finding the view or setting its text is swallowed, so a missing
            // TextView only leaves the version blank.
            try
            {
                TextView textviewVersion = FindViewById<TextView>(Resource.Id.textViewStartVersion);
                // With a build version of 1.4 the text reads "v1.4 " followed by the AppConfig
                // value.
                textviewVersion.Text = "v" + buildVersion + " " + RuntimeGlobals.AppConfig;
            }
            catch { }
        }

        void RequestPermissions()
        {
            string[] pms = {Android.Manifest.Permission.BodySensors,
                        Android.Manifest.Permission.WriteExternalStorage,
                        Android.Manifest.Permission.ReadExternalStorage,
                        Android.Manifest.Permission.RecordAudio,
                        Android.Manifest.Permission.Camera,
                         Android.Manifest.Permission.AccessCoarseLocation,
            Android.Manifest.Permission.AccessFineLocation};

            // TrueForAll is true only when every listed permission is already granted; a single
            // missing one triggers a request for the whole list.
            if (Array.TrueForAll(pms, permission => CheckSelfPermission(permission) == Android.Content.PM.Permission.Granted))
            {
                Android.Util.Log.Debug("Permissions", "Sensors permission granted!");
                Debug.Logger.WriteLog(DateTime.Now.ToString() + " - Sensors permission granted!");
            }
            else
            {
                // 112 is the request code that OnRequestPermissionsResult checks for.
                RequestPermissions(pms, 112);
                Debug.Logger.WriteLog(DateTime.Now.ToString() + " - Permission requested!");
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            {
                if (requestCode == 112)
                {
                    // Only the first grant result is checked: if it is granted, the toast lists
                    // all the permission names returned; otherwise it shows the denial text.
                    if (grantResults.Length > 0 && grantResults[0] == Android.Content.PM.Permission.Granted)
                    {
                        RunOnUiThread(() =>
                        {
                            Toast.MakeText(this, string.Join(", ", permissions), ToastLength.Short).Show();

                        });

                    }
                    else
                    {
                        RunOnUiThread(() =>
                        {
                            Toast.MakeText(this, "Permissions denied", ToastLength.Short).Show();

                        });
                    }
                }
                else
                {
                    // Results for any other request code go to the base implementation.
                    base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
                }
            }
        }

        protected override void OnDestroy()
        {
            // No extra cleanup happens here; this only calls the base class.
            base.OnDestroy();
        }
    }
}
