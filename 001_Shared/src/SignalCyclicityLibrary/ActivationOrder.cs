/*
 * Finds, for each stride, the sample index where a channel's signal first rises above a threshold,
 * averages those indices per channel, and reports hamstring and gluteus onset per side as
 * CSV-style text. CalculateActivationOrderSync walks the channel lists in fixed order and stores
 * per-stride onset times on the Stride objects. It then hands the averages to
 * MakeTimeLineOfActivationOrderForCSV and TimingInMilliseconds. Both helpers read
 * SamplingFrequency, which the sync method sets first, so they depend on that call order. The
 * awaitable method only runs the sync one on the thread pool.
 */
using CalculationBase.X_UtilsLibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CalculationBase.SignalCyclicityLibrary
{
    public class ActivationOrder
    {
        /// <summary>
        /// Sets the milliseconds per sample used by both helpers; each call of
        /// CalculateActivationOrderSync overwrites it with its samplingFrequency argument.
        /// </summary>
        public int SamplingFrequency = 25;
        public int AbsoluteRelaxValue = 20;
        /// <summary>
        /// Holds gluteus onset minus hamstring onset in milliseconds for the first and second side;
        /// -1 marks a side without enough detections.
        /// </summary>
        public Tuple<double, double> ResultTimingGlutVsHams = new Tuple<double, double>(-1, -1);

        public async Task<Tuple<string, string>> CalculateActivationOrderAwaitable(List<List<Stride>> strides, int absoluteRelaxValue, int samplingFrequency = 25)
        {
            var stringTuple = new Tuple<string, string>("", "");

            // The lambda assigns the captured stringTuple, so the awaited result is whatever the
            // sync call returned.
            await Task.Run(() =>
            {
                stringTuple = CalculateActivationOrderSync(strides, absoluteRelaxValue, samplingFrequency);
            });

            return stringTuple;
        }

        public Tuple<string, string> CalculateActivationOrderSync(List<List<Stride>> strides, int absoluteRelaxValue, int samplingFrequency = 25)
        {

            // Must come before the helper calls below, which convert sample indices to
            // milliseconds with this value.
            this.SamplingFrequency = samplingFrequency;
            List<int> sideOne = new List<int>();
            List<int> sideTwo = new List<int>();

            List<int> sideOneGlutes = new List<int>();
            List<int> sideTwoGlutes = new List<int>();

            List<int> sideOneGlutesInMs = new List<int>();
            List<int> sideTwoGlutesInMs = new List<int>();

            List<int> sideOneHams = new List<int>();
            List<int> sideTwoHams = new List<int>();

            // f is the position in strides: positions 0 and 1 feed sideOne and sideTwo, 2 and 3
            // the Hams lists, and 4 and 5 the Glutes lists, with even positions going to the first
            // side. Lists after the sixth are passed over.
            int f = 0;
            foreach (var k in strides)
            {
                // Left quad
                if (f == 0)
                {
                    foreach (var j in k)
                    {
                        // Strides marked invalid or holding 8 or fewer samples are skipped, which
                        // also keeps the search windows below inside the sample list.
                        if (j.IsValidStride && j.Samples.Count > 8)
                        {
                            sideOneGlutesInMs.Add(j.LengthInMs);
                            // Searches from one third of the stride up to Count-3 for the first
                            // sample above absoluteRelaxValue. Only that first index is kept, and
                            // a stride with none adds nothing.
                            for (int i = j.Samples.Count / 3; i < j.Samples.Count - 2; i++)
                            {
                                if (j.Samples[i] > absoluteRelaxValue)
                                {
                                    sideOne.Add(i);
                                    break;
                                }
                            }
                        }
                    }
                }

                // Right quad
                else if (f == 1)
                {
                    foreach (var j in k)
                    {
                        if (j.IsValidStride && j.Samples.Count > 8)
                        {
                            sideTwoGlutesInMs.Add(j.LengthInMs);
                            // Same search as at position 0, but starting at the stride's midpoint.
                            for (int i = j.Samples.Count / 2; i < j.Samples.Count - 2; i++)
                            {
                                if (j.Samples[i] > absoluteRelaxValue)
                                {
                                    sideTwo.Add(i);
                                    break;
                                }
                            }
                        }
                    }
                }

                // Left hams
                else if (f == 2)
                {
                    foreach (var j in k)
                    {
                        if (j.IsValidStride && j.Samples.Count > 8)
                        {
                            // Looks only at the last eight samples minus the final two; with 20
                            // samples that is indices 12 to 17. The threshold here is the fixed
                            // 25, not absoluteRelaxValue.
                            for (int i = j.Samples.Count - 8; i < j.Samples.Count - 2; i++)
                            {
                                if (j.Samples[i] > 25)
                                {
                                    sideOneHams.Add(i);
                                    // Onset time from the stride start is the index times 1000
                                    // over the stride's MeasurementFrequency; for example, index
                                    // 12 at 25 Hz gives 480 ms.
                                    j.HamsActivationFromStartInMs = i * (1000 / j.MeasurementFrequency);
                                    break;
                                }
                            }
                        }
                    }

                }

                // Right hams
                else if (f == 3)
                {
                    foreach (var j in k)
                    {
                        if (j.IsValidStride && j.Samples.Count > 8)
                        {
                            for (int i = j.Samples.Count - 8; i < j.Samples.Count - 2; i++)
                            {
                                if (j.Samples[i] > 25)
                                {
                                    sideTwoHams.Add(i);
                                    j.HamsActivationFromStartInMs = i * (1000 / j.MeasurementFrequency);
                                    break;
                                }
                            }
                        }
                    }
                }

                // Left glutes
                else if (f == 4)
                {
                    foreach (var j in k)
                    {
                        if (j.IsValidStride && j.Samples.Count > 8)
                        {
                            for (int i = j.Samples.Count - 8; i < j.Samples.Count - 2; i++)
                            {
                                // Gluteus channels use the same tail window with a fixed threshold
                                // of 15 and store GluteusActivationFromStartInMs.
                                if (j.Samples[i] > 15)
                                {
                                    sideOneGlutes.Add(i);
                                    j.GluteusActivationFromStartInMs = i * (1000 / j.MeasurementFrequency);
                                    break;
                                }
                            }
                        }
                    }
                }

                // Right glutes
                else if (f == 5)
                {
                    foreach (var j in k)
                    {
                        if (j.IsValidStride && j.Samples.Count > 8)
                        {
                            for (int i = j.Samples.Count - 8; i < j.Samples.Count - 2; i++)
                            {
                                if (j.Samples[i] > 15)
                                {
                                    sideTwoGlutes.Add(i);
                                    j.GluteusActivationFromStartInMs = i * (1000 / j.MeasurementFrequency);
                                    break;
                                }
                            }
                        }
                    }
                }

                // Incremented for every list, so the branch chosen depends only on position.
                f++;
            }


            double avgSide1 = 0;
            double avgSide2 = 0;
            double avgSide1Hams = 0;
            double avgSide2Hams = 0;
            double avgSide1Glutes = 0;
            double avgSide2Glutes = 0;

            try
            {
                // An average is taken only from more than 20 detected onsets; otherwise the
                // channel gets -1, which the code below treats as missing.
                if (sideOne.Count > 20)
                {
                    avgSide1 = sideOne.Average();
                }
                else
                {
                    avgSide1 = -1;
                }
            }
            catch (Exception)
            {
                avgSide1 = -1;
            }

            try
            {
                if (sideTwo.Count > 20)
                {
                    avgSide2 = sideTwo.Average();
                }
                else
                {
                    avgSide2 = -1;
                }
            }
            catch (Exception)
            {
                avgSide2 = -1;
            }

            try
            {
                if (sideOneHams.Count > 20)
                {
                    avgSide1Hams = sideOneHams.Average();
                }
                else
                {
                    avgSide1Hams = -1;
                }
            }
            catch (Exception)
            {
                avgSide1Hams = -1;
            }

            try
            {
                if (sideTwoHams.Count > 20)
                {
                    avgSide2Hams = sideTwoHams.Average();
                }
                else
                {
                    avgSide2Hams = -1;
                }
            }
            catch (Exception)
            {
                avgSide2Hams = -1;
            }


            try
            {
                if (sideOneGlutes.Count > 20)
                {
                    avgSide1Glutes = sideOneGlutes.Average();
                }
                else
                {
                    avgSide1Glutes = -1;
                }
            }
            catch (Exception)
            {
                avgSide1Glutes = -1;
            }

            try
            {
                if (sideTwoGlutes.Count > 20)
                {
                    avgSide2Glutes = sideTwoGlutes.Average();
                }
                else
                {
                    avgSide2Glutes = -1;
                }
            }
            catch (Exception)
            {
                avgSide2Glutes = -1;
            }




            string retStringSide1 = MakeTimeLineOfActivationOrderForCSV("Left", avgSide1, avgSide1Hams, avgSide1Glutes);
            string retStringSide2 = MakeTimeLineOfActivationOrderForCSV("Right", avgSide2, avgSide2Hams, avgSide2Glutes);


            var tupleReturn = new Tuple<string, string>(retStringSide1, retStringSide2);

            // A side's difference is computed only when both its gluteus and hamstring averages
            // exist. For example, 14 minus 12.5 samples is 1.5 samples, which is 60 ms at 25 Hz.
            ResultTimingGlutVsHams = TimingInMilliseconds(avgSide1Glutes == -1 || avgSide1Hams == -1 ? -1 : (avgSide1Glutes - avgSide1Hams), avgSide2Glutes == -1 || avgSide2Hams == -1 ? -1 : (avgSide2Glutes - avgSide2Hams));
            return tupleReturn;
        }

        private Tuple<double, double> TimingInMilliseconds(double v1, double v2)
        {
            // Integer division: 25 Hz gives 40 ms per sample but 30 Hz gives 33, and a
            // SamplingFrequency of 0 throws DivideByZeroException.
            var SampleOscilationInMilliseconds = 1000 / SamplingFrequency;
            int msMuscleFirstA = -1;
            int msMuscleFirstB = -1;

            if (v1 != -1)
            {
                // Convert.ToInt32 rounds to the nearest integer, with halves going to the even
                // one.
                msMuscleFirstA = Convert.ToInt32(v1 * SampleOscilationInMilliseconds);
            }

            if (v2 != -1)
            {
                msMuscleFirstB = Convert.ToInt32(v2 * SampleOscilationInMilliseconds);
            }

            return new Tuple<double, double>(msMuscleFirstA, msMuscleFirstB);
        }

        //AO is activation order

        private string MakeTimeLineOfActivationOrderForCSV(string side, double d1, double d3, double d5)
        {

            var SampleOscilationInMilliseconds = 1000 / SamplingFrequency;

            // 9999 marks a muscle without an average, and it is printed as is in the line.
            int msMuscleFirst = 9999;
            int msMuscleThird = 9999;
            string actOrderOk = "";

            if (d3 != -1)
            {
                msMuscleFirst = Convert.ToInt32(d3 * SampleOscilationInMilliseconds);
            }

            if (d5 != -1)
            {
                msMuscleThird = Convert.ToInt32(d5 * SampleOscilationInMilliseconds);
            }


            // The verdict is OK when gluteus onset (from d5) comes less than 100 ms after
            // hamstring onset (from d3), or before it. For example, 492 ms hams and 560 ms glutes
            // differ by 68, giving OK.
            if (msMuscleThird - msMuscleFirst < 100)
            {
                actOrderOk = "OK AO.";
            }
            else
            {
                actOrderOk = "BAD AO.";
            }

            // Clears the verdict when either onset is missing, since the 9999 comparison above
            // means nothing then.
            if (msMuscleFirst == 9999 || msMuscleThird == 9999)
            {
                actOrderOk = "";
            }

            // Produces semicolon-separated fields, for example: Act. order;Left; Hams ; 492; ms
            // ;Glutes ; 560; ms;OK AO.
            return "Act. order;" + side + "; Hams ; " + msMuscleFirst + "; ms ;Glutes ; " + msMuscleThird + "; ms;" + actOrderOk;
        }

    }
}
