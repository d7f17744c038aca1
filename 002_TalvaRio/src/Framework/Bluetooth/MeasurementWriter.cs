/*
 * Holds a private exercise string and has only an empty constructor.
 */
using Android.Bluetooth;
using Android.Util;
using Java.Util;

namespace TalvaRio.Framework.Bluetooth
{
    public class MeasurementWriter
    {
        private string exercise;

        public MeasurementWriter() { }
    }
}
