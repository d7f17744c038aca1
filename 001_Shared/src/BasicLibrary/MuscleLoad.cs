using System;
using System.Collections.Generic;
using System.Linq;

namespace CalculationBase.BasicLibrary
{
    /// <summary>
    /// if a given muscle can cope with the load over time is a question that normally springs to the minds of professionals working with sports training and rehabilitation.
    /// Muscle Load / PeakNormTorque over time
    /// If the muscle load reaches minus 1 over car ridetime, it should be resting and recovering afterwards.
    /// Torque calculations are normalized against the participant PeakNormTorque average previously tested.
    /// The calculation is executed AvgPowEn (average power output measured in μV)
    /// </summary>
    public class MuscleLoad
    {
        /// <summary>
        /// MuscleLoad Constructor
        /// </summary>
        public MuscleLoad()
        {

        }

        /// <summary>
        /// Takes horizontal row of sampled data and calculates average power output [μV]
        /// </summary>
        /// <param name="samplingFrequency">Sampling frequency of device</param>
        /// <param name="amountOfChannels">Amount of channels</param>
        /// <param name="data">Horizontal row with every samples of this cycle</param>
        /// <returns>Average power output of muscles [μV]</returns>
        public Dictionary<string, double> CalculateAvgMedMaxMinAsDictionaryWhereSamplesAreHorizontal(int samplingFrequency, int amountOfChannels, List<int[]> data)
        {
            // Callers read the results by these six fixed keys.
            Dictionary<string, double> dic = new Dictionary<string, double>();

            double value;

            List<int> verticalData = new List<int>();
            List<int> verticalDataOfA = new List<int>();

            int count = 0;
            // Each row is summed across all its channels. The statistics below are over these
            // per-sample totals, so row {3, 4, 5} contributes 12.
            foreach (int[] item in data) // create vertical rows
            {
                int sum = item.Sum();
                verticalData.Add(sum);
                count++;
            }

            // Sums only channels 0 to 3 of each row. The list stays empty with no rows or with
            // fewer than four channels, and AverageAsMaMin then becomes -1.
            if (data.Count > 0 && data[0].Length >= 4)
            {
                foreach (var item in data)
                {
                    int sum = 0;
                    for (int i = 0; i < item.Length; i++)
                    {
                        if (i < 4)
                        {
                            sum = sum + item[i];
                        }
                    }
                    verticalDataOfA.Add(sum);
                    count++;
                }
            }

            // calculate average
            value = CalculateAverage(samplingFrequency, amountOfChannels, verticalData);
            dic.Add("Average", value);

            // calculate median
            value = CalculateMedian(samplingFrequency, amountOfChannels, verticalData);
            dic.Add("Median", value); 

            // calculate Max
            value = CalculateMax(samplingFrequency, amountOfChannels, verticalData);
            dic.Add("Max", value);

            // calculate Min
            value = CalculateMin(samplingFrequency, amountOfChannels, verticalData);
            dic.Add("Min", value);

            // calculate Total
            value = CalculateTotalMuscleLoad(samplingFrequency, amountOfChannels, verticalData);
            dic.Add("Total Muscle Load", value);

            //calculate asMaMin
            value = CalculateAverageAsMaMin(samplingFrequency, amountOfChannels, verticalDataOfA);
            dic.Add("AverageAsMaMin", value);

            return dic;
        }

        /// <summary>
        /// Takes horizontal row of sampled data and calculates average power output [μV]
        /// </summary>
        /// <param name="samplingFrequency">Sampling frequency of device</param>
        /// <param name="amountOfChannels">Amount of channels</param>
        /// <param name="data">Horizontal row with every samples of this cycle</param>
        /// <returns>Average power output of muscles [μV]</returns>
        private double CalculateAverageAsMaMin(int samplingFrequency, int amountOfChannels, List<int> verticalData)
        {

            if (verticalData.Count > 0)
            {
                // Scales the four-channel average by 0.6. An average of 50 gives 30.0.
                return Math.Round(verticalData.Average() * 0.6, 1);
            }
            else
            {
                return -1;
            }
        }


        /// <summary>
        /// Each matched name reads a fixed position, not the position i of the matching name: left
        /// quad 0, right quad 1, left hams 2, right hams 3. A matched name needs horizontalData to
        /// have at least 4 entries. Missing names contribute 0. Values 10, 20, 30 and 40 give 60.0.
        /// </summary>
        public double CalculateAverageAsMaMinV2RealTime(int samplingFrequency, int amountOfChannels, string[] channelNames, int[] horizontalData)
        {
            double leftQuad = 0, rightQuad = 0, leftHams = 0, rightHams = 0;

            // An empty sample array returns -1 even when the names match.
            if (horizontalData.Length > 0)
            {
                for (int i = 0; i < channelNames.Length; i++)
                {

                    // ToLower makes the match case-insensitive, and Contains also accepts longer
                    // names.
                    if (channelNames[i].ToLower().Contains("left quad"))
                    {
                        leftQuad = horizontalData[0];
                    }

                    if (channelNames[i].ToLower().Contains("left hams"))
                    {
                        leftHams = horizontalData[2];
                    }

                    if (channelNames[i].ToLower().Contains("right quad"))
                    {
                        rightQuad = horizontalData[1];
                    }

                    if (channelNames[i].ToLower().Contains("right hams"))
                    {
                        rightHams = horizontalData[3];
                    }
                }

                double v = Math.Round(((leftQuad + rightQuad + leftHams + rightHams) * 0.6), 1);

                return v;

            }
            else
            {
                return -1;
            }
        }
        /// <summary>
        /// Takes horizontal row of sampled data and calculates total power output [μV]
        /// </summary>
        /// <param name="samplingFrequency">Sampling frequency of device</param>
        /// <param name="amountOfChannels">Amount of channels</param>
        /// <param name="data">Horizontal row with every samples of this cycle</param>
        /// <returns>Total power output of muscles [μV]</returns>
        private double CalculateTotalMuscleLoad(int samplingFrequency, int amountOfChannels, List<int> verticalData)
        {
            if (verticalData.Count > 0)
            {
                // Enumerable.Sum on int is checked, so a total beyond int.MaxValue throws
                // OverflowException.
                return Math.Round((double)verticalData.Sum() * 1, 1);
            }
            else
            {
                return -1;
            }
        }



        /// <summary>
        /// Takes horizontal row of sampled data and calculates min power output [μV]
        /// </summary>
        /// <param name="samplingFrequency">Sampling frequency of device</param>
        /// <param name="amountOfChannels">Amount of channels</param>
        /// <param name="data">Horizontal row with every samples of this cycle</param>
        /// <returns>Min power output of muscles [μV]</returns>
        private double CalculateMin(int samplingFrequency, int amountOfChannels, List<int> verticalData)
        {
            if (verticalData.Count > 0)
            {
                return Math.Round((double)verticalData.Min() * 1, 1);
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Takes horizontal row of sampled data and calculates max power output [μV]
        /// </summary>
        /// <param name="samplingFrequency">Sampling frequency of device</param>
        /// <param name="amountOfChannels">Amount of channels</param>
        /// <param name="data">Horizontal row with every samples of this cycle</param>
        /// <returns>Max power output of muscles [μV]</returns>
        private double CalculateMax(int samplingFrequency, int amountOfChannels, List<int> verticalData)
        {
            if (verticalData.Count > 0)
            {
                return Math.Round((double)verticalData.Max() * 1, 1);
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Takes horizontal row of sampled data and calculates median power output [μV]
        /// </summary>
        /// <param name="samplingFrequency">Sampling frequency of device</param>
        /// <param name="amountOfChannels">Amount of channels</param>
        /// <param name="data">Horizontal row with every samples of this cycle</param>
        /// <returns>Median power output of muscles [μV]</returns>
        private double CalculateMedian(int samplingFrequency, int amountOfChannels, List<int> verticalData)
        {
            // -1 marks "no samples", like the other statistics here. GetMedian would return 0
            // instead.
            if (verticalData.Count == 0)
            {
                return -1;
            }
            return Math.Round(GetMedian(verticalData.ToArray()) * 1, 1);
        }

        /// <summary>
        /// Takes horizontal row of sampled data and calculates average power output [μV]
        /// </summary>
        /// <param name="samplingFrequency">Sampling frequency of device</param>
        /// <param name="amountOfChannels">Amount of channels</param>
        /// <param name="data">Horizontal row with every samples of this cycle</param>
        /// <returns>Average power output of muscles [μV]</returns>
        private double CalculateAverage(int samplingFrequency, int amountOfChannels, List<int> verticalData)
        {
            if (verticalData.Count == 0)
            {
                return -1;
            }
            return Math.Round(verticalData.Average() * 1, 1);
        }

        /// <summary>
        /// Taken from http://www.dotnetperls.com/median
        /// </summary>
        /// <param name="sourceNumbers"></param>
        /// <returns></returns>
        private static double GetMedian(int[] sourceNumbers)
        {
            // Function for median. Parameter is a sorted array of integers.
            if (sourceNumbers == null || sourceNumbers.Length == 0)
                return 0;

            //
            // Make sure the list is sorted.
            //
            int[] sortedPNumbers = (int[])sourceNumbers.Clone();
            sourceNumbers.CopyTo(sortedPNumbers, 0);
            // Sorts the clone, so the caller's array keeps its order.
            Array.Sort(sortedPNumbers);

            //
            // Get the median.
            //
            int size = sortedPNumbers.Length;
            int mid = size / 2;
            // An even count averages the two middle values, so {1, 3, 5, 7} gives 4. An odd count
            // takes the middle value, so {5, 1, 3} gives 3.
            if (size % 2 == 0)
                return (Convert.ToDouble(sortedPNumbers[mid]) + Convert.ToDouble(sortedPNumbers[mid - 1])) / 2;
            else
                return Convert.ToDouble(sortedPNumbers[mid]);
        }

    }

}
