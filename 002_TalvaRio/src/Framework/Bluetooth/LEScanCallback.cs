/*
 * Forwards BLE scan results to subscribers and logs scan failures. OnScanResult raises
 * NewDeviceFound with the scan record and the device address, and does nothing when no handler is
 * attached. ScanEventArgs holds a record plus an optional extra object.
 */
using System.Linq;
using Android.Bluetooth;
using Android.Bluetooth.LE;
using Android.Content;

namespace TalvaRio.Framework.Bluetooth
{
    /// <summary>
    /// Callback class for the scanner
    /// handles new devices
    /// </summary>
    public class LEScanCallback : ScanCallback
    {
        //eventhandler handling newly found devices
        public delegate void ScanEventHandler(ScanRecord scanRecord, object o);

        public event ScanEventHandler NewDeviceFound;

        public override void OnScanResult(ScanCallbackType callbackType, ScanResult result)
        {
            base.OnScanResult(callbackType, result);

            // get filtered data from scan result
            if (NewDeviceFound != null)
            {
                // The address travels as the object argument, so handlers cast it back to a
                // string.
                NewDeviceFound(result.ScanRecord, result.Device.Address);
            }

        }

        public override void OnScanFailed(ScanFailure errorCode)
        {
            base.OnScanFailed(errorCode);
            // A failure is only logged; no event is raised.
            Android.Util.Log.Debug("LEscan Error", errorCode.ToString());
        }
    }

    internal class ScanEventArgs
    {
        readonly object eventArgs;
        readonly ScanRecord scanRecord;

        public ScanEventArgs(ScanRecord scanRecord)
        {
            this.scanRecord = scanRecord;
        }

        public ScanEventArgs(ScanRecord scanRecord, object eventArgs)
            : this(scanRecord)
        {
            this.eventArgs = eventArgs;
        }
    }
}
