/*
 * An Android screen that takes a "csvPath" extra, reads an id from that CSV, and exchanges
 * heart-rate messages with a watch through StaticGoogleApiClass. The download button asks the
 * watch for heart-rate data. When OnMessageReceived gets a reply on one of the two heart-rate
 * paths, it passes _csvPath and the message text to ParseHeartRateToCSV and shows progress in
 * textHeartRate. A successful parse sets hrDownloaded, which the Done button checks before
 * finishing. Without it, a Yes/No dialog appears, and OnClick finishes the activity only on the
 * positive button.
 */
using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Gms.Common;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Util;
using TalvaRio.Framework;
using TalvaRio.Debug;
using System.Threading.Tasks;
using Android.Gms.Wearable;
using System.Text;

namespace TalvaRio
{
    [Activity(Label = "SummaryActivity", Theme = "@style/AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation)]
    public class SummaryActivity : Activity, Android.Gms.Wearable.IMessageApiMessageListener, ActivityCompat.IOnRequestPermissionsResultCallback, IDialogInterfaceOnClickListener
    {
        TextView tvID;
        TextView textHeartRate;
        Button buttonDownload;
        StaticGoogleApiClass mGoogleApi;
        /// <summary>
        /// Id sent with every watch message; it stays empty until OnCreate copies the result of
        /// ParseId into it.
        /// </summary>
        string _Id = "";
        string _csvPath;
        /// <summary>
        /// Set only after a successful heart-rate parse; the Done button checks it before
        /// finishing.
        /// </summary>
        bool hrDownloaded;
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            // The window feature has to be requested before SetContentView, so this comes first.
            RequestWindowFeature(WindowFeatures.NoTitle);
            base.OnCreate(savedInstanceState);

            this.Window.SetFlags(Android.Views.WindowManagerFlags.KeepScreenOn, Android.Views.WindowManagerFlags.KeepScreenOn);
            SetContentView(Resource.Layout.Activity_Summary);

            mGoogleApi = new StaticGoogleApiClass();
            // The handler is attached before Init, so it is already in place whenever the client
            // reports a connection.
            mGoogleApi.CONNECTED_EVENT += MGoogleApi_CONNECTED_EVENT;
            mGoogleApi.Init(this);

            Button buttonDone = FindViewById<Button>(Resource.Id.buttonDone);
            buttonDownload = FindViewById<Button>(Resource.Id.buttonDownload);
            Button buttonStopHR = FindViewById<Button>(Resource.Id.buttonStopHR);


            tvID = FindViewById<TextView>(Resource.Id.tvResultId);
            textHeartRate = FindViewById<TextView>(Resource.Id.textHeartRate);
            buttonDone.Click += (sender, e) => {
                // Without a download, Done re-enables the download button so the user can retry,
                // and shows the dialog instead of finishing.
                if(!hrDownloaded)
                {
                    Toast.MakeText(this,"Dowload Heartrate first",ToastLength.Short).Show();
                    buttonDownload.Enabled = true;
                    AskConfirmation();
                    return;
                }
                Finish();
            };
            buttonDownload.Click += (sender, e) => {
                // Disabled to block repeat requests; the finally block in OnMessageReceived turns
                // it back on. If the client is not connected, it stays disabled until Done is
                // pressed.
                buttonDownload.Enabled = false;
                if (mGoogleApi.mGoogleApiClient.IsConnected)
                {
                    mGoogleApi.SendRequestHeartRateMessage(_Id);
                }
            };
            buttonStopHR.Click += (sender, e) => {
                if (mGoogleApi.mGoogleApiClient.IsConnected)
                {
                    mGoogleApi.SendStopActivityMessage(_Id);
                }
            };

            try
            {
                _csvPath = Intent.GetStringExtra("csvPath") ?? string.Empty;
                // ParseId returns null when no line matches, which fails the pattern and leaves
                // _Id and tvID unchanged. It returns an empty string when the path is missing,
                // which passes the pattern and sets _Id to empty.
                if (await ParseId(_csvPath) is string id)
                {
                    this._Id = id;
                    tvID.Text = this._Id;
                }
                Log.Debug("Summary Activity", $"Measurement path: {_csvPath}");
            }
            catch (Exception)
            {
                Log.Debug("Summary Activity", $"Measurement path could not be read ");
            }
        }

        private void AskConfirmation()
        {
            new Android.App.AlertDialog.Builder(this)
                .SetTitle("No Heartrate downloaded")
                .SetMessage("Do you really want to finish without heart rate?\n (You can do this later from settings.)")
                .SetIcon(Android.Resource.Drawable.IcDialogInfo)
                .SetPositiveButton(Android.Resource.String.Yes, this)
                .SetNegativeButton(Android.Resource.String.No, this) 
                .Show();
        }

        /// <summary>
        /// Reads the file line by line and returns the tenth semicolon-separated column of the
        /// first line with more than nine columns whose tenth column contains _Id. For
        /// "a;b;c;d;e;f;g;h;i;X12", it returns "X12".
        /// </summary>
        async Task<string> ParseId(string csvPath)
        {
            string header = "";
            if (csvPath is null || !File.Exists(csvPath))
            {
                Toast.MakeText(this, $"HR exception, file = null", ToastLength.Long).Show();
                return "";
            }
            // The second argument lets the reader detect the encoding from a byte order mark.
            using (var reader = new StreamReader(csvPath, true))
            {
                while ((header = await reader.ReadLineAsync()) != null)
                {
                    string[] columns = header.Split(';');
                    if (columns != null && columns.Length > 9 && columns[9].Contains(_Id))
                    {
                        header = columns[9];
                        break;
                    }
                }
            }
            // If the loop runs to the end of the file without a match, header holds the final null
            // from ReadLineAsync.
            return header;
        }

        private void MGoogleApi_CONNECTED_EVENT(object sender, EventArgs e)
        {
            // On connection, the watch is told to stop the activity for the current _Id.
            if (mGoogleApi.mGoogleApiClient.IsConnected)
            {
                mGoogleApi.SendStopActivityMessage(_Id);
            }
        }

        protected override void OnDestroy()
        {
            // Lets the helper release its client before the activity is torn down.
            mGoogleApi.DoOnDestroy();
            base.OnDestroy();
        }

        private void AppendData()
        {
            if (UIParams.MEASUREMENT_ID > 0)
            {
                var tvTime = FindViewById<TextView>(Resource.Id.tvResultTime);
                // Shows the duration as hours, minutes and seconds; for example, 125 becomes
                // "00:02:05".
                tvTime.Text = TimeSpan.FromSeconds(UIParams.DURATION_UI).ToString();
            }
        }

        /// <summary>
        /// async void, so every exception is caught here and written to the log rather than passed
        /// to the caller.
        /// </summary>
        public async void OnMessageReceived(IMessageEvent messageEvent)
        {
            try
            {
                Android.Util.Log.Debug("WearCommunicationService", $"OnMessageReceived() A message from the watch was received: {messageEvent.RequestId} {messageEvent.Path} {Encoding.Default.GetString(messageEvent.GetData())}");
                // Messages on any other path are logged and ignored, but the finally block still
                // re-enables the download button.
                if (messageEvent.Path.Equals(StaticGoogleApiClass.RequestHeartRatePath) || messageEvent.Path.Equals(StaticGoogleApiClass.HRValuesPath))
                {
                    RunOnUiThread(() => Toast.MakeText(this, $"Heartrate from the watch received! Parsing... ", ToastLength.Short).Show());
                    ParseHeartRateToCSV parseHeartRateToCSV = new ParseHeartRateToCSV();
                    parseHeartRateToCSV.OnParseDataChanged += Parser_OnParseDataChanged;
                    parseHeartRateToCSV.OnPatchDataChanged += Parser_OnPatchDataChanged;

                    // The payload is decoded with Encoding.Default here, and again for the label
                    // below.
                    bool success = await parseHeartRateToCSV.Parse(_csvPath, Encoding.Default.GetString(messageEvent.GetData()));
                    RunOnUiThread(() =>
                    {
                        if (textHeartRate != null)
                        {
                            string heartRateArrived = Encoding.Default.GetString(messageEvent.GetData());
                            // The label shows the second line of the payload; for
                            // "time;hr\n72\n…", it shows "HR: 72".
                            string[] values = heartRateArrived.Split('\n');
                            if (values != null && values.Length > 1)
                            {
                                textHeartRate.Text = "HR: " + values[1];
                            }
                        }
                        // hrDownloaded changes on the UI thread, the same thread that reads it in
                        // the Done handler.
                        if (success)
                        {
                            Toast.MakeText(this, $"Heartrate parsing complete!", ToastLength.Short).Show();
                            hrDownloaded = true;
                        }
                    });
                }
            }
            catch (Exception exc)
            {
                Logger.WriteLog("HR Parser: " + exc.Message);
            }
            finally
            {
                // Runs on success, parse failure, exception, or an unmatched path, so a new
                // request can always be made afterwards.
                buttonDownload.Enabled = true;
            }
        }

        private void Parser_OnPatchDataChanged(object sender, ProgressEventArgs e)
        {
            // Each progress update replaces the label text, so only the latest status is visible.
            RunOnUiThread(() =>
            {
                if (textHeartRate != null)
                {
                    textHeartRate.Text = e.Status;
                }
            });
        }

        private void Parser_OnParseDataChanged(object sender, ProgressEventArgs e)
        {
            // Unlike patch progress, parse progress is also written to the debug log.
            Android.Util.Log.Debug("Parser_OnParseDataChanged", e.Status);

            RunOnUiThread(() =>
            {
                if (textHeartRate != null)
                {
                    textHeartRate.Text = e.Status;
                }
            });
        }

        public void OnClick(IDialogInterface dialog, int which)
        {
            // Yes finishes the activity; No falls through to default, and the dialog just closes,
            // leaving the screen open.
            switch(which)
            {
                //Pressing positive button
                case (int)DialogButtonType.Positive:
                    Finish();
                    break;
                default:
                    break;
            }
        }
    }
}
