/*
 * Builds fixed 16-byte command packages for external sensor data. Each filled package starts with
 * the two command bytes 0x65 0x64 and a subcommand number, and packs its values little-endian in
 * the bytes that follow. Unused slots are filled with 0xFF, and the last byte is 0x0D. The static
 * arrays hold ready-made start and stop commands in the same carriage-return-terminated form.
 */
using System;
using System.Linq;
using System.Text;

namespace TalvaRio.Framework.Bluetooth
{
    public class MCellExtendedCommandParser
    {
        /// <summary>
        /// These are public static arrays shared by every caller, so writing into an element
        /// changes the command for all later sends.
        /// </summary>
        public static byte[] START_MEASUREMENT_WITH_STORING_ENABLED = { 0x6F, 0x6D, 0x36, 0x32, 0x36, 0x32, 0x30, 0x0D }; // converted from om62620
        public static byte[] STOP_MEASUREMENT_WITH_STORING_ENABLED = { 0x6F, 0x6D, 0x61, 0x0D }; // converted from oma



        /// <summary>
        /// Subcommand 1 places the heart rate in bytes 3-4 as a little-endian 16-bit value.
        /// Convert.ToInt16 rounds half to even, so 72.5 gives 72 and 73.5 gives 74, and it throws
        /// OverflowException outside -32768..32767. Example: a heart rate of 150 gives the bytes
        /// 0x96 0x00.
        /// </summary>
        public byte[] CreateBytePackageWithExternalData(double heartRate, int[] r_rInterval)
        {
            byte[] package = new byte[16];
            package[0] = 0x65;
            package[1] = 0x64;
            package[2] = 1;

            int intHeartRate = Convert.ToInt16(heartRate);
            int[] intR_RInterval = r_rInterval;

            byte[] hrByteArray = BitConverter.GetBytes(intHeartRate);

            // BitConverter follows the machine's byte order, so reversing on big-endian hosts
            // keeps the least significant byte first.
            if (!BitConverter.IsLittleEndian)
                Array.Reverse(hrByteArray);

            if (hrByteArray.Length >= 2)
            {
                package[3] = hrByteArray[0];
                package[4] = hrByteArray[1];
            }

            package[5] = 0xFF;
            package[6] = 0xFF;
            package[7] = 0xFF;
            package[8] = 0xFF;
            package[9] = 0xFF;
            package[10] = 0xFF;
            package[11] = 0xFF;
            package[12] = 0xFF;
            package[13] = 0xFF;
            package[14] = 0xFF;
            package[15] = 0x0D;

            return package;
        }

        public byte[] CreateBytePackageWithExternalData(double power, double cadence)
        {
            byte[] package = new byte[16];

            int intPower = Convert.ToInt16(power);
            int intCadence = Convert.ToInt16(cadence);

            return package;
        }

        /// <summary>
        /// Subcommand 3 places distance as an unsigned 32-bit integer in bytes 3-6 and speed as a
        /// 32-bit IEEE 754 float in bytes 7-10, both little-endian. A negative distance makes
        /// Convert.ToUInt32 throw, and so does an altitude outside the short range. Example: a
        /// distance of 1000 gives E8 03 00 00, and a speed of 1.0 gives 00 00 80 3F.
        /// </summary>
        public byte[] CreateBytePackageWithExternalData(double distance, double speed, double altitude)
        {
            byte[] package = new byte[16];

            uint intDistance = Convert.ToUInt32(distance);
            float floatSpeed = Convert.ToSingle(speed);
            short intAltitude = Convert.ToInt16(altitude);

            // command: ed
            // subcommand: 3
            package[0] = 0x65;
            package[1] = 0x64;
            package[2] = 3;

            // 4 byte field for distance
            byte[] distanceByteArray = BitConverter.GetBytes(intDistance);
            if (!BitConverter.IsLittleEndian)
                Array.Reverse(distanceByteArray);
            if (distanceByteArray.Length >= 4)
            {
                package[3] = distanceByteArray[0];
                package[4] = distanceByteArray[1];
                package[5] = distanceByteArray[2];
                package[6] = distanceByteArray[3];
            }

            // 4 byte field for speed
            byte[] speedByteArray = BitConverter.GetBytes(floatSpeed);
            if (!BitConverter.IsLittleEndian)
                Array.Reverse(speedByteArray);
            if (speedByteArray.Length >= 4)
            {
                package[7] = speedByteArray[0];
                package[8] = speedByteArray[1];
                package[9] = speedByteArray[2];
                package[10] = speedByteArray[3];
            }

            // empty fillers
            package[11] = 0xFF;
            package[12] = 0xFF;
            package[13] = 0xFF;
            package[14] = 0xFF;

            // padding
            package[15] = 0x0D;

            return package;
        }

        public byte[] CreateBytePackageWithExternalData(double latlon, bool isLatitude)
        {
            byte[] package = new byte[16];
            if (isLatitude)
            {
                double latitude = latlon;
            }
            else
            {
                double longitude = latlon;
            }
            return package;
        }

        public byte[] CreateBytePackageWithExternalData(double longitude)
        {
            byte[] package = new byte[16];
            return package;
        }

        public bool SendBytePackageToMCell(byte[] package)
        {
            return true;
        }
    }
}
