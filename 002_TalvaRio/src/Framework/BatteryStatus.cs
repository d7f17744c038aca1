/*
 * Reads the battery state from the sticky battery-changed broadcast. Registering a null receiver
 * returns the last broadcast intent without subscribing to later ones. GetBatteryPercetage turns
 * that intent's level and scale extras into a whole percent, and RemainingChargePercent forwards
 * to it. Status maps the plug and status extras to a BatteryStat value. Each call queries afresh
 * and no state is shared; any exception is logged and then rethrown to the caller.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Timers;

namespace TalvaRio.Framework {
    public class BatteryStatus : IBatteryStatus { 

        public BatteryStatus() { 
            
        }

        public int GetBatteryPercetage() {
            try {
                IntentFilter ifilter =  new IntentFilter(Intent.ActionBatteryChanged);
                using (Intent battery = Android.App.Application.Context.RegisterReceiver(null, ifilter) ) {
                   
                    int level = battery.GetIntExtra(BatteryManager.ExtraLevel, -1);
                    int scale = battery.GetIntExtra(BatteryManager.ExtraScale, -1);
                    // Level is scaled to 0–100 and floored: level 57 with scale 100 gives 57, and
                    // level 7 with scale 9 gives 77.7, which floors to 77.
                    return (int)Math.Floor(level * 100D / scale);
                }
            }
            catch(Exception) {
                Android.Util.Log.Debug("Error", "Ensure you have BATTERY permission");
                // A bare throw rethrows the original exception with its stack trace intact.
                throw;
            }
        } 

        public int RemainingChargePercent => GetBatteryPercetage();

        public BatteryStat Status {
            get {
                try {
                     using (IntentFilter ifilter = new IntentFilter(Intent.ActionBatteryChanged)) {
                        using (Intent battery = Android.App.Application.Context.RegisterReceiver(null, ifilter)) {
                            int status = battery.GetIntExtra(BatteryManager.ExtraStatus, -1);
                            bool isCharging = status == (int)Android.OS.BatteryStatus.Charging || status == (int)Android.OS.BatteryStatus.Full;

                            int chargePlug = battery.GetIntExtra(BatteryManager.ExtraPlugged, -1);
                            bool usbCharge = chargePlug == (int)BatteryPlugged.Usb;
                            bool acCharge = chargePlug == (int)BatteryPlugged.Ac;
                            bool wirelessCharge = chargePlug == (int)BatteryPlugged.Wireless;

                            // This overwrites the status-based value with plug state alone, so any
                            // plugged device returns Charging, even when its status reports Full.
                            isCharging = usbCharge || acCharge || wirelessCharge;

                            if (isCharging) {
                                return BatteryStat.Charging;
                            }

                            // This is reached only when unplugged; status codes outside these four
                            // cases fall through to Unknown below.
                            switch (status) {
                                case (int)Android.OS.BatteryStatus.Charging:
                                    return BatteryStat.Charging;
                                case (int)Android.OS.BatteryStatus.Discharging:
                                    return BatteryStat.Discharging;
                                case (int)Android.OS.BatteryStatus.Full:
                                    return BatteryStat.Full;
                                case (int)Android.OS.BatteryStatus.NotCharging:
                                    return BatteryStat.NotCharging;
                            }
                        }

                    }
                } catch {
                    Android.Util.Log.Debug("", "Ensure you have android.permission.BATTERY_STATS");
                    throw;
                }
                return BatteryStat.Unknown;
            }
        }
    }
}
