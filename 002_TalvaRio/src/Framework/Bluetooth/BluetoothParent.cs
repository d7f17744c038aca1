/*
 * Keeps the static Bluetooth state for up to four measurement devices and drives their GATT
 * connections. Init reads the stored devices, resolves each address to a BluetoothDevice, and
 * appends one ByteParser and one MeasurementGattCallback per device. As a result devices,
 * devicesToConnect, DataParser, measurementGattCallback and gattList are read as parallel lists by
 * position, next to the four-slot connected and measurementRunning flags. Connect or Reconnect
 * then opens GATT links, and connection notices set the flags. StartMeasurement, SendCommand and
 * EndMeasurement write to the measurement characteristic, while Disconnect closes every link and
 * empties the lists, after which Init has to run again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Android.Bluetooth;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Widget;
using Java.IO;
using Java.Nio;
using Java.Util;
using TalvaRio.Debug;
using static TalvaRio.Framework.Bluetooth.MeasurementGattCallback;

namespace TalvaRio.Framework.Bluetooth
{
    /// <summary>
    /// Class used to hold miscellaneous variables and methods
    /// for bluetooth communication and connection between the mcell and the tablet
    /// </summary>
    public static class BluetoothParent
    {
        public static MeasurementWriter writer;
        /// <summary>
        /// Disconnect resets this to null together with the links.
        /// </summary>
        public static Java.Lang.Integer batteryLevel;

        /// <summary>
        /// This is the context last passed to Init(position, ...). Connect and Reconnect open GATT
        /// links with this context, not with their own context argument, so Init must run before
        /// either of them.
        /// </summary>
        public static Context mcontext;

        // lock as a synchronisation object

        private static object locker = new object();

        //Init all necessary variables
        internal static bool Init(Context context)
        {
            // Only the first four stored devices are registered, because connected and
            // measurementRunning have four slots.
            MCellDeviceItemManager mCellMan = new MCellDeviceItemManager();
            List<MCellDeviceItem> mcellList = mCellMan.GetDevices().ToList();

            Logger.WriteLog("Devices count: " + mcellList.Count);

            // Each check adds one more device in stored order, so the stored device k ends up at
            // position k as long as the adapter resolves every earlier one.
            if(mcellList.Count > 0)
            {
                AddBluetoothDevice(mcellList[0]);
            }
            if (mcellList.Count > 1)
            {
                AddBluetoothDevice(mcellList[1]);
            }
            if (mcellList.Count > 2)
            {
                AddBluetoothDevice(mcellList[2]);
            }
            if (mcellList.Count > 3)
            {
                AddBluetoothDevice(mcellList[3]);
            }

            //Initialize each device & dataparser

            bool startMCellMemoryStore;

            // The loop runs over the devices actually resolved. Position 0 is the only one whose
            // callback gets the memory-store start command; the others get the plain start
            // command.
            for (int i = 0; i < devices.Count; i++)
            {
                if(i == 0)
                {
                    startMCellMemoryStore = true;
                }else
                {
                    startMCellMemoryStore = false;
                }

                // Init(position, ...) appends to the per-position lists, so calling it in
                // ascending order keeps each list index equal to the device position.
                Init(i, context, startMCellMemoryStore, true);

                Logger.WriteLog("Init GATT for: " + mcellList[i].DeviceName);
            }

            // Success means at least one device was stored, whether or not the adapter resolved
            // it.
            if (mcellList.Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Prepares one position for connecting. It resets that position's flags and appends its
        /// device, parser and callback. position must be below devices.Count and, for the flag
        /// arrays, below four.
        /// </summary>
        public static void Init(int position, Context context, bool startMCellMemoryStore, bool doConnect)
        {
            // With no resolved device, nothing is prepared.
            if (devices.Count > 0)
            {
                    connected[position] = false;

                    measurementRunning[position] = false;

                    mcontext = context;

                    // The device is appended rather than set by index, which is why the order of
                    // calls decides the position.
                    devicesToConnect.Add(devices[position]);

                    DataParser.Add(new ByteParser());
                    // The callback receives the start command it will later use;
                    // startMCellMemoryStore picks the memory-store variant.
                    measurementGattCallback.Add(new MeasurementGattCallback(startMCellMemoryStore ? MEASUREMENT_START_MEMORY_STORE : MEASUREMENT_START));
            }
        }

        /// <summary>
        /// Removes all GATT connections and the associated callbacks
        /// </summary>
        public static void ClearGATT()
        {
            // This only drops the references; Disconnect closes each GATT before calling it.
            gattList.Clear();
            measurementGattCallback.Clear();
        }


        //Connect to a GATT at the given position
        public static bool Connect(int position, Context context, bool startMCellMemoryStore)
        {

            // The same lock guards Reconnect, StartMeasurement, NotifyConnection,
            // CheckBatteryLevel and AddBluetoothDevice, so changes to the GATT list do not
            // interleave with them.
            lock (locker)
            {
                if (devicesToConnect.Count > position)

                { 

                    try
                {
                    // The true argument is Android's autoConnect flag. The new GATT is appended,
                    // so gattList index matches position only if Connect runs for positions 0, 1,
                    // 2 … in turn.
                    gattList.Add(devicesToConnect[position].ConnectGatt(mcontext, true, measurementGattCallback[position]));

                        Log.Debug("Status", "device " + position + "connection called");
                    
                    return true;

                }
                catch (Java.Lang.IllegalArgumentException)
                {
                    // ConnectGatt rejected its arguments, and nothing is appended to gattList.
                    Log.Debug("Status", "device " + position + "GATT ILLEGAL ARGUMENT EXCEPTION");
                    Logger.WriteLog("GATT ILLEGAL ARGUMENT EXCEPTION");

                        return false;
                }
                }
                else
                    Toast.MakeText(context, "No devices to connect", ToastLength.Short).Show();
            }

            // This is reached when no device was prepared for this position; the toast is the only
            // notice.
            return false;
        }


        /// <summary>
        /// Opens a fresh link for a position whose connected flag is false. It returns false for a
        /// connected device.
        /// </summary>
        public static bool Reconnect(int position, Context context, bool startMCellMemoryStore)
        {
            lock (locker)
            {

                if (connected[position] == false && gattList.Count > position)
                {
                    // The old client is closed and the new one is stored in the same slot, so the
                    // index stays in place instead of a new entry being appended.
                    gattList[position]?.Close();
                    gattList[position] = null;

                    gattList[position] = devicesToConnect[position].ConnectGatt(mcontext, true, measurementGattCallback[position]);

                    return true;

                }else if(connected[position] == false && position >= gattList.Count)
                {
                    // No GATT exists for this position yet, so a first connection is made. The
                    // lock is re-entrant, so Connect can take it again on this thread.
                    return Connect(position, context, startMCellMemoryStore);
                }
            }

            return false;

        }


        /// <summary>
        /// Tears down all links, then empties the device, GATT and callback lists, so Init must run
        /// again before Connect.
        /// </summary>
        public static void Disconnect()
        {
            batteryLevel = null;

            int counter = 0;

            foreach (var item in gattList)
            {


                // connected holds four slots; this logs when the list has grown past them.
                if (counter >= 4)
                {
                    TalvaRio.Debug.Logger.WriteLog("-- TOO MANY GATTS IN DISCONNECT -- : " + item.Device.Name);
                }


                // Only links flagged connected get Disconnect and a 100 ms pause; every GATT is
                // closed below either way.
                if (connected[counter])
                {
                    item.Disconnect();
                    connected[counter] = false;

                    Thread.Sleep(100);                
                    
                    TalvaRio.Debug.Logger.WriteLog("-- GATT DISCONNECTED -- : " + item.Device.Name);
                }
                item.Close();

                counter++;
            }
            

            BluetoothParent.ClearBluetoothDevices();
            BluetoothParent.ClearGATT();

        }


        /// <summary>
        /// Turns on notifications from the measurement characteristic of one connected device;
        /// exceptions are logged, not thrown.
        /// </summary>
        public static void StartMeasurement(string exercise, int index)
        {
            lock (locker)
            {
                try
                {
                    // The flag comes from NotifyConnection or the connected event handler.
                    if (connected[index])
                    {
                        Log.Debug("Measurement", "Starting");

                        Logger.WriteLog("Measurement start for device: " + gattList[index].Device.Name);

                        // GetService returns null when the service was not discovered, which ends
                        // in the catch below.
                        BluetoothGattCharacteristic CharacteristicMeasurement = gattList[index].GetService(MUSCLE_SERVICE_UUID).GetCharacteristic(MEASUREMENT_CHARACTERISTIC_UUID);

                        // subscribe client characteristics for notifications
                        BluetoothGattDescriptor Descriptor = CharacteristicMeasurement.GetDescriptor(CLIENT_CHARACTERISTIC_CONFIGURATION_UUID);

                        // Both steps are needed: the local flag lets Android hand notifications to
                        // the callback, and the descriptor write tells the device to start sending
                        // them.
                        gattList[index].SetCharacteristicNotification(CharacteristicMeasurement, true);
                        Descriptor.SetValue(NOTIFICATION_ENABLE);
                        gattList[index].WriteDescriptor(Descriptor);

                        // This is set once the descriptor write is requested, not when the device
                        // confirms it.
                        measurementRunning[index] = true;

                    }
                    else
                    {
                        Log.Debug("Measurement", "Starting FAILED");

                        Logger.WriteLog("ERROR: -Measurement start - Index: " + index);
                    }

                }
                catch (Exception)
                {
                    Log.Debug("Measurement", "Starting FAILED");

                    Logger.WriteLog("ERROR: -Measurement start - Index: " + index);
                }

            }

        }

        /// <summary>
        /// Writes the stop command to every connected link from index to the end of gattList.
        /// </summary>
        public static async void EndMeasurement(bool MMExtensionEnabled, int index)
        {


            // index is advanced together with item, so gattList[index] is the same link as item.
            // Example: index 1 with three links stops devices 1 and 2.
            foreach (var item in gattList.Skip(index))
            {
                // The running flag is cleared even for a device that is not connected.
                measurementRunning[index] = false;

                if (connected[index])
                {
                    TalvaRio.Debug.Logger.WriteLog("-- MEASUREMENT END CALLED -- : " + gattList[index].Device.Name + "\n");


                    BluetoothGattCharacteristic CharacteristicMeasurement = gattList[index].GetService(MUSCLE_SERVICE_UUID).GetCharacteristic(MEASUREMENT_CHARACTERISTIC_UUID);

                    BluetoothGattDescriptor Descriptor = CharacteristicMeasurement.GetDescriptor(CLIENT_CHARACTERISTIC_CONFIGURATION_UUID);


                    // The stop command goes to the same characteristic that carries measurement
                    // notifications.
                    CharacteristicMeasurement.SetValue(MCellExtendedCommandParser.STOP_MEASUREMENT_WITH_STORING_ENABLED);

                    item.WriteCharacteristic(CharacteristicMeasurement);

                    // Consecutive writes are spaced 50 ms apart.
                    Thread.Sleep(50);

                    TalvaRio.Debug.Logger.WriteLog("-- MEASUREMENT END CALLED FINISH -- : " + gattList[index].Device.Name + "\n");


                }

                index++;

            }



        }

        /// <summary>
        /// Writes raw command bytes to the measurement characteristic of one device.
        /// </summary>
        public static void SendCommand(byte[] commandBytes, int index)
        {
                // The write is skipped silently when the index is past the flags or the device is
                // not connected. gattList must already hold an entry at index, and no lock is
                // taken.
                if (connected.Length > index && connected[index] && measurementRunning != null && gattList != null)
                {

                    BluetoothGattCharacteristic c2 = gattList[index].GetService(MUSCLE_SERVICE_UUID).GetCharacteristic(MEASUREMENT_CHARACTERISTIC_UUID);

                    c2.SetValue(commandBytes);

                    gattList[index].WriteCharacteristic(c2);


                    // Bytes are logged as decimal values, so {1, 2} appears as "1 ; 2".
                    TalvaRio.Debug.Logger.WriteLog("Bytes wrote: " + String.Join(" ; ", commandBytes));
                }
        }


        /// <summary>
        /// Called when a link reports that it is connected. The battery read is requested right
        /// away, and its value arrives later through the GATT callback.
        /// </summary>
        public static void NotifyConnection(string message, int index)
        {
            lock (locker)
            {
                Log.Debug("Connection " + index, message);

                connected[index] = true;

                CheckBatteryLevel(index);
            }
        }

        /// <summary>
        /// Requests a battery level read on a connected link and returns whether Android accepted
        /// the request, not the level itself.
        /// </summary>
        public static bool CheckBatteryLevel(int index)
        {
            lock (locker)
            {

                bool ret = false;

                if (connected[index] == true && gattList[index] != null)
                {

                    try
                    {

                        BluetoothGattCharacteristic c = gattList[index].GetService(BATTERY_SERVICE_UUID).GetCharacteristic(BATTERYLEVEL_CHARACTERISTIC_UUID);



                        if (c != null)
                        {

                            ret = gattList[index].ReadCharacteristic(c);

                        }

                    }
                    catch (Exception)
                    {

                        // A missing battery service makes GetService return null, which lands
                        // here.
                        Logger.WriteLog("Error: Did not get Battery level from device: " + devices[index].Name);

                    }
                }

                return ret;

            }
        }

        /// <summary>
        /// Resolves a stored device address to a BluetoothDevice and appends it to devices.
        /// </summary>
        public static void AddBluetoothDevice(MCellDeviceItem mcell)
        {
            lock (locker)
            {
                // DefaultAdapter is null when the hardware has no Bluetooth; nothing is added
                // then.
                var btAdapter = BluetoothAdapter.DefaultAdapter;
                if (btAdapter != null)
                {
                    // Removing the colons leaves plain hex pairs: "0A:1B" becomes "0A1B" and then
                    // the bytes 0x0A and 0x1B.
                    string textToConvert = mcell.DeviceMACAddress.Replace(":", "");


                    byte[] address = StringToByteArrayFastest(textToConvert);


                    // GetRemoteDevice builds the device object from the raw address bytes without
                    // contacting it.
                    var btDevice = btAdapter.GetRemoteDevice(address);
                    if (btDevice != null)
                    {
                        // Only devices grows here; devicesToConnect is filled by Init(position,
                        // ...).
                        devices.Add(btDevice);

                        return;
                    }
                }
                else
                {
                    Log.Debug("err", "Bluetooth adapter not found!");
                }
            }
        }

        public static void ClearBluetoothDevices()
        {
            // Both lists are emptied together so that positions restart at zero.
            devices.Clear();

            devicesToConnect.Clear();
        }

        public static byte[] StringToByteArrayFastest(string hex)
        {
            // Each byte needs two characters, so odd lengths are rejected.
            if (hex.Length % 2 == 1)
                throw new Exception("The binary key cannot have an odd number of digits");

            byte[] arr = new byte[hex.Length >> 1];

            for (int i = 0; i < hex.Length >> 1; ++i)
            {
                // Character 2i supplies the high nibble and character 2i+1 the low one: "1F" gives
                // (1 << 4) + 15 = 31.
                arr[i] = (byte)((GetHexVal(hex[i << 1]) << 4) + (GetHexVal(hex[(i << 1) + 1])));
            }

            return arr;
        }

        public static int GetHexVal(char hex)
        {
            // This works on the character code. Digits 48–57 subtract 48, so '7' gives 7. Any
            // other character subtracts 55, so 'A' (65) gives 10 and 'F' (70) gives 15.
            int val = hex;
            return val - (val < 58 ? 48 : 55);
        }

        internal static void DeviceDisconnected(int v)
        {
            // A position outside the flag array is ignored.
            if (connected != null && connected.Length > v)
            {
                connected[v] = false;
            }
        }

        internal static void DeviceDisconnected(string name)
        {
            int count = 0;

            // Matches by name against the positions set by Init. Every entry with that name is
            // flagged, and positions past the flag array are skipped.
            foreach (BluetoothDevice item in devicesToConnect)
            {
                if (item.Name == name && connected != null && connected.Length > count)
                {
                    connected[count] = false;
                }

                count++;
            }
        }

        /// <summary>
        /// Service and characteristic that carry measurement notifications and the written
        /// commands.
        /// </summary>
        private static UUID MUSCLE_SERVICE_UUID = UUID.FromString("d5ad63b5-579c-4da7-ac2c-597ecfaef76e");
        private static UUID MEASUREMENT_CHARACTERISTIC_UUID = UUID.FromString("eba11dc2-6fab-479b-a742-1a2dfad8f122");

        /// <summary>
        /// Descriptor written by StartMeasurement to switch notifications on.
        /// </summary>
        private static UUID CLIENT_CHARACTERISTIC_CONFIGURATION_UUID = UUID.FromString("00002902-0000-1000-8000-00805f9b34fb");

        /// <summary>
        /// Battery service and level characteristic used by CheckBatteryLevel.
        /// </summary>
        private static UUID BATTERY_SERVICE_UUID = UUID.FromString("0000180f-0000-1000-8000-00805f9b34fb");
        private static UUID BATTERYLEVEL_CHARACTERISTIC_UUID = UUID.FromString("00002a19-0000-1000-8000-00805f9b34fb");

        /// <summary>
        /// StartMeasurement writes the enable value into that descriptor.
        /// </summary>
        private static byte[] NOTIFICATION_ENABLE = { 1, 0 };
        private static byte[] NOTIFICATION_DISABLE = { 0, 0 };


        /// <summary>
        /// Each command array ends with 0x0d. Init hands MEASUREMENT_START or the memory-store
        /// variant to each callback.
        /// </summary>
        private static byte[] MEASUREMENT_STOP = { 0x6f, 0x6d, 0x6e, 0x0d };    //omn
        private static byte[] MEASUREMENT_START = { 0x6f, 0x6d, 0x34, 0x0d };   //om4

        private static byte[] MEASUREMENT_START_MEMORY_STORE = MCellExtendedCommandParser.START_MEASUREMENT_WITH_STORING_ENABLED;


        /// <summary>
        /// These are public so screens can pass them to SendCommand; AddMCellMarker uses
        /// VIDEO_MARKER_ADD.
        /// </summary>
        public static byte[] READ_MEM_COMMAND = { 0x6d, 0x73, 0x74, 0x0d };    //tests: mst

        public static byte[] MARKER_ADD = { 0x6d, 0x61, 0x31, 0x0d }; //tests: ma1
        public static byte[] VIDEO_MARKER_ADD = { 0x6d, 0x61, 0x32, 0x0d }; //tests: ma2

        /// <summary>
        /// Resolved devices in stored order; the list index is the device position everywhere else.
        /// </summary>
        public static List<BluetoothDevice> devices = new List<BluetoothDevice>();

        public static List<BluetoothDevice> devicesToConnect = new List<BluetoothDevice>();

        /// <summary>
        /// One parser per position, appended by Init.
        /// </summary>
        public static List<ByteParser> DataParser = new List<ByteParser>();

        /// <summary>
        /// Four fixed slots. NotifyConnection, DeviceDisconnected, Disconnect and the screen's
        /// connection events update them.
        /// </summary>
        public static bool[] connected = new bool[4];

        /// <summary>
        /// Starts with four false entries so it can be set by index without growing.
        /// </summary>
        public static List<bool> measurementRunning = new List<bool>() { false, false, false, false };

        /// <summary>
        /// Connect fills this in position order, and Reconnect replaces entries in place.
        /// </summary>
        public static List<BluetoothGatt> gattList = new List<BluetoothGatt>();

        /// <summary>
        /// One callback per position, each holding its start command; ClearGATT empties the list.
        /// </summary>
        public static List<MeasurementGattCallback> measurementGattCallback = new List<MeasurementGattCallback>();
    }
}
