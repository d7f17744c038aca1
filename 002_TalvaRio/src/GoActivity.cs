/*
 * Pre-exercise screen that connects up to four Bluetooth measurement devices, shows their
 * connection and battery state, and links to a paired watch before the user starts an exercise.
 * OnCreate resets and starts the Bluetooth connection through the static BluetoothParent, then
 * subscribes this activity's handlers to the per-device connect, disconnect and battery events.
 * Those handlers update the four device slots on screen and, through UpdateDeviceConnectingCount,
 * keep calling Reconnect while ConnectedDevices is below the number of devices to connect. Watch
 * messages arrive through OnMessageReceived and update the watch panel. Every handler added in
 * ConnectBluetoothDevices is removed again in DisconnectConnectionEvents, which runs both when the
 * Go button hands over to ExerciseActivity and in OnDestroy, so the shared static lists stop
 * calling into this activity once it is left.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Graphics;
using Android.Hardware;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Util;
using Android.Widget;
using TalvaRio.Debug;
using TalvaRio.Framework;
using TalvaRio.Framework.Bluetooth;
using System.Threading;

using Android.Gms.Common.Apis;
using Android.Views;
using Android.Gms.Wearable;
using static Android.Gms.Wearable.DataClient;

namespace TalvaRio
{
    /// <summary>
    /// Fixed to portrait, and listing Orientation under ConfigurationChanges means a rotation does
    /// not recreate the activity, so the Bluetooth setup and subscriptions made in OnCreate are not
    /// repeated.
    /// </summary>
    [Activity(Label = "GoActivity", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation)]
    public class GoActivity : Activity, ISensorEventListener, ActivityCompat.IOnRequestPermissionsResultCallback, IMessageApiMessageListener
    {
        /// <summary>
        /// Watch connection helper, created and initialised in OnCreate and shut down in OnDestroy;
        /// its client's connection state decides whether the Go button sends the start message.
        /// </summary>
        StaticGoogleApiClass mGoogleApi;

        /// <summary>
        /// Heart rate sensor found by ConnectHardwareHR and cleared to null by
        /// DisconnectHardwareHR.
        /// </summary>
        private Sensor mHeartRateSensor;
        private SensorManager mHeartRateManager;
        /// <summary>
        /// Source of the paired device list drawn into the name slots by UpdateDeviceUI(Color).
        /// </summary>
        private MCellDeviceItemManager manager;
        /// <summary>
        /// Settings loaded once in OnCreate; the Go button writes the new measurement id into it
        /// when it is not null.
        /// </summary>
        private SettingsItem mSettingsItem;
        /// <summary>
        /// Connect events seen minus disconnect events seen; compared with
        /// BluetoothParent.devicesToConnect.Count to decide whether to keep reconnecting.
        /// </summary>
        private Int32 ConnectedDevices;
        /// <summary>
        /// Devices still pending, shown in the connecting text; UpdateDeviceUI(Color) sets it to
        /// devicesToConnect.Count, Reconnect resets it, each connect event lowers it by one and
        /// each disconnect raises it.
        /// </summary>
        private Int32 DevicesToConnectAtTheMoment;

        /// <summary>
        /// On activity creation event
        /// </summary>
        /// <param name="savedInstanceState"></param>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Must come before SetContentView; Android rejects window features requested after the
            // content is set.
            RequestWindowFeature(WindowFeatures.NoTitle);
            base.OnCreate(savedInstanceState);

            // Keeps the display on while the user waits for the devices to connect.
            Window.SetFlags(WindowManagerFlags.KeepScreenOn, WindowManagerFlags.KeepScreenOn);

            SetContentView(Resource.Layout.Go);

            manager = new MCellDeviceItemManager();
            this.mSettingsItem = new SettingsItemManager().GetSettings();

            // Paints every known device name yellow as pending before any connection starts, and
            // sets the pending count that the connect events then count down from.
            UpdateDeviceUI(Android.Graphics.Color.Yellow);
            // Starts the Bluetooth connection and attaches the event handlers; if Init fails only
            // a toast is shown and no handler is attached.
            ConnectBluetoothDevices();

            mGoogleApi = new StaticGoogleApiClass();
            mGoogleApi.Init(this);

            Button goButton = FindViewById<Button>(Resource.Id.authButton);
            Button reconnectButton = FindViewById<Button>(Resource.Id.RetryButton);
            Button RTCButton = FindViewById<Button>(Resource.Id.RTCButton);


            // Starts the exercise: detaches the device handlers, stamps one measurement id, tells
            // the watch if it is reachable, then opens ExerciseActivity and closes this screen.
            goButton.Click += delegate
            {
                // Done first so device events arriving while the next activity starts no longer
                // update this screen.
                DisconnectConnectionEvents();
                
                // Read once and formatted twice, so the id sent to the watch and the one passed to
                // ExerciseActivity always match: eight date digits, a dash and six time digits.
                DateTime date = DateTime.Now;
                if (mSettingsItem != null)
                {
                    mSettingsItem.LastMeasurementIdForWear = date.ToString("yyyyMMdd-HHmmss");
                    // The watch is only told to start when its client is connected; otherwise the
                    // exercise starts on the phone alone.
                    if (mGoogleApi.mGoogleApiClient.IsConnected)
                    {
                        mGoogleApi.SendStartActivityMessage(mSettingsItem.LastMeasurementIdForWear);
                    }
                }

                Intent intent = new Intent(this, typeof(ExerciseActivity));
                intent.PutExtra("Id", date.ToString("yyyyMMdd-HHmmss"));
                this.StartActivity(intent);

                // After Finish, OnDestroy detaches the handlers a second time, which has no effect
                // because removing a delegate that is not attached does nothing.
                this.Finish();
            };
            reconnectButton.Click += delegate
            {

                Reconnect();
            };
            // Tries all four slots in turn; SetRtc skips any index whose device is not connected.
            // Click handlers run on the UI thread, so each connected device holds it for about 220
            // ms of sleeps, and the toast is shown however many devices were updated.
            RTCButton.Click += delegate
            {
                SetRtc(0);
                SetRtc(1);
                SetRtc(2);
                SetRtc(3);

                Toast.MakeText(this, "RTC updated to connected devices!", ToastLength.Short).Show();
            };


        }

        /// <summary>
        /// On activity resume
        /// </summary>
        protected override void OnResume()
        {

            base.OnResume();
            
        }

        protected override void OnPause()
        {
            base.OnPause();
          
            
        }

        /// <summary>
        /// On activity destroy
        /// </summary>
        protected override void OnDestroy()
        {
            // Detached before DoOnDestroy and the base call so no device event reaches an activity
            // that is being torn down.
            DisconnectConnectionEvents();
            mGoogleApi.DoOnDestroy();
            base.OnDestroy();
        }

        /// <summary>
        /// On message received
        /// </summary>
        /// <param name="messageEvent"></param>
        public void OnMessageReceived(IMessageEvent messageEvent)
        {
            // The payload bytes are decoded with Encoding.Default, here and in each branch below.
            Log.Debug("WearCommunicationService", "OnMessageReceived() A message from the watch was received: " + messageEvent.RequestId
                 + " " + messageEvent.Path + " " + System.Text.Encoding.Default.GetString(messageEvent.GetData()));

            // Paths are compared exactly; a message with any other path is only logged above.
            if (messageEvent.Path.Equals(StaticGoogleApiClass.HRValuesPath))
            {
                // Posted because views may only be changed on the UI thread.
                RunOnUiThread(() =>
                {
                    var hrText = FindViewById<TextView>(Resource.Id.WearHR);

                    if (hrText != null)
                    {
                        string hrMessageString = System.Text.Encoding.Default.GetString(messageEvent.GetData());
                        // Only the second line is shown: a payload of "x\n72" gives "HR: 72",
                        // while a payload without a newline leaves the text as it was.
                        var lines = hrMessageString.Split('\n');

                        if (lines != null && lines.Length > 1)
                        {
                            hrText.Text = "HR: " + lines[1];
                        }
                    }
                });
            }
            else if (messageEvent.Path.Equals(StaticGoogleApiClass.StartActivityPath))
            {
                Log.Debug("WearCommunicationService", "Start Activity ACK IN PHONE: " + System.Text.Encoding.Default.GetString(messageEvent.GetData()));
            }
            else if (messageEvent.Path.Equals(StaticGoogleApiClass.WearBatteryStatePath))
            {
                string batteryString = System.Text.Encoding.Default.GetString(messageEvent.GetData());
                // The battery text goes into the same WearHR view that heart rate messages write
                // to, so whichever message came last is what is shown.
                UpdateWearConnectionUI(batteryString);
                Log.Debug("WearCommunicationService", "Wear battery state message: " + batteryString);
            }
            else if (messageEvent.Path.Equals(StaticGoogleApiClass.CountPath))
            {
                Log.Debug("WearCommunicationService", "Count value message: " + System.Text.Encoding.Default.GetString(messageEvent.GetData()));
            }
        }

        /// <summary>
        /// Marks the watch panel as connected: tints its background, shows the given text with a
        /// percent sign, so "80" becomes "80 %", and reveals the label view.
        /// </summary>
        private void UpdateWearConnectionUI(string result)
        {
            RunOnUiThread(() =>
            {
                LinearLayout ll = (LinearLayout)FindViewById(Resource.Id.wearHR);
                TextView t = (TextView)FindViewById(Resource.Id.WearHR);
                TextView t2 = (TextView)FindViewById(Resource.Id.WearHRText);
                // The hex is ARGB: alpha 0x77 gives a partly transparent green tint, whereas the
                // disconnected slots use alpha 0x00 with the same colour, which is fully
                // transparent.
                ll.SetBackgroundColor(Color.ParseColor("#77b3ffb3"));//b3ffb3
                t.Text = result + " %";
                t2.Visibility = ViewStates.Visible;
            });
        }

        /// <summary>
        /// Resets the pending count, then walks devicesToConnect in order and stops at the first
        /// index for which BluetoothParent.Reconnect returns true, so at most one device is started
        /// per call and the count ends as 0 or 1. Further devices are started from later connect or
        /// disconnect events through UpdateDeviceConnectingCount(true).
        /// </summary>
        private void Reconnect()
        {
            RunOnUiThread(() =>
            {
                Toast.MakeText(this, "Reconnecting...", ToastLength.Short).Show();
                DevicesToConnectAtTheMoment = 0;
                for (int i = 0; i < BluetoothParent.devicesToConnect.Count; i++)
                    if (BluetoothParent.Reconnect(i, this, true))
                    {
                        DevicesToConnectAtTheMoment++;
                        UpdateDeviceUI(null, i, Android.Graphics.Color.Yellow);
                        break;
                    }

            });


            // Passes false because UpdateDeviceConnectingCount(true) is what calls Reconnect, so
            // true here would recurse. RunOnUiThread runs at once on the UI thread and otherwise
            // queues in order, so the text is refreshed after the loop above has set the count.
            UpdateDeviceConnectingCount(false);
        }

        /// <summary>
        /// Shows the pending count in yellow, or a finished message in light green once the count
        /// is zero or below. With checkReconnection true it then calls Reconnect while fewer
        /// devices are connected than devicesToConnect lists: 2 of 3 connected gives a Reconnect
        /// call, 3 of 3 only logs.
        /// </summary>
        void UpdateDeviceConnectingCount(bool checkReconnection)
        {
            RunOnUiThread(() =>
            {
                TextView deviceConnectingCount = FindViewById<TextView>(Resource.Id.DeviceConnectingCountTxt);
                if (DevicesToConnectAtTheMoment > 0)
                {
                    deviceConnectingCount.SetTextColor(Android.Graphics.Color.Yellow);
                    deviceConnectingCount.Text = "Connecting to " + DevicesToConnectAtTheMoment + " devices...";
                }
                else
                {
                    deviceConnectingCount.SetTextColor(Android.Graphics.Color.LightGreen);
                    deviceConnectingCount.Text = "Connecting finished!";
                }

            });
            if (checkReconnection)
            {
                if (ConnectedDevices < BluetoothParent.devicesToConnect.Count)
                {
                    Reconnect();
                    Log.Debug("Status", "Reconnect attempted! ...");
                }
                else Log.Debug("Status", "All devices connected! ...");
            }


        }

        /// <summary>
        /// Writes every paired device name into its slot in the given colour and sets the pending
        /// count to the size of devicesToConnect rather than of this list. Any exception, for
        /// example from GetDevices, is logged and the count is left as it was.
        /// </summary>
        private void UpdateDeviceUI(Color color)
        {
            try
            {
                List<MCellDeviceItem> listDevices = manager.GetDevices().ToList();
                if (listDevices != null)
                {
                    int count = 0;
                    foreach (MCellDeviceItem item in listDevices)
                    {
                        // The loop index doubles as the slot number; entries past the fourth find
                        // no view in the overload below and are skipped.
                        UpdateDeviceUI(listDevices[count], count, color);
                        count++;
                    }
                    DevicesToConnectAtTheMoment = BluetoothParent.devicesToConnect.Count;
                }
                else DevicesToConnectAtTheMoment = 0;
            }
            catch (Exception)
            {
                Logger.WriteLog("Devices = null in connection!");
            }
        }

        /// <summary>
        /// Maps slots 0 to 3 to their name views; any other index, or a null item, changes nothing.
        /// </summary>
        private void UpdateDeviceUI(MCellDeviceItem item, int count, Color color)
        {
            TextView tv = null;
            switch (count)
            {
                case 0:
                    tv = FindViewById<TextView>(Resource.Id.Device0Name);
                    break;
                case 1:
                    tv = FindViewById<TextView>(Resource.Id.Device1Name);
                    break;
                case 2:
                    tv = FindViewById<TextView>(Resource.Id.Device2Name);
                    break;
                case 3:
                    tv = FindViewById<TextView>(Resource.Id.Device3Name);
                    break;
            }

            if (item != null && tv != null)
            {
                tv.Text = item.DeviceName;
                tv.SetTextColor(color);
            }

        }

        /// <summary>
        /// Mirror of the subscriptions in ConnectBluetoothDevices, removing the same three handlers
        /// from the same first four slots; both methods must stay in step so no handler is left on
        /// the shared static lists. The DataParser lines are guarded by the callback count, so
        /// DataParser is expected to be at least as long as measurementGattCallback.
        /// </summary>
        private void DisconnectConnectionEvents()
        {
            if (BluetoothParent.measurementGattCallback.Count > 0)
                BluetoothParent.measurementGattCallback[0].MCELL_CONNECTED_EVENT -= MCell_Connected_Event;

            if (BluetoothParent.measurementGattCallback.Count > 1)
                BluetoothParent.measurementGattCallback[1].MCELL_CONNECTED_EVENT -= MCell_Connected_Event;

            if (BluetoothParent.measurementGattCallback.Count > 2)
                BluetoothParent.measurementGattCallback[2].MCELL_CONNECTED_EVENT -= MCell_Connected_Event;

            if (BluetoothParent.measurementGattCallback.Count > 3)
                BluetoothParent.measurementGattCallback[3].MCELL_CONNECTED_EVENT -= MCell_Connected_Event;

            if (BluetoothParent.measurementGattCallback.Count > 0)
                BluetoothParent.measurementGattCallback[0].MCELL_DISCONNECTED_EVENT -= MCell_Disconnected_Event;

            if (BluetoothParent.measurementGattCallback.Count > 1)
                BluetoothParent.measurementGattCallback[1].MCELL_DISCONNECTED_EVENT -= MCell_Disconnected_Event;

            if (BluetoothParent.measurementGattCallback.Count > 2)
                BluetoothParent.measurementGattCallback[2].MCELL_DISCONNECTED_EVENT -= MCell_Disconnected_Event;

            if (BluetoothParent.measurementGattCallback.Count > 3)
                BluetoothParent.measurementGattCallback[3].MCELL_DISCONNECTED_EVENT -= MCell_Disconnected_Event;

            if (BluetoothParent.measurementGattCallback.Count > 0)
                BluetoothParent.DataParser[0].BatteryLevelPackage -= DataParser_BatteryLevelPackage;

            if (BluetoothParent.measurementGattCallback.Count > 1)
                BluetoothParent.DataParser[1].BatteryLevelPackage -= DataParser_BatteryLevelPackage;

            if (BluetoothParent.measurementGattCallback.Count > 2)
                BluetoothParent.DataParser[2].BatteryLevelPackage -= DataParser_BatteryLevelPackage;

            if (BluetoothParent.measurementGattCallback.Count > 3)
                BluetoothParent.DataParser[3].BatteryLevelPackage -= DataParser_BatteryLevelPackage;

        }

        /// <summary>
        /// Resets the connected count, tears down any earlier Bluetooth state, waits 100 ms and
        /// reinitialises. Only device 0 is connected directly; the others follow through Reconnect
        /// as connect events arrive.
        /// </summary>
        private void ConnectBluetoothDevices()
        {

            Logger.WriteLog(" -- CONNECTION STARTED -- ");
            ConnectedDevices = 0;
            BluetoothParent.Disconnect();

            // A short pause between the disconnect and Init; as this is called from OnCreate it
            // holds the UI thread for that time.
            Thread.Sleep(100);

            // The else branch reports a false result as a device count of zero and asks the user
            // to pair devices in settings.
            Boolean initialized = BluetoothParent.Init(this);
            if (initialized)
            {

                BluetoothParent.Connect(0, this, true);

                // Each of up to four callbacks gets the connect and disconnect handlers and the
                // matching DataParser gets the battery handler; slots beyond the fourth get none.
                if (BluetoothParent.measurementGattCallback != null)
                {
                    if (BluetoothParent.measurementGattCallback.Count > 0)
                        BluetoothParent.measurementGattCallback[0].MCELL_CONNECTED_EVENT += MCell_Connected_Event;

                    if (BluetoothParent.measurementGattCallback.Count > 1)
                        BluetoothParent.measurementGattCallback[1].MCELL_CONNECTED_EVENT += MCell_Connected_Event;

                    if (BluetoothParent.measurementGattCallback.Count > 2)
                        BluetoothParent.measurementGattCallback[2].MCELL_CONNECTED_EVENT += MCell_Connected_Event;

                    if (BluetoothParent.measurementGattCallback.Count > 3)
                        BluetoothParent.measurementGattCallback[3].MCELL_CONNECTED_EVENT += MCell_Connected_Event;


                    if (BluetoothParent.measurementGattCallback.Count > 0)
                        BluetoothParent.measurementGattCallback[0].MCELL_DISCONNECTED_EVENT += MCell_Disconnected_Event;

                    if (BluetoothParent.measurementGattCallback.Count > 1)
                        BluetoothParent.measurementGattCallback[1].MCELL_DISCONNECTED_EVENT += MCell_Disconnected_Event;

                    if (BluetoothParent.measurementGattCallback.Count > 2)
                        BluetoothParent.measurementGattCallback[2].MCELL_DISCONNECTED_EVENT += MCell_Disconnected_Event;

                    if (BluetoothParent.measurementGattCallback.Count > 3)
                        BluetoothParent.measurementGattCallback[3].MCELL_DISCONNECTED_EVENT += MCell_Disconnected_Event;


                    if (BluetoothParent.measurementGattCallback.Count > 0)
                        BluetoothParent.DataParser[0].BatteryLevelPackage += DataParser_BatteryLevelPackage;

                    if (BluetoothParent.measurementGattCallback.Count > 1)
                        BluetoothParent.DataParser[1].BatteryLevelPackage += DataParser_BatteryLevelPackage;

                    if (BluetoothParent.measurementGattCallback.Count > 2)
                        BluetoothParent.DataParser[2].BatteryLevelPackage += DataParser_BatteryLevelPackage;

                    if (BluetoothParent.measurementGattCallback.Count > 3)
                        BluetoothParent.DataParser[3].BatteryLevelPackage += DataParser_BatteryLevelPackage;

                }
            }
            else
            {
                Logger.WriteLog("Connection device count was 0! -Not connecting");
                Log.Debug("Bluetooth", "Device count 0!");

                Toast.MakeText(this, "Pair MCells in settings first.", ToastLength.Long).Show();
            }
        }




        /// <summary>
        /// Counts the device as connected and one fewer pending, marks its slot green, then asks
        /// UpdateDeviceConnectingCount to continue with the next device. A failure is shown in a
        /// toast and logged on the UI thread instead of propagating to whatever raised the event.
        /// </summary>
        private void MCell_Connected_Event(BluetoothDevice device, String name)
        {
            try
            {
                ConnectedDevices++;
                DevicesToConnectAtTheMoment--;
                UpdateConnectionUI(name);


                Logger.WriteLog(name + " Connected!");
                
                // True lets a device still missing trigger Reconnect; when ConnectedDevices
                // reaches the number to connect it only logs.
                UpdateDeviceConnectingCount(true);
            }
            catch (Exception ex)
            {
                RunOnUiThread(() =>
                {
                    Toast.MakeText(this, "Device connect crashed: " + ex.Message, ToastLength.Short).Show();
                    Logger.WriteLog(DateTime.Now.ToString() + " - ERROR: - " + name + " connect event error" + ex.Message);
                });
            }
        }

        /// <summary>
        /// Opposite of the connect handler: one fewer connected, one more pending, slot turned red,
        /// BluetoothParent told the name, then a reconnect attempt through
        /// UpdateDeviceConnectingCount(true). It has no try block, so an exception goes back to
        /// whatever raised the event.
        /// </summary>
        private void MCell_Disconnected_Event(BluetoothDevice device, String name)
        {

            ConnectedDevices--;
            DevicesToConnectAtTheMoment++;
            UpdateConnectionUIDisconnected(name);

            Logger.WriteLog(name + " Disconnected!");

            BluetoothParent.DeviceDisconnected(name);

            UpdateDeviceConnectingCount(true);
        }
        /// <summary>
        /// Finds the slot whose devicesToConnect name equals name, notifies BluetoothParent for
        /// that index with an empty string, and greys the slot out: paired mark hidden, tint
        /// cleared, status text red. The views start as slot 0's, so a name matching no slot
        /// updates slot 0. Notify failures are only logged.
        /// </summary>
        private void UpdateConnectionUIDisconnected(String name)
        {
            TextView m0 = FindViewById<TextView>(Resource.Id.PairedDeviceOne);
            TextView t0 = FindViewById<TextView>(Resource.Id.Device0Connection);
            LinearLayout ll0 = FindViewById<LinearLayout>(Resource.Id.deviceItemOne);
            Button gobtn = FindViewById<Button>(Resource.Id.authButton);

            if (BluetoothParent.devices.Count > 0 && name == BluetoothParent.devicesToConnect[0].Name)
            {
                try
                {
                    BluetoothParent.NotifyConnection("", 0);
      
                }
                catch (Exception ex) { Log.Debug("Status", ex.Message); }

            }
            else if (BluetoothParent.devices.Count > 1 && name == BluetoothParent.devicesToConnect[1].Name)
            {
                m0 = FindViewById<TextView>(Resource.Id.PairedDeviceTwo);
                t0 = FindViewById<TextView>(Resource.Id.Device1Connection);
                ll0 = FindViewById<LinearLayout>(Resource.Id.deviceItemTwo);
                try
                {
                    BluetoothParent.NotifyConnection("", 1);
                      
                }
                catch (Exception ex) { Log.Debug("Status", ex.Message); }
            }
            else if (BluetoothParent.devices.Count > 2 && name == BluetoothParent.devicesToConnect[2].Name)
            {
                m0 = FindViewById<TextView>(Resource.Id.PairedDeviceThree);
                t0 = FindViewById<TextView>(Resource.Id.Device2Connection);
                ll0 = FindViewById<LinearLayout>(Resource.Id.deviceItemThree);
                try
                {
                    BluetoothParent.NotifyConnection("", 2);
                }
                catch (Exception ex) { Log.Debug("Status", ex.Message); }
            }
            else if (BluetoothParent.devices.Count > 3 && name == BluetoothParent.devicesToConnect[3].Name)
            {
                m0 = FindViewById<TextView>(Resource.Id.PairedDeviceFour);
                t0 = FindViewById<TextView>(Resource.Id.Device3Connection);
                ll0 = FindViewById<LinearLayout>(Resource.Id.deviceItemFour);
                try { BluetoothParent.NotifyConnection("", 3); }
                catch (Exception ex) { Log.Debug("Status", ex.Message); }
            }


            // Views are looked up above on the calling thread but only changed inside this post.
            RunOnUiThread(() =>
            {
                m0.Visibility = ViewStates.Invisible;
                ll0.SetBackgroundColor(Color.ParseColor("#00b3ffb3"));//b3ffb3
                t0.SetTextColor(Color.Red);

        
            });
        }
        /// <summary>
        /// Same slot matching as UpdateConnectionUIDisconnected, but marks the slot connected:
        /// paired mark shown, green tint and green status text. It also shows the Go button, so the
        /// exercise can start as soon as any one device has connected.
        /// </summary>
        private void UpdateConnectionUI(String name)
        {
            TextView m0 = FindViewById<TextView>(Resource.Id.PairedDeviceOne);
            TextView t0 = FindViewById<TextView>(Resource.Id.Device0Connection);
            LinearLayout ll0 = FindViewById<LinearLayout>(Resource.Id.deviceItemOne);
            Button gobtn = FindViewById<Button>(Resource.Id.authButton);

            if (BluetoothParent.devices.Count > 0 && name == BluetoothParent.devicesToConnect[0].Name)
            {
                try
                {
                    BluetoothParent.NotifyConnection("", 0);
                    
                }
                catch (Exception ex) { Log.Debug("Status", ex.Message); }

            }
            else if (BluetoothParent.devices.Count > 1 && name == BluetoothParent.devicesToConnect[1].Name)
            {
                m0 = FindViewById<TextView>(Resource.Id.PairedDeviceTwo);
                t0 = FindViewById<TextView>(Resource.Id.Device1Connection);
                ll0 = FindViewById<LinearLayout>(Resource.Id.deviceItemTwo);
                try
                {
                    BluetoothParent.NotifyConnection("", 1);
                                        
                }
                catch (Exception ex) { Log.Debug("Status", ex.Message); }
            }
            else if (BluetoothParent.devices.Count > 2 && name == BluetoothParent.devicesToConnect[2].Name)
            {
                m0 = FindViewById<TextView>(Resource.Id.PairedDeviceThree);
                t0 = FindViewById<TextView>(Resource.Id.Device2Connection);
                ll0 = FindViewById<LinearLayout>(Resource.Id.deviceItemThree);
                try
                {
                    BluetoothParent.NotifyConnection("", 2);
            
                }
                catch (Exception ex) { Log.Debug("Status", ex.Message); }
            }
            else if (BluetoothParent.devices.Count > 3 && name == BluetoothParent.devicesToConnect[3].Name)
            {
                m0 = FindViewById<TextView>(Resource.Id.PairedDeviceFour);
                t0 = FindViewById<TextView>(Resource.Id.Device3Connection);
                ll0 = FindViewById<LinearLayout>(Resource.Id.deviceItemFour);
                try
                {
                    BluetoothParent.NotifyConnection("", 3);
                                       
                }
                catch (Exception ex) { Log.Debug("Status", ex.Message); }
            }


            RunOnUiThread(() =>
            {
                m0.Visibility = ViewStates.Visible;
                gobtn.Visibility = ViewStates.Visible;
                ll0.SetBackgroundColor(Color.ParseColor("#77b3ffb3"));//b3ffb3
                t0.SetTextColor(Color.Green);


            });
        }

        /// <summary>
        /// Variant tied to slot 0: it always updates the first slot's views and calls
        /// DeviceDisconnected(0), whichever device raised the event, then continues like the named
        /// handler.
        /// </summary>
        private void MCell_Disconnected_Event(Object sender, EventArgs e)
        {

            ConnectedDevices--;
            DevicesToConnectAtTheMoment++;
            RunOnUiThread(() =>
            {
                TextView m0 = FindViewById<TextView>(Resource.Id.PairedDeviceOne);
                LinearLayout ll0 = FindViewById<LinearLayout>(Resource.Id.deviceItemOne);

                m0.Visibility = ViewStates.Invisible;
                ll0.SetBackgroundColor(Color.ParseColor("#00b3ffb3"));//b3ffb3
                m0 = FindViewById<TextView>(Resource.Id.Device0Connection);
                m0.SetTextColor(Color.Red);
            });


            BluetoothParent.DeviceDisconnected(0);
            UpdateDeviceConnectingCount(true);
        }
        /// <summary>
        /// Picks the slot by comparing Gatt by reference with the first four entries of
        /// BluetoothParent.gattList, then shows the level in a colour band. A null Gatt, or one
        /// matching none of those entries, leaves textView null and nothing changes.
        /// </summary>
        private void DataParser_BatteryLevelPackage(BluetoothGatt Gatt, int BatteryLevel, EventArgs e)
        {
            TextView textView = null;
            ImageView batteryChargeImage = null;
            ImageView batteryNotChargeImage = null;

            if (Gatt != null)
            {
                if (Gatt == BluetoothParent.gattList[0])
                {
                    textView = FindViewById<TextView>(Resource.Id.Battery0Txt);
                    batteryChargeImage = FindViewById<ImageView>(Resource.Id.BatteryCharge0Image);
                    batteryNotChargeImage = FindViewById<ImageView>(Resource.Id.BatteryNotCharge0Image);
                }
                else if (Gatt == BluetoothParent.gattList[1])
                {
                    textView = FindViewById<TextView>(Resource.Id.Battery1Txt);
                    batteryChargeImage = FindViewById<ImageView>(Resource.Id.BatteryCharge1Image);
                    batteryNotChargeImage = FindViewById<ImageView>(Resource.Id.BatteryNotCharge1Image);
                }
                else if (Gatt == BluetoothParent.gattList[2])
                {
                    textView = FindViewById<TextView>(Resource.Id.Battery2Txt);
                    batteryChargeImage = FindViewById<ImageView>(Resource.Id.BatteryCharge2Image);
                    batteryNotChargeImage = FindViewById<ImageView>(Resource.Id.BatteryNotCharge2Image);
                }
                else if (Gatt == BluetoothParent.gattList[3])
                {
                    textView = FindViewById<TextView>(Resource.Id.Battery3Txt);
                    batteryChargeImage = FindViewById<ImageView>(Resource.Id.BatteryCharge3Image);
                    batteryNotChargeImage = FindViewById<ImageView>(Resource.Id.BatteryNotCharge3Image);
                }
            }

            RunOnUiThread(() =>
            {
                try
                {
                    if (textView != null)
                    {
                        textView.Text = BatteryLevel + " %";

                        // Bands: above 61 is green and hides the charge image; 42 to 61 is yellow;
                        // 41 or lower is red; both lower bands hide the not-charging image.
                        // Example: 50 is not above 61 but is above 41, so "50 %" shows in yellow.
                        if (BatteryLevel > 61)
                        {
                            textView.SetTextColor(Color.Green);

                            batteryChargeImage.Visibility = ViewStates.Gone;
                        }
                        else if (BatteryLevel > 41)
                        {
                            textView.SetTextColor(Color.Yellow);

                            batteryNotChargeImage.Visibility = ViewStates.Gone;
                        }
                        else
                        {
                            textView.SetTextColor(Color.Red);
                            batteryNotChargeImage.Visibility = ViewStates.Gone;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions from the view updates are logged rather than thrown on the UI
                    // thread.
                    Log.Debug("Status", ex.Message);
                    Logger.WriteLog(DateTime.Now.ToString() + " - ERROR: - " + ex.Message);

                }


            });
        }

        /// <summary>
        /// Sends one connected device the single-byte command 13 and then the clock bytes built by
        /// its DataParser, with a 100 ms pause before each send and 20 ms after. The index must be
        /// valid for connected, DataParser and devices; a disconnected index is skipped silently.
        /// </summary>
        private void SetRtc(Int32 index)
        {

            if (BluetoothParent.connected[index])
            {

                System.Threading.Thread.Sleep(100);

                BluetoothParent.SendCommand(new byte[] { 13 }, index);

                Thread.Sleep(100);

                var rtcCommand = BluetoothParent.DataParser[index].GetRTCAsBytes();

                BluetoothParent.SendCommand(rtcCommand, index);

                System.Threading.Thread.Sleep(20);

                Toast.MakeText(this, "Device " + index + " RTC updated", ToastLength.Short).Show();
                Logger.WriteLog(DateTime.Now.ToString() + " - Realtime clock updated in device " + BluetoothParent.devices[index].Name);
            }

        }
        /// <summary>
        /// Same sequence as SetRtc, with BluetoothParent.READ_MEM_COMMAND in place of the clock
        /// bytes and no toast.
        /// </summary>
        private void ReadMemory(Int32 index)
        {

            if (BluetoothParent.connected[index])
            {

                System.Threading.Thread.Sleep(100);

                BluetoothParent.SendCommand(new byte[] { 13 }, index);

                Thread.Sleep(100);

                BluetoothParent.SendCommand(BluetoothParent.READ_MEM_COMMAND, index);

                System.Threading.Thread.Sleep(20);

                Logger.WriteLog(DateTime.Now.ToString() + " - Realtime clock updated in device " + BluetoothParent.devices[index].Name);
            }

        }

        private void DataParser_DataPackage_Event(Int32[] channelData, Int32 MuscleLoadValue, EventArgs e)
        {
        }

        public void OnProviderDisabled(string provider)
        {
        }

        public void OnProviderEnabled(string provider)
        {
        }

        public void OnStatusChanged(string provider, Availability status, Bundle extras)
        {
            String location = status.ToString();
        }

        #region PERMISSION CHECKS
        /// <summary>
        /// Checks the vibrate permission and requests it when missing. RequestPermissions does not
        /// wait for the user's answer, so the re-check below only logs if the permission is already
        /// granted at that moment.
        /// </summary>
        private void CheckVibrationPermission()
        {
            string[] permissions = {
                    Android.Manifest.Permission.Vibrate,
                };

            if (this.CheckSelfPermission(Android.Manifest.Permission.Vibrate) == Android.Content.PM.Permission.Granted)
            {
                Log.Debug("permission", "Vibrate permission granted");
            }
            else
            {
                RequestPermissions(permissions, 0);
                if (this.CheckSelfPermission(Android.Manifest.Permission.Vibrate) == Android.Content.PM.Permission.Granted)
                {
                    Log.Debug("permission", "Vibrate permission granted");
                }
            }
        }
        #endregion
        /// <summary>
        /// Gets the sensor service, asks it for the default heart rate sensor and registers this
        /// activity for its readings at normal rate; the wearHR view is only shown when a sensor
        /// was found. Errors are logged, and the fields keep whatever was set before the failure.
        /// </summary>
        private void ConnectHardwareHR()
        {
            try
            {
                mHeartRateManager = (SensorManager)GetSystemService(SensorService);
                mHeartRateSensor = mHeartRateManager.GetDefaultSensor(SensorType.HeartRate);
                mHeartRateManager.RegisterListener(this, mHeartRateSensor, SensorDelay.Normal);

                if (mHeartRateSensor != null)
                {
                    TextView textView;

                    textView = FindViewById<TextView>(Resource.Id.wearHR);
                    textView.Visibility = ViewStates.Visible;

                }
            }
            catch (Exception ex)
            {
                Log.Debug("Status", ex.Message);
                Logger.WriteLog(DateTime.Now.ToString() + " - ERROR: - " + ex.Message);

            }
        }
        /// <summary>
        /// Runs only when both fields are set; unregisters this listener, disposes the sensor
        /// wrapper and clears both fields, so a second call does nothing. A failure is logged and
        /// leaves the fields set.
        /// </summary>
        private void DisconnectHardwareHR()
        {
            if (mHeartRateSensor != null && mHeartRateManager != null)
            {
                try
                {
                    mHeartRateManager.UnregisterListener(this);
                    mHeartRateSensor.UnregisterFromRuntime();
                    mHeartRateSensor.Dispose();
                    mHeartRateManager = null;
                    mHeartRateSensor = null;
                }
                catch
                {
                    Log.Debug("err1", "Error detaching Heart Rate Sensor");
                    Logger.WriteLog(DateTime.Now.ToString() + " - ERROR: - Error detaching Heart Rate Sensor");
                }
            }
        }


        private void DisplayAddress(Address address)
        {
            if (address != null)
            {
                StringBuilder deviceAddress = new StringBuilder();
                for (int i = 0; i <= address.MaxAddressLineIndex; i++)
                {
                    deviceAddress.AppendLine(address.GetAddressLine(i));
                }
                RunOnUiThread(() =>
                {
                    TextView valueText = FindViewById<TextView>(Resource.Id.address_text);
                    valueText.Text = deviceAddress.ToString();
                });
            }
            else
            {
                RunOnUiThread(() =>
                {
                    TextView valueText = FindViewById<TextView>(Resource.Id.address_text);
                    valueText.Text = " - ";
                });
            }
        }

        #region SENSORS
        /// <summary>
        /// Accuracy changes are ignored.
        /// </summary>
        void ISensorEventListener.OnAccuracyChanged(Sensor sensor, [GeneratedEnum] SensorStatus accuracy)
        {
        }

        /// <summary>
        /// Posts one UI update per reading, each capturing its own value because a foreach variable
        /// is fresh on every iteration; the posts run in order, so the last value in e.Values stays
        /// shown, as a reading of {72} shows "72 bpm".
        /// </summary>
        void ISensorEventListener.OnSensorChanged(SensorEvent e)
        {
            try
            {
                foreach (float value in e.Values)
                {

                    RunOnUiThread(() =>
                   {
                       TextView hrText = FindViewById<TextView>(Resource.Id.wearHRText);
                       hrText.Text = value + " bpm";

                   });
                }

            }
            catch (Exception ex)
            {
                // Errors raised while posting are only logged, so the sensor callback itself does
                // not throw.
                Logger.WriteLog(DateTime.Now.ToString() + " - ERROR: - " + ex.Message);

            }
        }
        #endregion
    }
}
