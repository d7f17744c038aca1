/*
 * Runs the live exercise screen. On creation it sets up the database managers and the exercise
 * parameters for the Intent's "Id" extra, subscribes to MCell events, and starts measuring on each
 * connected Bluetooth device. It then starts the system timer and the Wear client and shows a
 * single exercise fragment. That fragment calls back either to stop or to reconnect every device.
 * Stopping halts the timer, ends the measurement and opens the summary with the CSV path. Messages
 * from the watch are only logged.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Gms.Wearable;
using TalvaRio.Framework.Bluetooth;
using TalvaRio.Framework.ExerciseFunctions;

namespace TalvaRio
{
    [Activity(Label = "ExerciseActivity", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation)]
    public class ExerciseActivity : CommonAndroidFunctions, IMessageApiMessageListener, ExerciseFragment4.OnCallMeasurementStopListener, ExerciseFragment4.OnCallReconnectListener
    {
        StaticGoogleApiClass mGoogleApi;

        private ViewPager mPager;

        /// <summary>
        /// On activity creation event: starts the CSV timeline and the measurement on each MCell
        /// </summary>
        /// <param name="savedInstanceState"></param>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Window features must be requested before SetContentView, otherwise Android throws.
            RequestWindowFeature(WindowFeatures.NoTitle);
            base.OnCreate(savedInstanceState);

            // Keeps the display awake for as long as this window is shown.
            Window.SetFlags(WindowManagerFlags.KeepScreenOn, WindowManagerFlags.KeepScreenOn);
            SetContentView(Resource.Layout.Rectangle_Exercise_Swipeable);

            mPager = FindViewById<ViewPager>(Resource.Id.rectangle_exercise_swipeable);
            mPager.Adapter = new ExercisePagerAdapter(SupportFragmentManager);

            string id = Intent.GetStringExtra("Id");

            InitDatabaseManagers(this);
            InitExerciseParameters(mMeasurementItem, mSettingsManager, id);
            // The handlers are subscribed before the loop below tells any device to start
            // measuring.
            SignToMCellEvents();
            UpdateDeviceUI(Color.Green);

            for (int i = 0; i < BluetoothParent.devices.Count; i++)
            {
                BluetoothParent.StartMeasurement("", i);
            }

            InitSystemTimer();

            mGoogleApi = new StaticGoogleApiClass();
            mGoogleApi.Init(this);

            Button buttonAddMarker = FindViewById<Button>(Resource.Id.buttonAddMarker);
            // A marker press tags the next CSV row and also sends marker 0 to the MCell.
            buttonAddMarker.Click += (sender, e) =>
            {
                SetMarkerToNextCSVRow(0, "", "");
                AddMCellMarker(0);
            };
        }

        public void OnCallMeasurementStop()
        {
            mSystemTimer.Stop();
            BluetoothParent.EndMeasurement(IS_MM_EXTENSION_ENABLED, 0);

            // The summary screen gets the CSV file through the "csvPath" extra. Finish then closes
            // this activity, so Back does not return to the stopped exercise.
            Intent intent = new Intent(this, typeof(SummaryActivity));
            intent.PutExtra("csvPath", csvFilePath);
            StartActivity(intent);

            Finish();
        }

        public void OnCallReconnect()
        {
            for (int i = 0; i < BluetoothParent.devices.Count; i++)
            {
                BluetoothParent.Reconnect(i, this, true);
            }
        }

        public void OnMessageReceived(IMessageEvent messageEvent)
        {
            Log.Debug("WearCommunicationService", "OnMessageReceived() A message from the watch was received: " + messageEvent.RequestId
                 + " " + messageEvent.Path + " " + System.Text.Encoding.Default.GetString(messageEvent.GetData()));
        }

        protected override void OnDestroy()
        {
            mGoogleApi.DoOnDestroy();
            base.OnDestroy();
        }

        /// <summary>
        /// There is always exactly one page. FragmentPagerAdapter calls GetItem only when that
        /// page's fragment is not already held by the fragment manager.
        /// </summary>
        private class ExercisePagerAdapter : FragmentPagerAdapter
        {
            public ExercisePagerAdapter(Android.Support.V4.App.FragmentManager fm) : base(fm)
            {
            }

            public override Android.Support.V4.App.Fragment GetItem(int position)
            {
                return ExerciseFragment4.newInstance();
            }

            public override int Count
            {
                get { return 1; }
            }
        }
    }
}
