/*
 * Reacts to Android GATT callbacks for a measurement sensor connection. A connected link starts
 * service discovery, and finished discovery raises MCELL_CONNECTED_EVENT. A dropped link closes
 * the BluetoothGatt and raises MCELL_DISCONNECTED_EVENT. When a descriptor write completes, the
 * measurement start command is written to that descriptor's characteristic. Battery-level reads
 * are pushed into BluetoothParent's shared state and its first parser.
 */
using System;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Java.Lang;
using Java.Util;
namespace TalvaRio.Framework.Bluetooth
{
    public class MeasurementGattCallback : BluetoothGattCallback
    {
        /// <summary>
        /// Both events pass the device's name as the status string.
        /// </summary>
        public delegate void MCellConnectionEventHandler(BluetoothDevice item, string status);
        public event MCellConnectionEventHandler MCELL_CONNECTED_EVENT;
        public event MCellConnectionEventHandler MCELL_DISCONNECTED_EVENT;
        public class MCellConnectionEventArgs : EventArgs
        {
            public BluetoothDevice deviceItem { get; set; }
            public string Status { get; private set; }
            public MCellConnectionEventArgs(BluetoothDevice item, string status)
            {
                this.deviceItem = item;
                this.Status = status;
            }
        }
        /// <summary>
        /// The constructor argument replaces this value in every instance, since the only
        /// constructor assigns it.
        /// </summary>
        private byte[] MEASUREMENT_START = { 0x6F, 0x6D, 0x34, 0x0D };
        /// <summary>
        /// This is the standard Bluetooth Battery Level characteristic 0x2A19 in the Bluetooth base
        /// UUID, and its value is one unsigned byte.
        /// </summary>
        private UUID BATTERYLEVEL_CHARACTERISTIC_UUID = UUID.FromString("00002a19-0000-1000-8000-00805f9b34fb");
        public MeasurementGattCallback(byte[] overrideMeasurementStartCommand)
        {
            MEASUREMENT_START = overrideMeasurementStartCommand;
        }
        /// <summary>
        /// On Disconnected, Close runs before the event is raised, so this BluetoothGatt cannot be
        /// reconnected and a new connection must be opened. The status code is only logged, not
        /// checked.
        /// </summary>
        public override void OnConnectionStateChange(BluetoothGatt gatt, GattStatus status, ProfileState newState)
        {
            base.OnConnectionStateChange(gatt, status, newState);
            Log.Debug("Status", "Connection: " + status + " to " + gatt.Device.Address + "---" + newState);

            if (newState == ProfileState.Connected)
            {
                // start searching for services on the sensor
                gatt.DiscoverServices();
            }
            else if (newState == ProfileState.Connecting)
            {
                Log.Debug("Status", "Connecting...! " + status + " to " + gatt.Device.Address);
            }
            else if (newState == ProfileState.Disconnecting)
            {
                Log.Debug("Status", "Disconnecting...! " + status + " to " + gatt.Device.Address);
            }
            else if (newState == ProfileState.Disconnected)
            {
                gatt.Close();
                if (MCELL_DISCONNECTED_EVENT != null)
                    MCELL_DISCONNECTED_EVENT(gatt.Device, gatt.Device.Name);
            }
        }

        /// <summary>
        /// Raises the connected event whatever the status, so handlers see a connection even if
        /// discovery failed.
        /// </summary>
        public override void OnServicesDiscovered(BluetoothGatt gatt, GattStatus status)
        {
            base.OnServicesDiscovered(gatt, status);
            if (MCELL_CONNECTED_EVENT != null)
                MCELL_CONNECTED_EVENT(gatt.Device, gatt.Device.Name);
        }
        public override void OnCharacteristicChanged(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic)
        {
            base.OnCharacteristicChanged(gatt, characteristic);

            byte[] data = characteristic.GetValue();

            string id = gatt.Device.Address;
        }

        /// <summary>
        /// Android allows only one outstanding GATT operation at a time, so the start command is
        /// written after the descriptor write has completed. It is sent for every descriptor write,
        /// whatever its status.
        /// </summary>
        public override void OnDescriptorWrite(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, GattStatus status)
        {
            base.OnDescriptorWrite(gatt, descriptor, status);
            BluetoothGattCharacteristic characteristic = descriptor.Characteristic;
            characteristic.SetValue(MEASUREMENT_START);
            gatt.WriteCharacteristic(characteristic);
            TalvaRio.Debug.Logger.WriteLog("Descriptor write to " + gatt.Device.Name + " - " + descriptor + "\n");

            Android.Util.Log.Debug("GATT", "Descriptor write" + descriptor + "\n");
        }

        /// <summary>
        /// Reads byte 0 as an unsigned 8-bit value. The result goes to the shared
        /// BluetoothParent.batteryLevel and to DataParser[0] regardless of which device was read,
        /// so with several sensors the last read wins.
        /// </summary>
        public override void OnCharacteristicRead(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
        {
            base.OnCharacteristicRead(gatt, characteristic, status);
            Android.Util.Log.Debug("GATT", "Characteristic read");
            if (characteristic.Uuid.Equals(BATTERYLEVEL_CHARACTERISTIC_UUID))
            {
                Android.Util.Log.Debug("BATTERY LEVEL", characteristic.GetIntValue(GattFormat.Uint8, 0).ToString());
                Integer batteryvalue = characteristic.GetIntValue(GattFormat.Uint8, 0);
                BluetoothParent.batteryLevel = batteryvalue;
                BluetoothParent.DataParser[0].BatteryLevelInfo(batteryvalue, gatt);
            }
        }

        /// <summary>
        /// Only logs the completion and does not inspect the status.
        /// </summary>
        public override void OnCharacteristicWrite(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status)
        {
            base.OnCharacteristicWrite(gatt, characteristic, status);
            Android.Util.Log.Debug("GATT", "Characteristic write" + characteristic);
            TalvaRio.Debug.Logger.WriteLog("Characteristic write to " + gatt.Device.Name + " - " + characteristic + "\n");
        }

        public override void OnDescriptorRead(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, GattStatus status)
        {
            base.OnDescriptorRead(gatt, descriptor, status);
            TalvaRio.Debug.Logger.WriteLog("Desciptor read from " + gatt.Device.Name + " - " + descriptor);
        }



    }
}
