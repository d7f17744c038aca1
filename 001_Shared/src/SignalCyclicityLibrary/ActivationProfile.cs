/*
 * Measures, for each of up to six channel lists of strides, what percentage of each stride's
 * samples lie below a relax level. It reports the per-channel average over valid strides as text
 * and in Cyef. The async Calculate runs on the thread pool and calls the private Calculate per
 * channel, which writes AmountBelowRelaxLevel and AmountAboveRelaxLevel on each Stride before they
 * are averaged.
 */
using CalculationBase.X_UtilsLibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace CalculationBase.SignalCyclicityLibrary
{
    public class ActivationProfile
    {
        /// <summary>
        /// Fixed relax thresholds per muscle pair, applied to channels in the order quads, quads,
        /// hams, hams, glutes, glutes.
        /// </summary>
        public int RelaxThresholdQuads = 15;
        public int RelaxThresholdHams = 25;
        public int RelaxThresholdGlutes = 15;
        public double[] Cyef;

        public async Task<string> Calculate(List<List<Stride>> strides)
        {
            StringBuilder sb = new StringBuilder();

            await Task.Run(() =>
            {
                string[] strLbl = new string[] { "LQ", "RQ", "LH", "RH", "LG", "RG" };
                // Replaced on every call, so channels that are skipped keep 0.
                this.Cyef = new double[strLbl.Length];
                int[] arrayOfRelaxTresholds = new int[6] { this.RelaxThresholdQuads, this.RelaxThresholdQuads, this.RelaxThresholdHams, this.RelaxThresholdHams, this.RelaxThresholdGlutes, this.RelaxThresholdGlutes };
                double[] results = new double[6] { -1, -1, -1, -1, -1, -1 };

                int count = 0;
                foreach (var item in strides.Take(strLbl.Length))
                {
                    // Empty channel lists add no text line, but count still advances so labels and
                    // thresholds stay aligned with positions.
                    if (item.Count > 0)
                    {
                        this.Calculate(item, arrayOfRelaxTresholds[count]);

                        double avg = 0;
                        try
                        {
                            // Only valid strides enter the average; with none, Average throws and
                            // 0 is reported.
                            avg = Math.Round(item.Where(x => x.IsValidStride == true).Select(y => y.AmountBelowRelaxLevel).Average(), 1);
                        }
                        catch (Exception)
                        {
                            avg = 0;
                        }

                        Cyef[count] = avg;
                        results[count] = avg;

                        sb.AppendLine(strLbl[count] + ": " + avg + " %");
                    }

                    count++;
                }

                sb.AppendLine("-- ");

            });


            return sb.ToString();
        }


        // Returns average in percentage
        private double Calculate(List<Stride> strides, int relaxThreshold)
        {
            double totalDoubleValue = -1;
            List<double> averageInDouble = new List<double>();
            foreach (Stride stride in strides)
            {
                double countDoubleAbove = 0;
                double countDoubleBelow = 0;

                foreach (int sample in stride.Samples)
                {
                    // A sample counts as relaxed below the fixed threshold or below 15% of the
                    // stride's PeakAmplitude, whichever is higher. For example, threshold 25 with
                    // peak 200 makes the cutoff 30.
                    if (sample < relaxThreshold || sample < stride.PeakAmplitude * 0.15)
                    {
                        countDoubleBelow++;
                    }
                    else
                    {
                        countDoubleAbove++;
                    }
                }

                double averageDouble = -1;
                if (countDoubleBelow > 0 || countDoubleAbove > 0)
                {
                    // Example: 4 relaxed samples out of 10 give 40%, so AmountAboveRelaxLevel
                    // becomes 60. A stride without samples gets -1.
                    averageDouble = countDoubleBelow / (countDoubleBelow + countDoubleAbove) * 100;
                }

                averageInDouble.Add(averageDouble);
                stride.AmountBelowRelaxLevel = averageDouble;
                stride.AmountAboveRelaxLevel = 100 - averageDouble;
            }

            try
            {
                // Averages over all strides, valid or not; an empty list returns 0.
                if (averageInDouble.Count > 0)
                {
                    totalDoubleValue = averageInDouble.Average();
                }
                else
                {
                    totalDoubleValue = 0;
                }

            }
            catch
            {
                totalDoubleValue = 0;
            }

            return totalDoubleValue;

        }

    }
}
