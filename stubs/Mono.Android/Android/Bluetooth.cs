// Stand-in for Mono.Android's Android.Bluetooth and Android.Bluetooth.LE: a Bluetooth LE radio whose
// remote devices are the phone's simulated MCells (StandIn.IMCell, held by stubs/Phone). Scans report the
// MCells in range; GATT calls post their callbacks to the main thread as Android does.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Bluetooth;
using Android.Bluetooth.LE;
using Android.Content;
using Java.Util;
using StandIn;

namespace StandIn
{
    /// <summary>A simulated MCell EMG sensor as the radio sees it.</summary>
    public interface IMCell
    {
        string Name { get; }
        string Address { get; }
        int Battery { get; }

        void DescriptorWritten(byte[] value);

        void Received(byte[] value);
    }

    /// <summary>The air around the phone: which MCells are in range, the running scans, the open GATTs.</summary>
    public static class Air
    {
        internal static readonly List<IMCell> Known = new List<IMCell>();
        internal static readonly List<IMCell> InRange = new List<IMCell>();
        internal static readonly List<ScanCallback> Scans = new List<ScanCallback>();
        internal static readonly List<BluetoothGatt> Gatts = new List<BluetoothGatt>();

        internal static void Reset()
        {
            Known.Clear();
            InRange.Clear();
            Scans.Clear();
            Gatts.Clear();
        }

        internal static IMCell Find(string address) => Known.FirstOrDefault(m => m.Address == address);

        /// <summary>An MCell comes into range: running scans report it, waiting auto-connect GATTs connect.</summary>
        public static void Arrive(IMCell mcell)
        {
            Known.RemoveAll(m => m.Address == mcell.Address);
            Known.Add(mcell);
            InRange.RemoveAll(m => m.Address == mcell.Address);
            InRange.Add(mcell);
            foreach (var scan in Scans.ToList()) Report(scan, mcell);
            foreach (var gatt in Gatts.Where(g => g.Device.Address == mcell.Address && g.Waiting).ToList()) gatt.Connected();
        }

        /// <summary>An MCell goes out of range: its open GATTs are told they are disconnected.</summary>
        public static void Leave(string name)
        {
            foreach (var mcell in InRange.Where(m => m.Name == name).ToList())
            {
                InRange.Remove(mcell);
                foreach (var gatt in Gatts.Where(g => g.Device.Address == mcell.Address && g.State == ProfileState.Connected).ToList())
                    gatt.Disconnected();
            }
        }

        internal static void Report(ScanCallback scan, IMCell mcell) =>
            Device.Post(() => scan.OnScanResult(ScanCallbackType.AllMatches, new ScanResult(new BluetoothDevice(mcell.Address))));
    }
}

namespace Android.Bluetooth
{
    public enum GattStatus
    {
        Success = 0,
        Failure = 257,
    }

    public enum ProfileState
    {
        Disconnected = 0,
        Connecting = 1,
        Connected = 2,
        Disconnecting = 3,
    }

    public enum GattFormat
    {
        Uint8 = 17,
    }

    public sealed class BluetoothAdapter : Java.Lang.Object
    {
        /// <summary>
        /// This is never null here, whereas Android gives null on hardware without Bluetooth.
        /// </summary>
        public static BluetoothAdapter DefaultAdapter { get; } = new BluetoothAdapter();

        public BluetoothLeScanner BluetoothLeScanner { get; } = new BluetoothLeScanner();

        public BluetoothDevice GetRemoteDevice(byte[] address) =>
            new BluetoothDevice(string.Join(":", address.Select(b => b.ToString("X2"))));
    }

    public sealed class BluetoothDevice : Java.Lang.Object
    {
        internal BluetoothDevice(string address) { Address = address; }

        public string Address { get; }
        public string Name => Air.Find(Address)?.Name;

        public BluetoothGatt ConnectGatt(Context context, bool autoConnect, BluetoothGattCallback callback)
        {
            var gatt = new BluetoothGatt(this, callback);
            Air.Gatts.Add(gatt);
            if (Air.InRange.Any(m => m.Address == Address)) gatt.Connected();
            else if (autoConnect) gatt.Waiting = true;
            else gatt.Disconnected(GattStatus.Failure);
            return gatt;
        }
    }

    public abstract class BluetoothGattCallback : Java.Lang.Object
    {
        public virtual void OnConnectionStateChange(BluetoothGatt gatt, GattStatus status, ProfileState newState) { }

        public virtual void OnServicesDiscovered(BluetoothGatt gatt, GattStatus status) { }

        public virtual void OnCharacteristicChanged(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic) { }

        public virtual void OnCharacteristicRead(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status) { }

        public virtual void OnCharacteristicWrite(BluetoothGatt gatt, BluetoothGattCharacteristic characteristic, GattStatus status) { }

        public virtual void OnDescriptorRead(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, GattStatus status) { }

        public virtual void OnDescriptorWrite(BluetoothGatt gatt, BluetoothGattDescriptor descriptor, GattStatus status) { }
    }

    public sealed class BluetoothGatt : Java.Lang.Object
    {
        static readonly UUID MuscleService = UUID.FromString("d5ad63b5-579c-4da7-ac2c-597ecfaef76e");
        static readonly UUID MeasurementCharacteristic = UUID.FromString("eba11dc2-6fab-479b-a742-1a2dfad8f122");
        static readonly UUID ClientConfiguration = UUID.FromString("00002902-0000-1000-8000-00805f9b34fb");
        static readonly UUID BatteryService = UUID.FromString("0000180f-0000-1000-8000-00805f9b34fb");
        static readonly UUID BatteryLevel = UUID.FromString("00002a19-0000-1000-8000-00805f9b34fb");

        readonly BluetoothGattCallback callback;
        readonly int session = StandIn.Device.Session;
        readonly List<BluetoothGattService> services = new List<BluetoothGattService>();
        internal bool Waiting;
        bool closed;

        internal BluetoothGatt(BluetoothDevice device, BluetoothGattCallback callback)
        {
            Device = device;
            this.callback = callback;
        }

        public BluetoothDevice Device { get; }
        internal ProfileState State { get; private set; }
        IMCell MCell => Air.Find(Device.Address);
        bool Open => !closed && State == ProfileState.Connected && session == StandIn.Device.Session;

        internal void Connected()
        {
            Waiting = false;
            State = ProfileState.Connected;
            Post(() => callback.OnConnectionStateChange(this, GattStatus.Success, ProfileState.Connected));
        }

        internal void Disconnected(GattStatus status = GattStatus.Success)
        {
            State = ProfileState.Disconnected;
            Post(() => callback.OnConnectionStateChange(this, status, ProfileState.Disconnected));
        }

        void Post(Action callbackCall) => StandIn.Device.Post(() => { if (!closed && session == StandIn.Device.Session) callbackCall(); });

        public bool DiscoverServices()
        {
            if (!Open) return false;
            // The services are a fixed pair: the muscle service, with its measurement
            // characteristic and client configuration descriptor, and the battery service. Android
            // reports whatever the remote device offers.
            services.Clear();
            var measurement = new BluetoothGattCharacteristic(MeasurementCharacteristic);
            measurement.Descriptors.Add(new BluetoothGattDescriptor(ClientConfiguration, measurement));
            services.Add(new BluetoothGattService(MuscleService, measurement));
            services.Add(new BluetoothGattService(BatteryService, new BluetoothGattCharacteristic(BatteryLevel)));
            Post(() => callback.OnServicesDiscovered(this, GattStatus.Success));
            return true;
        }

        public BluetoothGattService GetService(UUID uuid) => services.FirstOrDefault(s => s.Uuid.Equals(uuid));

        public bool SetCharacteristicNotification(BluetoothGattCharacteristic characteristic, bool enable) => Open;

        public bool ReadCharacteristic(BluetoothGattCharacteristic characteristic)
        {
            // Only the battery level can be read here; any other characteristic returns false,
            // where Android reads any readable one.
            if (!Open || !characteristic.Uuid.Equals(BatteryLevel)) return false;
            characteristic.SetValue(new[] { (byte)MCell.Battery });
            Post(() => callback.OnCharacteristicRead(this, characteristic, GattStatus.Success));
            return true;
        }

        public bool WriteDescriptor(BluetoothGattDescriptor descriptor)
        {
            if (!Open) return false;
            MCell.DescriptorWritten(descriptor.GetValue());
            Post(() => callback.OnDescriptorWrite(this, descriptor, GattStatus.Success));
            return true;
        }

        public bool WriteCharacteristic(BluetoothGattCharacteristic characteristic)
        {
            if (!Open) return false;
            MCell.Received(characteristic.GetValue());
            Post(() => callback.OnCharacteristicWrite(this, characteristic, GattStatus.Success));
            return true;
        }

        public void Disconnect()
        {
            if (State == ProfileState.Connected) Disconnected();
            Waiting = false;
        }

        public void Close()
        {
            closed = true;
            Waiting = false;
            Air.Gatts.Remove(this);
        }
    }

    public sealed class BluetoothGattService : Java.Lang.Object
    {
        readonly BluetoothGattCharacteristic[] characteristics;

        internal BluetoothGattService(UUID uuid, params BluetoothGattCharacteristic[] characteristics)
        {
            Uuid = uuid;
            this.characteristics = characteristics;
        }

        public UUID Uuid { get; }

        public BluetoothGattCharacteristic GetCharacteristic(UUID uuid) => characteristics.FirstOrDefault(c => c.Uuid.Equals(uuid));
    }

    public sealed class BluetoothGattCharacteristic : Java.Lang.Object
    {
        byte[] value = new byte[0];
        internal readonly List<BluetoothGattDescriptor> Descriptors = new List<BluetoothGattDescriptor>();

        internal BluetoothGattCharacteristic(UUID uuid) { Uuid = uuid; }

        public UUID Uuid { get; }

        public bool SetValue(byte[] value)
        {
            this.value = (byte[])value.Clone();
            return true;
        }

        public byte[] GetValue() => value;

        public BluetoothGattDescriptor GetDescriptor(UUID uuid) => Descriptors.FirstOrDefault(d => d.Uuid.Equals(uuid));

        /// <summary>
        /// The format is ignored and one byte is read as unsigned, so only Uint8 matches Android,
        /// which decodes the value by its format.
        /// </summary>
        public Java.Lang.Integer GetIntValue(GattFormat formatType, int offset) =>
            offset < value.Length ? new Java.Lang.Integer(value[offset]) : null;
    }

    public sealed class BluetoothGattDescriptor : Java.Lang.Object
    {
        byte[] value = new byte[0];

        internal BluetoothGattDescriptor(UUID uuid, BluetoothGattCharacteristic characteristic)
        {
            Uuid = uuid;
            Characteristic = characteristic;
        }

        public UUID Uuid { get; }
        public BluetoothGattCharacteristic Characteristic { get; }

        public bool SetValue(byte[] value)
        {
            this.value = (byte[])value.Clone();
            return true;
        }

        public byte[] GetValue() => value;
    }
}

namespace Android.Bluetooth.LE
{
    public enum ScanCallbackType
    {
        AllMatches = 1,
    }

    public enum ScanFailure
    {
    }

    public enum ScanMode
    {
        Balanced = 1,
    }

    public abstract class ScanCallback : Java.Lang.Object
    {
        public virtual void OnScanResult(ScanCallbackType callbackType, ScanResult result) { }

        public virtual void OnScanFailed(ScanFailure errorCode) { }
    }

    public sealed class ScanResult : Java.Lang.Object
    {
        internal ScanResult(BluetoothDevice device)
        {
            Device = device;
            ScanRecord = new ScanRecord(device.Name);
        }

        public BluetoothDevice Device { get; }
        public ScanRecord ScanRecord { get; }
    }

    public sealed class ScanRecord : Java.Lang.Object
    {
        internal ScanRecord(string deviceName) { DeviceName = deviceName; }

        public string DeviceName { get; }
    }

    public sealed class ScanSettings : Java.Lang.Object
    {
        public sealed class Builder : Java.Lang.Object
        {
            /// <summary>
            /// Scan mode and report delay are ignored.
            /// </summary>
            public Builder SetScanMode(ScanMode scanMode) => this;

            public Builder SetReportDelay(long reportDelayMillis) => this;

            public ScanSettings Build() => new ScanSettings();
        }
    }

    public sealed class ScanFilter : Java.Lang.Object
    {
        public sealed class Builder : Java.Lang.Object
        {
            public ScanFilter Build() => new ScanFilter();
        }
    }

    public sealed class BluetoothLeScanner : Java.Lang.Object
    {
        public void StartScan(ScanCallback callback)
        {
            Air.Scans.Add(callback);
            // Each MCell in range is reported once now and again only when it arrives; Android
            // keeps reporting devices as their advertisements come in.
            foreach (var mcell in Air.InRange.ToList()) Air.Report(callback, mcell);
        }

        public void StopScan(ScanCallback callback) => Air.Scans.Remove(callback);

        /// <summary>
        /// This does nothing; results are never batched, as the report delay in ScanSettings is
        /// ignored.
        /// </summary>
        public void FlushPendingScanResults(ScanCallback callback) { }
    }
}
