/*
 * Static, process-wide state for live readings, averages and seconds-in-zone counters during a
 * recording. Any code can read or write it, and these members use no synchronization. Reset
 * restores most fields to their start values: -1 for readings, 0 for counters, and a zeroed
 * eight-slot R_R array.
 */
using System;

using Android.Runtime;
using TalvaRio.Framework;

namespace TalvaRio.Framework {
    public static class UIParams {
        /// <summary>
        /// Resets the values used for UI updates.
        /// </summary>
        public static void Reset() {
            // Reset leaves these unchanged: HR_PERCENTAGE_OF_MFT_UI, MUSCLELOAD_CHANNELS, RELAX,
            // MUSCLELOAD_SUM, HEARTRATE_SUM, ZONE_CURRENT, ZONE_TARGET, HR_ZONE_CURRENT and
            // HR_ZONE_TARGET.
            MUSCLELOAD_UI = -1;
            MA_UI = -1;
            HEARTRATE_UI = -1;
            POWER_UI = -1;
            SPEED_UI = -1;
            DISTANCE_UI = 0;
            DURATION_UI = 0;
            PERCENTAGE_OF_MFT_UI = -1;

            ALTITUDE = -1;
            LATITUDE = -1;
            LONGITUDE = -1;
            CADENCE = -1;
            // A new array replaces the reference, so code still holding the old array keeps its
            // old values.
            R_R = new int[8];

            MUSCLELOAD_AVG = -1;
            MA_AVG = -1;
            HEARTRATE_AVG = -1;
            POWER_AVG = -1;
            SPEED_AVG = -1;

            SECONDS_IN_ZONE1 = 0;
            SECONDS_IN_ZONE2 = 0;
            SECONDS_IN_ZONE3 = 0;
            SECONDS_IN_ZONE4 = 0;
            SECONDS_IN_ZONE5 = 0;
            SECONDS_IN_ZONET = 0;

            HR_SECONDS_IN_ZONE1 = 0;
            HR_SECONDS_IN_ZONE2 = 0;
            HR_SECONDS_IN_ZONE3 = 0;
            HR_SECONDS_IN_ZONE4 = 0;
            HR_SECONDS_IN_ZONE5 = 0;
            HR_SECONDS_IN_ZONET = 0;
            MEASUREMENT_ID = -1;

            // STARTTIME_UI is not reset here, it should only be initialized before the recording is to start.
        }

        /// <summary>
        /// This holds DateTime.MinValue until it is assigned.
        /// </summary>
        public static DateTime STARTTIME_UI;
        public static double MUSCLELOAD_UI = -1;
        public static double MA_UI = -1;
        public static double HEARTRATE_UI = -1;
        public static double POWER_UI = -1;
        public static double SPEED_UI = -1;
        public static double DISTANCE_UI = 0;
        public static int DURATION_UI = 0;
        public static double PERCENTAGE_OF_MFT_UI = -1;
        public static double HR_PERCENTAGE_OF_MFT_UI = -1;

        public static double ALTITUDE = -1;
        public static double LATITUDE = -1;
        public static double LONGITUDE = -1;
        public static int CADENCE = -1;
        public static int[] R_R = new int[8];
        /// <summary>
        /// Both arrays are null until assigned, so readers must handle null.
        /// </summary>
        public static int[] MUSCLELOAD_CHANNELS;
        public static int[] RELAX;

        public static double MUSCLELOAD_AVG = -1;
        public static double MA_AVG = -1;
        public static double HEARTRATE_AVG = -1;
        public static double POWER_AVG = -1;
        public static double SPEED_AVG = -1;

        public static double MUSCLELOAD_SUM = 0; //This is the sum of all muscle load data collected, it is used to calculate the AVG
        /// <summary>
        /// Like MUSCLELOAD_SUM, this sum is not cleared by Reset.
        /// </summary>
        public static double HEARTRATE_SUM = 0;

        public static int SECONDS_IN_ZONE1 = 0;
        public static int SECONDS_IN_ZONE2 = 0;
        public static int SECONDS_IN_ZONE3 = 0;
        public static int SECONDS_IN_ZONE4 = 0;
        public static int SECONDS_IN_ZONE5 = 0;
        public static int SECONDS_IN_ZONET = 0;
        public static int ZONE_CURRENT = 0;
        /// <summary>
        /// Targets start at -1, while current zones start at 0.
        /// </summary>
        public static int ZONE_TARGET = -1;

        public static int HR_SECONDS_IN_ZONE1 = 0;
        public static int HR_SECONDS_IN_ZONE2 = 0;
        public static int HR_SECONDS_IN_ZONE3 = 0;
        public static int HR_SECONDS_IN_ZONE4 = 0;
        public static int HR_SECONDS_IN_ZONE5 = 0;
        public static int HR_SECONDS_IN_ZONET = 0;
        public static int HR_ZONE_CURRENT = 0;
        public static int HR_ZONE_TARGET = -1;
        public static int MEASUREMENT_ID = -1;

    }
}
