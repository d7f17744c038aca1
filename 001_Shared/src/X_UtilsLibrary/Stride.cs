/*
 * Holds the measurements of one stride on one muscle channel, filled in by Strider when it cuts a
 * quad channel and copies each range onto the hamstring and glute channels. The constructor sets
 * every index, length, amplitude, amount and duration to -1, so a value still at -1 reads as not
 * computed. It starts with empty sample lists and marks the stride valid until Strider's checks
 * decide.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace CalculationBase.X_UtilsLibrary
{
    public class Stride
    {
        public static double JITTER = 0.1;

        /// <summary>
        /// Inclusive positions in the whole channel: Strider takes samples from start through end,
        /// so a stride holds end - start + 1 samples.
        /// </summary>
        public int AbsoluteStartIndex;
        public int AbsoluteEndIndex;
        /// <summary>
        /// Copied from ContactPhaseIndexesInSamples, so these are positions inside Samples, not in
        /// the channel; the end stays -1 when that list has two or fewer entries.
        /// </summary>
        public int ContactStartIndex;
        public int ContactEndIndex;

        public bool IsOnePeakStride;
        public bool IsTwoPeakStride;
        public bool IsMultiStride;

        public double AverageAmplitude;
        public double PeakAmplitude;
        public double RelaxLevelAmplitude;

        public double AmountAboveRelaxLevel;
        public double AmountAtContactPage;
        public double AmountAtSwingPhase;

        public double ContactDuration;

        public List<int> Samples;
        public List<int> NormalizedSamples;

        /// <summary>
        /// Relative to Samples; Strider builds it from the stride's last two positions followed by
        /// 0 upward, e.g. [18, 19, 0, 1, 2] for a 20-sample stride.
        /// </summary>
        public List<int> ContactPhaseIndexesInSamples;
        public List<int> SwingPhaseIndexesInSamples;

        public int HamsActivationFromStartInMs;
        public int GluteusActivationFromStartInMs;

        public double AverageActivityOfIntendedActivityPeriod; // majorly extracted from the quads
        public double AverageActivityOfNonIntendedActivityPeriod; // from the same indexes, but from the complement muscle

        public int MeasurementFrequency { get; private set; }
        public int RunningCount { get; private set; }
        public string MuscleName { get; set; }
        public TimeSpan AbsoluteStartTime { get; set; }
        public int LengthInSamples { get; set; }
        public int LengthInMs { get; set; }
        public double AmountBelowRelaxLevel { get; set; }

        public bool IsValidStride;

        public Stride(int measFreq, string muscleName, int runningCount)
        {
            AbsoluteStartTime = new TimeSpan(); // sets the time to 0, in ms
            IsValidStride = true;
            MeasurementFrequency = measFreq;
            MuscleName = muscleName;
            RunningCount = runningCount;
            Samples = new List<int>();
            ContactPhaseIndexesInSamples = new List<int>();
            SwingPhaseIndexesInSamples = new List<int>();
            NormalizedSamples = new List<int>();
            AbsoluteStartIndex = AbsoluteEndIndex =
                ContactStartIndex = ContactEndIndex = -1;

            IsOnePeakStride =
                IsMultiStride =
                IsTwoPeakStride = false;

            LengthInSamples = LengthInMs = -1;

            AverageAmplitude =
                PeakAmplitude =
                RelaxLevelAmplitude = -1;

            AmountBelowRelaxLevel =
                AmountAboveRelaxLevel = -1;

            AmountAtContactPage =
                AmountAtSwingPhase =
                ContactDuration = -1;

            HamsActivationFromStartInMs =
                GluteusActivationFromStartInMs = -1;

            AverageActivityOfIntendedActivityPeriod = -1;
            AverageActivityOfNonIntendedActivityPeriod = -1;
        }
    }
}
