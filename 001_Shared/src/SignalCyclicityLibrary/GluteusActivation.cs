/*
 * Compares each channel's mean signal at the start and end of each stride with its mean in the
 * middle. From the hamstring and gluteus means it derives a gluteus/hamstring balance, a gluteus
 * edge-to-middle ratio and a combined gluteus activation percentage per side. The async Calculate
 * first calls the per-channel Calculate, which writes both means onto every Stride, and then
 * averages them over valid strides. Text goes to the returned string and to GlutaLString and
 * GlutaRString; numbers go to Results.
 */
using CalculationBase.X_UtilsLibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace CalculationBase.SignalCyclicityLibrary
{
    public class GluteusActivation
    {
        public double GlutaL;
        public double GlutaR;
        public string GlutaLString = "";
        public string GlutaRString = "";

        /// <summary>
        /// Filled in order: left and right G/H balance, left and right gluteus ratio, then left and
        /// right activation percentage.
        /// </summary>
        public double[] Results = new double[6];




        public async Task<string> Calculate(List<List<Stride>> strides)
        {
            StringBuilder sb = new StringBuilder();

            // Indices 2 to 5 are read below, so fewer than six channel lists only produce the
            // message.
            if (strides.Count >= 6)
            {
                await Task.Run(() =>
                {
                    string[] strLbl = new string[] { "LQ", "RQ", "LH", "RH", "LG", "RG" };
                    double[] arrayOfAverages = new double[6] { -1, -1, -1, -1, -1, -1 };
                    double[] arrayOfAverages2 = new double[6] { -1, -1, -1, -1, -1, -1 };

                    int count = 0;
                    foreach (var item in strides.Take(strLbl.Length))
                    {
                        this.Calculate(item, strLbl[count]);

                        double avg = 0;
                        double avg2 = 0;
                        // If a channel has no valid strides, Average throws and both means stay 0.
                        try
                        {
                            avg = Math.Round(item.Where(x => x.IsValidStride == true).Select(y => y.AverageActivityOfIntendedActivityPeriod).Average(), 1);
                            avg2 = Math.Round(item.Where(x => x.IsValidStride == true).Select(y => y.AverageActivityOfNonIntendedActivityPeriod).Average(), 1);
                        }
                        catch
                        {

                        }
                        arrayOfAverages[count] = avg;
                        arrayOfAverages2[count] = avg2;

                        sb.AppendLine(strLbl[count] + ": " + avg + "µV");
                        count++;
                    }

                    sb.AppendLine("-- ");

                    // Gluteus share of the hamstring plus gluteus edge means: position 4 over 2
                    // plus 4, and 5 over 3 plus 5. For example, hams 40 and glutes 20 give 0.33.
                    // Double division yields NaN rather than an exception when both are 0.
                    var GBalanceL = Math.Round(((arrayOfAverages[4]) / (arrayOfAverages[2] + arrayOfAverages[4])), 2);
                    var GBalanceR = Math.Round(((arrayOfAverages[5]) / (arrayOfAverages[3] + arrayOfAverages[5])), 2);

                    sb.AppendLine("Left G/H: " + GBalanceL);
                    sb.AppendLine("Right G/H: " + GBalanceR);
                    sb.AppendLine("-- ");

                    // Gluteus edge mean over gluteus middle mean; for example, 20 over 10 gives 2.
                    double GlutaActL = Math.Round((arrayOfAverages[4] / arrayOfAverages2[4]), 2);
                    double GlutaActR = Math.Round((arrayOfAverages[5] / arrayOfAverages2[5]), 2);

                    sb.AppendLine("Left G act / G pas: " + GlutaActL);
                    sb.AppendLine("Right G act /G pas: " + GlutaActR);
                    sb.AppendLine("-- ");

                    // Continuing the example: 0.33 * 0.5 * 2 * 100 = 33 %.
                    double percGL = GBalanceL * 0.5 * GlutaActL * 100;
                    double percGR = GBalanceR * 0.5 * GlutaActR * 100;

                    string left = "Gluteus activation left: " + percGL + " %";
                    string right = "Gluteus activation right:: " + (GBalanceR * 0.5 * GlutaActR * 100) + " %";

                    this.GlutaLString = left;
                    this.GlutaRString = right;

                    sb.AppendLine(left);
                    sb.AppendLine(right);

                    Results[0] = GBalanceL;
                    Results[1] = GBalanceR;
                    Results[2] = GlutaActL;
                    Results[3] = GlutaActR;
                    Results[4] = percGL;
                    Results[5] = percGR;
                });
            }
            else
            {
                sb.AppendLine("No Gluteus channel found!");
            }

            return sb.ToString();
        }

        public void Calculate(List<Stride> strides, string muscleName)
        {
            double intendedActivityStart = 0;
            double intendedActivityEnd = 0;

            // Later checks override earlier ones, so a label is classed by the last of H, G and Q
            // it contains.
            if (muscleName.Contains("H"))
            {
                intendedActivityStart = 0.3;
                intendedActivityEnd = 0.3;
            }
            if (muscleName.Contains("G"))
            {
                intendedActivityStart = 0.15;
                intendedActivityEnd = 0.2;
            }
            if (muscleName.Contains("Q"))
            {
                intendedActivityStart = 0.2;
                intendedActivityEnd = 0.15;
            }

            foreach (var item in strides)
            {
                List<int> middle = new List<int>();
                List<int> startStop = new List<int>();

                if (item.Samples != null && item.Samples.Count > 0)
                {
                    for (int i = 0; i < item.Samples.Count; i++)
                    {
                        // intendedActivityEnd sets the leading fraction and intendedActivityStart
                        // the trailing one. A quad stride of 20 samples puts indices 0-2 and 17-19
                        // in startStop and 3-16 in middle.
                        if (i < item.Samples.Count * (intendedActivityEnd) || i > item.Samples.Count - item.Samples.Count * (intendedActivityStart))
                        {
                            startStop.Add(item.Samples[i]);
                        }
                        else
                        {
                            middle.Add(item.Samples[i]);
                        }
                    }
                    // The edge samples feed AverageActivityOfIntendedActivityPeriod and the middle
                    // ones feed AverageActivityOfNonIntendedActivityPeriod.
                    item.AverageActivityOfIntendedActivityPeriod = startStop.Average();
                    item.AverageActivityOfNonIntendedActivityPeriod = middle.Average();
                }
            }
        }
    }
}
