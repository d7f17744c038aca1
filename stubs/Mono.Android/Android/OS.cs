// Stand-in for Mono.Android's Android.OS, Android.Graphics, Android.Util, Android.Runtime, Android.Manifest,
// Android.Resource (the framework's own layouts, ids and strings) and the few Android.Hardware,
// Android.Locations, Android.Media and Android.Icu members ErgoMobile names. This phone has no sensors,
// no vibrator, no speaker and no battery broadcast; those members do nothing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using StandIn;

namespace Android.OS
{
    public sealed class Bundle : Java.Lang.Object
    {
    }

    public abstract class CountDownTimer : Java.Lang.Object
    {
        readonly long millisInFuture;
        readonly long countDownInterval;
        DateTime stopTime;
        int run;

        protected CountDownTimer(long millisInFuture, long countDownInterval)
        {
            this.millisInFuture = millisInFuture;
            this.countDownInterval = countDownInterval;
        }

        public abstract void OnFinish();

        public abstract void OnTick(long millisUntilFinished);

        public CountDownTimer Start()
        {
            stopTime = DateTime.UtcNow.AddMilliseconds(millisInFuture);
            int started = ++run;
            Device.Post(() => Step(started));
            return this;
        }

        public void Cancel() => run++;

        void Step(int started)
        {
            if (started != run) return;
            long left = (long)(stopTime - DateTime.UtcNow).TotalMilliseconds;
            if (left <= 0)
            {
                run++;
                OnFinish();
                return;
            }
            OnTick(left);
            Device.PostDelayed(Math.Min(left, countDownInterval), () => Step(started));
        }
    }

    public static class Environment
    {
        public static string DirectoryDocuments => "Documents";

        public static Java.IO.File DataDirectory => new Java.IO.File("/data");

        public static Java.IO.File GetExternalStoragePublicDirectory(string type) =>
            new Java.IO.File(System.Environment.GetEnvironmentVariable("EXTERNAL_STORAGE")
                ?? Path.Combine(System.Environment.GetEnvironmentVariable("HOME") ?? ".", "sdcard"), type);
    }

    public class StatFs : Java.Lang.Object
    {
        readonly DriveInfo drive;

        public StatFs(string path) { drive = new DriveInfo(Path.GetPathRoot(Path.GetFullPath(path))); }

        /// <summary>
        /// Fixed at 4096 bytes, whereas Android's StatFs reports the file system's real block size.
        /// Free space still comes from the drive.
        /// </summary>
        public long BlockSizeLong => 4096;
        public long AvailableBlocksLong => drive.AvailableFreeSpace / BlockSizeLong;
    }

    public static class BatteryManager
    {
        public const string ExtraLevel = "level";
        public const string ExtraScale = "scale";
        public const string ExtraStatus = "status";
        public const string ExtraPlugged = "plugged";
    }

    public enum BatteryStatus
    {
        Unknown = 1,
        Charging = 2,
        Discharging = 3,
        NotCharging = 4,
        Full = 5,
    }

    public enum BatteryPlugged
    {
        Ac = 1,
        Usb = 2,
        Wireless = 4,
    }

    public class Vibrator : Java.Lang.Object
    {
        public bool HasVibrator => false;
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        static readonly Dictionary<uint, string> names = new Dictionary<uint, string>
        {
            [0xFF008000] = "Green", [0xFFFFFF00] = "Yellow", [0xFFFF0000] = "Red", [0xFF90EE90] = "LightGreen",
        };

        readonly uint argb;

        Color(uint argb) { this.argb = argb; }

        public static Color Green => new Color(0xFF008000);
        public static Color Yellow => new Color(0xFFFFFF00);
        public static Color Red => new Color(0xFFFF0000);
        public static Color LightGreen => new Color(0xFF90EE90);

        /// <summary>#RRGGBB or #AARRGGBB, as Android parses it.</summary>
        public static Color ParseColor(string colorString)
        {
            // Colour names such as "red", which Android's parseColor accepts, throw
            // FormatException here. Hex with other than six or eight digits is taken as raw ARGB
            // here, while Android rejects it.
            uint value = uint.Parse(colorString.TrimStart('#'), NumberStyles.HexNumber);
            return new Color(colorString.Length == 7 ? value | 0xFF000000 : value);
        }

        public override string ToString() => names.TryGetValue(argb, out var name) ? name : "#" + argb.ToString("X8");
    }
}

namespace Android.Util
{
    public static class Log
    {
        public static int Debug(string tag, string msg) => Write("D", tag, msg);

        public static int Error(string tag, string msg) => Write("E", tag, msg);

        static int Write(string level, string tag, string msg)
        {
            Console.Error.WriteLine(level + "/" + tag + ": " + msg);
            return msg?.Length ?? 0;
        }
    }

    public class SparseBooleanArray : Java.Lang.Object
    {
        readonly List<KeyValuePair<int, bool>> items;

        internal SparseBooleanArray(IEnumerable<KeyValuePair<int, bool>> items) { this.items = items.ToList(); }

        public int Size() => items.Count;

        public int KeyAt(int index) => items[index].Key;

        public bool ValueAt(int index) => items[index].Value;
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }
}

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
            public const string BodySensors = "android.permission.BODY_SENSORS";
            public const string Camera = "android.permission.CAMERA";
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string RecordAudio = "android.permission.RECORD_AUDIO";
            public const string Vibrate = "android.permission.VIBRATE";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }

    /// <summary>The framework's own resources the app names (android.R).</summary>
    public static class Resource
    {
        public static class Drawable
        {
            public const int IcDialogInfo = 17301659;
        }

        public static class Id
        {
            public const int List = 16908298;
            public const int Text1 = 16908308;

            internal static readonly Dictionary<int, string> Names = new Dictionary<int, string>
            {
                [List] = "list", [Text1] = "text1",
            };
        }

        public static class Layout
        {
            public const int SimpleListItem1 = 17367043;
            public const int SimpleListItemChecked = 17367045;

            internal static View Build(int resource, Context context) => resource switch
            {
                SimpleListItem1 => new TextView(context) { Id = Id.Text1 },
                SimpleListItemChecked => new CheckedTextView(context) { Id = Id.Text1 },
                _ => null,
            };
        }

        public static class String
        {
            public const int No = 17039369;
            public const int Yes = 17039379;

            internal static string Text(int id) => id == Yes ? "Yes" : id == No ? "No" : id.ToString();
        }
    }
}

namespace Android.Hardware
{
    public enum SensorType
    {
        HeartRate = 21,
    }

    public enum SensorDelay
    {
        Normal = 3,
    }

    public enum SensorStatus
    {
    }

    public class Sensor : Java.Lang.Object
    {
    }

    public class SensorEvent : Java.Lang.Object
    {
        public IList<float> Values { get; } = new List<float>();
    }

    public interface ISensorEventListener
    {
        void OnAccuracyChanged(Sensor sensor, SensorStatus accuracy);

        void OnSensorChanged(SensorEvent e);
    }

    public class SensorManager : Java.Lang.Object
    {
        public Sensor GetDefaultSensor(SensorType type) => null;

        public bool RegisterListener(ISensorEventListener listener, Sensor sensor, SensorDelay samplingPeriodUs) => false;

        public void UnregisterListener(ISensorEventListener listener) { }
    }
}

namespace Android.Locations
{
    public enum Availability
    {
    }

    public class Address : Java.Lang.Object
    {
        readonly List<string> lines = new List<string>();

        public int MaxAddressLineIndex => lines.Count - 1;

        public string GetAddressLine(int index) => lines[index];
    }
}

namespace Android.Media
{
    public enum Stream
    {
        Music = 3,
    }

    public enum Tone
    {
        CdmaAbbrReorder = 96,
        CdmaAbbrAlert = 97,
    }

    public class ToneGenerator : Java.Lang.Object
    {
        public ToneGenerator(Stream streamType, int volume) { }

        public bool StartTone(Tone toneType, int durationMs) => false;
    }
}

namespace Android.Icu.Text
{
    public class DecimalFormat : Java.Lang.Object
    {
        readonly string pattern;

        public DecimalFormat(string pattern) { this.pattern = pattern; }

        /// <summary>
        /// Uses .NET custom format strings with the invariant culture. ICU instead uses the default
        /// locale's symbols and rounds halves to even, so 0.125 with "0.00" gives 0.13 here but
        /// 0.12 on Android.
        /// </summary>
        public string Format(double number) => number.ToString(pattern, CultureInfo.InvariantCulture);
    }
}
