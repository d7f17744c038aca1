/*
 * Turns raw notification bytes into channel values, relays battery readings to subscribers through
 * events, and builds a command carrying the current local time. ParseMCell25HzData decodes the
 * first 16 bytes of a packet into eight little-endian 16-bit channels, sums them and raises
 * DataPackage. BatteryLevelInfo relays a value read elsewhere to BatteryLevelPackage. Both events
 * run synchronously on the caller's thread, and nothing happens when no handler is attached.
 */
using Android.Bluetooth;
using Android.Util;
using Java.Nio;
using System;

namespace TalvaRio.Framework.Bluetooth
{
    public class ByteParser
    {
        public delegate void DataPackageReadyHandler(int[] ChannelData, int MuscleLoadValue, int index, EventArgs e);
        public event DataPackageReadyHandler DataPackage;
        public delegate void BatteryLevelReadyHandler(BluetoothGatt Gatt, int MuscleLoadValue, EventArgs e);
        public event BatteryLevelReadyHandler BatteryLevelPackage;

        /// <summary>
        /// Packets of 16 bytes or more are decoded, and bytes past the sixteenth are ignored.
        /// Example: a first pair 0x10,0x50 reads as 0x5010 = 20496, and subtracting 20480 gives
        /// channel 0 = 16. The sum of all eight channels is passed as MuscleLoadValue, and the
        /// caller's index is passed on unchanged. Shorter packets beginning with 0x6F are only
        /// logged.
        /// </summary>
        internal void ParseMCell25HzData(byte[] receivedBytes, int index)
        {
            int sum = 0;
            if (receivedBytes.Length >= 16)
            {
                int[] adcValues = new int[8];
                short[] readValues = new short[receivedBytes.Length / 2];

                byte[] buff1 = { receivedBytes[0], receivedBytes[1] };
                byte[] buff2 = { receivedBytes[2], receivedBytes[3] };
                byte[] buff3 = { receivedBytes[4], receivedBytes[5] };
                byte[] buff4 = { receivedBytes[6], receivedBytes[7] };
                byte[] buff5 = { receivedBytes[8], receivedBytes[9] };
                byte[] buff6 = { receivedBytes[10], receivedBytes[11] };
                byte[] buff7 = { receivedBytes[12], receivedBytes[13] };
                byte[] buff8 = { receivedBytes[14], receivedBytes[15] };
                int val1 = bytesToShort(buff1) - 20480;
                int val2 = bytesToShort(buff2);
                int val3 = bytesToShort(buff3);
                int val4 = bytesToShort(buff4);
                int val5 = bytesToShort(buff5);
                int val6 = bytesToShort(buff6);
                int val7 = bytesToShort(buff7);
                int val8 = bytesToShort(buff8);
                adcValues[0] = val1;
                adcValues[1] = val2;
                adcValues[2] = val3;
                adcValues[3] = val4;
                adcValues[4] = val5;
                adcValues[5] = val6;
                adcValues[6] = val7;
                adcValues[7] = val8;
                foreach (int val in adcValues)
                {
                    sum += val;
                }

                if (DataPackage != null)
                {

                    DataPackage(adcValues, sum, index, new EventArgs());
                }
            } // start/lap marker
            else if (receivedBytes[0] == 0x6F)
            {
                string text = "lap marker!";
                Log.Debug("bluetooth", "MCell response: " + string.Join(";", receivedBytes));
            }
        }

        /// <summary>
        /// Reads bytes[0] as the low byte and bytes[1] as the high byte of a signed 16-bit value:
        /// {0x34,0x12} gives 4660, and {0xFF,0xFF} gives -1.
        /// </summary>
        public short bytesToShort(byte[] bytes)
        {
            return ByteBuffer.Wrap(bytes).Order(ByteOrder.LittleEndian).GetShort(0);
        }

        internal void BatteryLevelInfo(Java.Lang.Integer value, BluetoothGatt gatt)
        {
            // inform listener
            if (BatteryLevelPackage != null)
            {
                BatteryLevelPackage(gatt, value.IntValue(), new EventArgs());
            }
        }

        /// <summary>
        /// Encodes "rtc", the local time as ddMMyyyyHHmmss, "01" and a carriage return as 20 UTF-8
        /// bytes, and returns null if the encoding throws.
        /// </summary>
        internal byte[] GetRTCAsBytes()
        {
            byte[] RTCByte = { 0x72, 0x77, 0x72, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x0D };
            string rtcString = "rtc" + DateTime.Now.ToString("ddMMyyyyHHmmss") + "01\r";
            try
            {
                return ConvertStringToBytes(rtcString);
            }
            catch (Exception)
            { }
            return null;
        }
        public static byte[] ConvertStringToBytes(string strText)
        {
            System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
            Byte[] bytes = encoding.GetBytes(strText);
            return bytes;
        }
    }
}
