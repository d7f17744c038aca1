/*
 * Base activity for the exercise screens: it holds the shared averagers, database managers, CSV
 * writer and per-device status views. InitDatabaseManagers has to run first, because
 * InitExerciseParameters and the one-second tick started by InitSystemTimer both write through
 * mCsvWriter. Each tick writes one CSV row and counts one second of running time.
 * SignToMCellEvents hooks the connection events of the BluetoothParent callbacks. Their handlers
 * find the device position by name and recolor its label and status button on the UI thread.
 * Marker requests from SetMarkerToNextCSVRow wait under a lock until the next row picks them up.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Hardware;
using Android.OS;
using Android.Support.V4.App;
using Android.Widget;
using Android.Graphics;
using Android.Bluetooth.LE;
using Android.Util;
using Android.Bluetooth;
using Android.Locations;
using Android.Media;

using TalvaRio.Debug;
using TalvaRio.DataAccess;
using TalvaRio.Framework.Bluetooth;

using CalculationBase.X_UtilsLibrary;


using System.Timers;

using System.Threading;
using System.Threading.Tasks;

using System.IO;
using System.Net.Http;

namespace TalvaRio.Framework.ExerciseFunctions
{
    /// <summary>
    /// Deriving from FragmentActivity makes FindViewById, RunOnUiThread and Resources below refer
    /// to the hosting screen.
    /// </summary>
    public class CommonAndroidFunctions : FragmentActivity
    {
        // common variables for the different types of exercises

        //variables for the sound alert settings

        protected static bool IS_SOUND_ALERT = true;

        //database parameterized items
        protected Context _context;
        /// <summary>
        /// Static, so this item is shared by every screen built on this class.
        /// </summary>
        protected static MeasurementItem mMeasurementItem;

        //variables for the heartrate sensor
        protected static Sensor mHeartRateSensor;
        protected static SensorManager mHeartrateManager;

        // Timer for calculation (measurement data swarm rate)
        // Define a timer for calculation (measurement data swarm rate)
        protected static System.Timers.Timer mSystemTimer;

        // Timer for alerts
        // Define a timer for alerts 
        protected static System.Timers.Timer mAlertTimer;

        //Averagers for display output
        protected Averager mMuscleLoadAverager;
        protected Averager mZoneAverager;

        // database managers
        protected DataRowItemManager mDataRowManager;
        protected MeasurementItemManager mMeasurementItemManager;
        protected SettingsItemManager mSettingsManager;
        /// <summary>
        /// Created in InitDatabaseManagers; it must exist before InitExerciseParameters or the
        /// timer tick use it.
        /// </summary>
        protected CSVWriter mCsvWriter;


        protected static bool IS_MM_EXTENSION_ENABLED = false;
        /// <summary>
        /// Path returned by InitWriter; null or empty means no file was created.
        /// </summary>
        public string csvFilePath;

        /// <summary>
        /// Video name and notes waiting for the next CSV row; WriteCSVRow empties them after each
        /// row.
        /// </summary>
        private string _videoNameToCSV = "";
        private string _notesToCSV = "";

        //init averagers to UI
        protected void InitAveragers(int mlAverager, int zoneAverager)
        {
            // instantiate and fill the averaging variables
            mMuscleLoadAverager = new Averager(mlAverager);  // This is the Average variable for the muscle load calculation
            mZoneAverager = new Averager(zoneAverager);  // Average variable for the HR zone calculation
        }

        //init database global managers
        protected void InitDatabaseManagers(Context context)
        {
            // Init database managers
            try
            {
                // The assignments run in order. An exception leaves the later fields unset, and
                // only the log and toast report it.
                mSettingsManager = new SettingsItemManager();

                mCsvWriter = new CSVWriter();

                _context = context;
            }
            catch (Exception)
            {
                Android.Util.Log.Debug("err", "database init error!");
                Toast.MakeText(context, "database init error!", ToastLength.Long).Show();
            }
        }

        //init exercise params
        protected void InitExerciseParameters(MeasurementItem measurementItem, SettingsItemManager settingsManager, string Id)
        {
            // The shared UI values are reset before the start time is taken, and that start time
            // names the data file.
            UIParams.Reset();
            UIParams.STARTTIME_UI = DateTime.Now;

            // The file name is the start time as year, month, day, a hyphen, then hour, minute and
            // second.
            csvFilePath = mCsvWriter.InitWriter(UIParams.STARTTIME_UI.ToString("yyyyMMdd-HHmmss"));

            // The header is written right after the file is opened, so it comes before every row
            // the timer writes.
            mCsvWriter.WriteHeader(Id);

            // A missing path only warns; the exercise continues without a file.
            if (csvFilePath == null || csvFilePath == "")
            {
                Toast.MakeText(this, "DATAFILE NOT SET! HR and Video not stored!", ToastLength.Long).Show();
            }
            else
            {
                Toast.MakeText(this, "Data file created: " + csvFilePath, ToastLength.Short).Show();
                Logger.WriteLog("Data file at: " + csvFilePath);
            }
            
        }

        public void SignToMCellEvents()
        {
            // The same two handlers are attached to each of the first four callbacks. Calling this
            // twice attaches them twice, so each event would then run its handler twice.
            if(BluetoothParent.measurementGattCallback != null)
            {
                if(BluetoothParent.measurementGattCallback.Count>0)
                {
                    BluetoothParent.measurementGattCallback[0].MCELL_CONNECTED_EVENT += MCell_Connected_Event;
                }
                if (BluetoothParent.measurementGattCallback.Count > 1)
                {
                    BluetoothParent.measurementGattCallback[1].MCELL_CONNECTED_EVENT += MCell_Connected_Event;
                }
                if (BluetoothParent.measurementGattCallback.Count > 2)
                {
                    BluetoothParent.measurementGattCallback[2].MCELL_CONNECTED_EVENT += MCell_Connected_Event;
                }
                if (BluetoothParent.measurementGattCallback.Count > 3)
                {
                    BluetoothParent.measurementGattCallback[3].MCELL_CONNECTED_EVENT += MCell_Connected_Event;
                }
                if (BluetoothParent.measurementGattCallback.Count > 0)
                {
                    BluetoothParent.measurementGattCallback[0].MCELL_DISCONNECTED_EVENT += MCell_Disconnected_Event;
                }
                if (BluetoothParent.measurementGattCallback.Count > 1)
                {
                    BluetoothParent.measurementGattCallback[1].MCELL_DISCONNECTED_EVENT += MCell_Disconnected_Event;
                }
                if (BluetoothParent.measurementGattCallback.Count > 2)
                {
                    BluetoothParent.measurementGattCallback[2].MCELL_DISCONNECTED_EVENT += MCell_Disconnected_Event;
                }
                if (BluetoothParent.measurementGattCallback.Count > 3)
                {
                    BluetoothParent.measurementGattCallback[3].MCELL_DISCONNECTED_EVENT += MCell_Disconnected_Event;
                }
            }
        }


        protected void UpdateDeviceUI(Color color)
        {
            // count is the position shared by devices and connected. Connected devices get the
            // given color and footer state 0; the others get red and state 2.
            int count = 0;
            foreach (var item in BluetoothParent.devices)
            {
                if (BluetoothParent.connected[count])
                {
                    UpdateDeviceUI(item, count, color);
                    UpdateDeviceUIFooter(count, 0);
                }
                else
                {
                    UpdateDeviceUI(item, count, Color.Red);
                    UpdateDeviceUIFooter(count, 2);
                }
                count++;
            }
        }

        /// <summary>
        /// Maps positions 0 to 3 onto the four body labels; any other position finds no view and
        /// changes nothing. A null item keeps the current label text and only changes its color.
        /// </summary>
        public void UpdateDeviceUI(BluetoothDevice item, int count, Color color)
        {
            TextView tv = null;
            switch (count)
            {
                case 0:
                    tv = FindViewById<TextView>(Resource.Id.BodyPlace1);
                    break;
                case 1:
                    tv = FindViewById<TextView>(Resource.Id.BodyPlace2);
                    break;
                case 2:
                    tv = FindViewById<TextView>(Resource.Id.BodyPlace3);
                    break;
                case 3:
                    tv = FindViewById<TextView>(Resource.Id.BodyPlace4);
                    break;
                default:
                    break;
            }
            if (item != null && tv != null)
            {
                tv.Text = item.Name;
            }
            if (tv != null)
            {
                tv.SetTextColor(color);
            }
        }

        public void UpdateDeviceUIFooter(int count, int state)
        {
            // State: 0 = Connected    1 = Measurement running     2 = disconnected

            Button button = null;
            switch (count)
            {
                case 0:
                    button = FindViewById<Button>(Resource.Id.StatusButton1);
                    break;
                case 1:
                    button = FindViewById<Button>(Resource.Id.StatusButton2);
                    break;
                case 2:
                    button = FindViewById<Button>(Resource.Id.StatusButton3);
                    break;
                case 3:
                    button = FindViewById<Button>(Resource.Id.StatusButton4);
                    break;
                default:
                    break;
            }

            // A state other than 0, 1 or 2, or a position outside 0 to 3, leaves the tint
            // unchanged.
            if (button != null && state == 0)
            {   // Device connected
                button.BackgroundTintList = Resources.GetColorStateList(Resource.Color.green_500);
            }

            if (button != null && state == 1)
            {   // Device and measurement running
                button.BackgroundTintList = Resources.GetColorStateList(Resource.Color.yellow_500);
            }

            if (button != null && state == 2)
            {   // Device disconnected
                button.BackgroundTintList = Resources.GetColorStateList(Resource.Color.red_500);
            }
        }


        private void MCell_Disconnected_Event(BluetoothDevice device, string name)
        {
            int deviceIndex = -1;
            int count = 0;

            // The position is looked up by device name in devicesToConnect. With duplicate names
            // the last match wins, and an unknown name changes nothing.
            foreach (BluetoothDevice item in BluetoothParent.devicesToConnect)
            {
                if(item.Name == name)
                {
                    deviceIndex = count;
                }
                count++;
            }

            if (deviceIndex >= 0)
            {
                BluetoothParent.connected[deviceIndex] = false;

                // GATT callbacks arrive off the UI thread, so the view changes are posted to it;
                // the flag above is set first on the calling thread.
                RunOnUiThread(() =>
                {
                    UpdateDeviceUI(null, deviceIndex, Color.Red);
                    UpdateDeviceUIFooter(deviceIndex, 2);
                    Toast.MakeText(_context, "Mcell Disconnected", ToastLength.Long).Show();
                    
                });
            }
        }


        private void MCell_Connected_Event(BluetoothDevice device, string name)
        {
            int deviceIndex = -1;
            int count = 0;

            // Same name lookup as the disconnect handler. The flag set here is what
            // StartMeasurement and SendCommand check.
            foreach (BluetoothDevice item in BluetoothParent.devicesToConnect)
            {
                if(item.Name == name)
                {
                    deviceIndex = count;
                }

                count++;
            }

            if (deviceIndex >= 0)
            {
                BluetoothParent.connected[deviceIndex] = true;
                
                RunOnUiThread(() =>
                {
                    UpdateDeviceUI(null, deviceIndex, Color.Green);
                    UpdateDeviceUIFooter(deviceIndex, 0);
                    Toast.MakeText(_context, "Mcell Connected", ToastLength.Short).Show();                    
                });
            }
        }

        //init system timer (1 second)
        protected void InitSystemTimer()
        {
            // Initialize System Timer
            try
            {
                // System.Timers.Timer raises Elapsed on a thread-pool thread. That is why
                // WriteCSVRow takes a lock and the tick handler does not touch views.
                mSystemTimer = new System.Timers.Timer();
                mSystemTimer.Interval = 1000; // 1 seconds
                // Each tick runs UpdateDatabaseDuringRuntime until the timer is stopped.
                mSystemTimer.Elapsed += UpdateDatabaseDuringRuntime;
                mSystemTimer.Start();
            }
            catch (Exception e)
            {
                Android.Util.Log.Debug("err", "system timer init error!" + e.Message);
                Toast.MakeText(this, "database init error!", ToastLength.Long).Show();
            }
        }

        //check alerts
        private void CheckAlertsDuringRuntime(System.Object sender, ElapsedEventArgs e)
        {
            // Check alerts
            try
            {
                // Alerts need a target zone of zero or more and sound alerts switched on. A zone
                // equal to the target plays nothing.
                if (UIParams.ZONE_TARGET >= 0 && IS_SOUND_ALERT)
                {

                    if (UIParams.ZONE_CURRENT > UIParams.ZONE_TARGET)
                        {
                            // Above the target plays one 250 ms tone at volume 100, below it
                            // another; each check creates a new ToneGenerator.
                            ToneGenerator tg = new ToneGenerator(Android.Media.Stream
                                                                .Music, 100);
                            tg.StartTone(Android.Media.Tone.CdmaAbbrAlert, 250);

                        if (CheckSelfPermission(Android.Manifest.Permission.Vibrate) == Permission.Granted)
                        {
                            Vibrator v = (Vibrator)GetSystemService(Context.VibratorService);

                            bool hasVibrator = v.HasVibrator;
                        }
                    }
                        
                    if (UIParams.ZONE_CURRENT < UIParams.ZONE_TARGET)
                        {
                            ToneGenerator tg = new ToneGenerator(Android.Media.Stream
                                                                .Music, 100);
                            tg.StartTone(Android.Media.Tone.CdmaAbbrReorder, 250);

                        if (CheckSelfPermission(Android.Manifest.Permission.Vibrate) == Permission.Granted)
                        {
                            Vibrator v = (Vibrator)GetSystemService(Context.VibratorService);

                            bool hasVibrator = v.HasVibrator;
                        }
                    }
                    
                }

                
            }
            catch (Exception)
            {
                Android.Util.Log.Debug("err", "alert check error!");
                Toast.MakeText(this, "database init error!", ToastLength.Long);
            }
            
        }

        //write a CSV row and update the running duration every second
        private void UpdateDatabaseDuringRuntime(System.Object sender, ElapsedEventArgs e)
        {
            try
            {
                // The row is written first, then the duration. If writing the row throws, that
                // tick's increment is skipped, so DURATION_UI counts successful ticks.
                WriteCSVRow(e);

                UpdateRunningDuration();

            }
            catch (Exception ex)
            {
                Android.Util.Log.Debug("err1", "Error writing to db: " + ex.Message);
                Logger.WriteLog("ERROR: - Write CSV ROW - " + ex.Message);
            }
        }

        private void UpdateRunningDuration()
        {
            // One tick per second, so this counts seconds.
            UIParams.DURATION_UI++;
        }


        private void SendDataToMCellAsMarker()
        {
            // Runs as a background task so the 50 ms pause does not block the caller.
            Task.Run(() =>{

                // a) Create Package with heartrate and interbeattime data

                MCellExtendedCommandParser mcellExtPar = new MCellExtendedCommandParser();

                // Both packages go to position 0 only, and SendCommand drops them if that device
                // is not connected.
                byte[] commandPackage1 = mcellExtPar.CreateBytePackageWithExternalData(UIParams.HEARTRATE_UI, UIParams.R_R);

                // b) Create Package with distance, heartrate and interbeattime data
                byte[] commandPackage2 = mcellExtPar.CreateBytePackageWithExternalData(UIParams.DISTANCE_UI, UIParams.SPEED_UI, UIParams.ALTITUDE);

                // Create Test Marker Package
                byte[] commandPackage3 = new byte[16] { 0x65, 0x64, 0x01, 0x64, 0x00, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0x0d };


                // c) Write package to MCell device


                BluetoothParent.SendCommand(commandPackage1, 0);

                Android.Util.Log.Debug("bluetooth", "Sent to MCell: " + String.Join(";", commandPackage1));
                // Pause between the two writes to the same characteristic.
                Thread.Sleep(50);

                BluetoothParent.SendCommand(commandPackage2, 0);

                Android.Util.Log.Debug("bluetooth", "Sent to MCell: " + String.Join(";", commandPackage2));

            });

            
        }

        public void AddMCellMarker(int indexOfConnectedDevice)
        {
            // The index is a device position; if that device is not connected, the command is
            // dropped silently.
            BluetoothParent.SendCommand(BluetoothParent.VIDEO_MARKER_ADD, indexOfConnectedDevice);

            Android.Util.Log.Debug("bluetooth", "Sent to MCell: " + String.Join(";", BluetoothParent.VIDEO_MARKER_ADD));
        }



        protected void SetMarkerToNextCSVRow(int markerType, string videoName, string Notes)
        {
            // Uses the same lock as WriteCSVRow, so a tick never sees the new text without its
            // flag.
            lock (locker)
            {
                // A second call before the next tick replaces the text. Flags accumulate, but
                // WriteCSVRow writes only one label.
                _videoNameToCSV = videoName;
                _notesToCSV = Notes;

                switch (markerType)
                {
                    case 0:
                        _setLapMarkerToNextCSVRow = true;
                        break;
                    case 1:
                        _setVideoMarkerStartToNextCSVRow = true;                    
                        break;
                    case 2:
                        _setVideoMarkerEndToNextCSVRow = true;
                        break;
                    case 3:
                        _setOtherMarkerToNextCSVRow = true;
                        break;
                    // An unknown type still stores the video name and notes for the next row.
                    default:
                        break;
                }

            
            }
        }


        private bool _setVideoMarkerStartToNextCSVRow = false;
        private bool _setVideoMarkerEndToNextCSVRow = false;
        private bool _setLapMarkerToNextCSVRow = false;
        private bool _setOtherMarkerToNextCSVRow = false;
        /// <summary>
        /// Instance lock, separate from the static lock in BluetoothParent.
        /// </summary>
        private object locker = new object();

        private void WriteCSVRow(ElapsedEventArgs e)
        {
            lock (locker)
            {
                // The checks run in order and each one overwrites markers, so when several flags
                // are set within one second the later check wins: lap and video start together
                // give "lap". Every flag that was set is cleared either way.
                string markers = "";
                string videoName = _videoNameToCSV;
                string notes = _notesToCSV;

                if (_setVideoMarkerStartToNextCSVRow)
                {
                    markers = "video start";
                    _setVideoMarkerStartToNextCSVRow = false;
                }

                if (_setVideoMarkerEndToNextCSVRow)
                {
                    markers = "video end";
                    _setVideoMarkerEndToNextCSVRow = false;
                }

                if (_setLapMarkerToNextCSVRow)
                {
                    markers = "lap";
                    _setLapMarkerToNextCSVRow = false;
                }

                if (_setOtherMarkerToNextCSVRow)
                {
                    markers = "other";
                    _setOtherMarkerToNextCSVRow = false;
                }

                // Columns are separated by semicolons: tick time in the current culture's default
                // format, marker, video name and notes, then the fixed texts hr, lat, lon, alt and
                // spd.
                string csvRow = e.SignalTime.ToString() + ";" + markers + ";" + videoName + ";" + notes + ";" + "hr;" + "lat;" + "lon;" + "alt;" + "spd;" + "\n";

                mCsvWriter.WriteRow(csvRow);

                // The text is cleared so it appears in one row only.
                _videoNameToCSV = "";
                _notesToCSV = "";
            }
        }

    }
}
