/*
 * Splits the combined sum of two chosen columns of a list of integer rows into each column's
 * share, as fractions or, when isPercentual is true, as percentages.
 */
using CalculationBase.BasicLibrary;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalculationBase.BalanceLibrary
{
    public class MuscleGroupBalance
    {


        public List<double> Calculate(int firstChannelIndex, int secondChannelIndex, List<int[]> data, bool isPercentual)
        {
            // Returned unchanged as {-1, -1} when either index is not below the first row's
            // length.
            List<double> result = new List<double>(2) { -1, -1 };

            List<int> p = new List<int>();
            List<int> d = new List<int>();

            if (data[0].Length > firstChannelIndex && data[0].Length > secondChannelIndex)
            {
                foreach (var item in data)
                {
                    int num1 = item[firstChannelIndex];
                    int num2 = item[secondChannelIndex];

                    p.Add(num1);
                    d.Add(num2);
                }

                // Example: column sums 30 and 10 give 0.75 and 0.25, or 75 and 25 as percentages.
                double calc = Convert.ToDouble(p.Sum()) / Convert.ToDouble(p.Sum() + d.Sum());
                double calc2 = Convert.ToDouble(d.Sum()) / Convert.ToDouble(p.Sum() + d.Sum());

                if (isPercentual == true)
                {
                    calc = calc * 100;
                    calc2 = calc2 * 100;
                }

                result = new List<double>();
                result.Add(calc);
                result.Add(calc2);

            }

            return result;
        }

    }

}
