/*
 * Adds up each column of a list of integer rows, optionally over a window of rows, and can turn
 * the column sums into percentages of their grand total. The two shorter overloads forward to the
 * five-argument one, and the first passes -1 for both bounds so every row is summed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalculationBase.BalanceLibrary
{
    public class Distribution
    {
        public List<double> GetDistribution(List<int[]> data, bool getPercentualValues)
        {
            return GetDistribution(data, -1, -1, getPercentualValues, true);
        }

        public List<double> GetDistribution(List<int[]> data, int first, int last, bool getPercentualValues)
        {
            return GetDistribution(data, first, last, getPercentualValues, false);
        }


        /// <summary>
        /// The output has one slot per entry of the first row, so data must hold at least one row.
        /// </summary>
        public List<double> GetDistribution(List<int[]> data, int first, int last, bool getPercentualValues, bool parseACC)
        {
            List<double> distributionOut = new List<double>();

            foreach (var item in data[0])
            {
                distributionOut.Add(0);
            }

            // Rows are removed from this copy, so the caller's list keeps all its rows.
            List<int[]> tempData = new List<int[]>(data);
            // The window keeps rows first through last-1. With 10 rows, first 2 and last 5, rows
            // 0-1 are removed and then everything from position 3 on, leaving rows 2, 3 and 4.
            if (first > -1 && last > first)
            {
                tempData.RemoveRange(0, first);
                if (last - first < tempData.Count)
                {
                    tempData.RemoveRange(last - first, tempData.Count - (last - first));
                }
            }

            foreach (var item in tempData)
            {
                for (int i = 0; i < item.Length; i++)
                {
                    distributionOut[i] = distributionOut[i] + item[i];
                }
            }

            // Convert to percentual values
            if (getPercentualValues == true)
            {
                double value = distributionOut.Sum();
                for (int i = 0; i < distributionOut.Count; i++)
                {
                    // Example: sums 30 and 10 give a total of 40 and become 75 and 25.
                    distributionOut[i] = distributionOut[i] / value * 100;
                    distributionOut[i] = Math.Round(distributionOut[i], 1);
                }
            }

            //remove sens
            if(distributionOut.Count > 8)
            {
                try
                {
                    // Drops entries 8 to 10. With fewer than 11 entries RemoveRange throws, and
                    // the empty catch returns the list unchanged.
                    distributionOut.RemoveRange(8, 3);
                }
                catch (Exception)
                {
                }
            }
            return distributionOut;
        }

    }
}
