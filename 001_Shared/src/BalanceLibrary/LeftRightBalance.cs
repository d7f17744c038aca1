using System;
using System.Collections.Generic;
using System.Linq;

namespace CalculationBase.BalanceLibrary
{
    /// <summary>
    /// Expresses balance as the left share of left plus right, in percent; -1 marks input it cannot
    /// use.
    /// </summary>
    public class LeftRightBalance
    {

        public LeftRightBalance()
        {
        }

        /// <summary>
        /// Normal method works with two groups of muscles (eg. Quads and hamstrings as one)
        ///  the leftChannelsAsChannelNumberToPowerOfTwo is a byte code that tells what chanels belogs to the left side as 2 by the power of channelnumber to the power of ones 
        /// that belongs to right side, you are not allowed to send a -15 bit number as a channle identifier.
        /// </summary>
        /// <param name="horizontalChannels"></param>
        /// <param name="leftChannelsAsChannelNumberToPowerOfTwo"></param>
        /// <returns></returns>
        public double Calculate(List<int[]> horizontalChannels, int leftChannelsAsChannelNumberToPowerOfTwo)
        {

            // A null list, or a mask outside 1..255, returns -1 without summing. Mask 0 is
            // rejected, so at least one channel is always left.
            if (horizontalChannels != null && leftChannelsAsChannelNumberToPowerOfTwo <= 255 && leftChannelsAsChannelNumberToPowerOfTwo > 0)
            {
                double left = 0;
                double right = 0;
                // The range check above keeps this conversion from throwing. Bit n (value 2^n)
                // marks array index n as left.
                byte power = Convert.ToByte(leftChannelsAsChannelNumberToPowerOfTwo);

                // Each array is one sample across channels. Only indices 0..7 are read and shorter
                // arrays add what they hold. A null array throws.
                foreach (int[] sampleGroup in horizontalChannels)
                {
                    if (sampleGroup.Length >= 1)
                    {
                        // A clear bit sends the channel to the right, so every channel outside the
                        // mask counts as right.
                        if ((power & 1) != 0)
                        { left += sampleGroup[0]; }
                        else
                        { right += sampleGroup[0]; }
                    }

                    if (sampleGroup.Length >= 2)
                    {
                        if ((power & 2) != 0 && sampleGroup.Length >= 2)
                        { left += sampleGroup[1]; }
                        else
                        { right += sampleGroup[1]; }
                    }

                    if (sampleGroup.Length >= 3)
                    {
                        if ((power & 4) != 0 && sampleGroup.Length >= 3)
                        { left += sampleGroup[2]; }
                        else
                        { right += sampleGroup[2]; }
                    }

                    if (sampleGroup.Length >= 4)
                    {
                        if ((power & 8) != 0 && sampleGroup.Length >= 4)
                        { left += sampleGroup[3]; }
                        else
                        { right += sampleGroup[3]; }
                    }

                    if (sampleGroup.Length >= 5)
                    {
                        if ((power & 16) != 0 && sampleGroup.Length >= 5)
                        { left += sampleGroup[4]; }
                        else
                        { right += sampleGroup[4]; }
                    }

                    if (sampleGroup.Length >= 6)
                    {
                        if ((power & 32) != 0 && sampleGroup.Length >= 6)
                        { left += sampleGroup[5]; }
                        else
                        { right += sampleGroup[5]; }
                    }

                    if (sampleGroup.Length >= 7)
                    {
                        if ((power & 64) != 0 && sampleGroup.Length >= 7)
                        { left += sampleGroup[6]; }
                        else
                        { right += sampleGroup[6]; }
                    }

                    if (sampleGroup.Length >= 8)
                    {
                        if ((power & 128) != 0 && sampleGroup.Length >= 8)
                        { left += sampleGroup[7]; }
                        else
                        { right += sampleGroup[7]; }
                    }
                }

                // With mask 5 (bits 0 and 2) and one sample {10, 20, 30}, left is 40, right is 20,
                // and the result is about 66.67.
                return Calculate(left, right);
            }
            return -1;
        }


        /// <summary>
        ///  Only two channels will be used, one as left and one as right
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public double Calculate(List<int> left, List<int> right)
        {
            double d_left = 0, d_right = 0;

            // If either list is null, both sums stay 0 and the result is -1.
            if (left != null && right != null)
            {
                // Summing ints throws OverflowException if the total leaves the int range.
                d_left = left.Sum();
                d_right = right.Sum();
            }
            return Calculate(d_left, d_right);
        }


        /// <summary>
        ///  Only two channels will be used, one as left and one as right
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public double Calculate(double[] left, double[] right)
        {
            double d_left = 0, d_right = 0;

            if (left != null && right != null)
            {
                d_left = left.Sum();
                d_right = right.Sum();
            }
            return Calculate(d_left, d_right);
        }

        /// <summary>
        ///  Only two channels will be used, one as left and one as right
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public double Calculate(List<double> left, List<double> right)
        {
            double d_left = 0, d_right = 0;

            if (left != null && right != null)
            {
                d_left = left.Sum();
                d_right = right.Sum();
            }
            return Calculate(d_left, d_right);
        }



        /// <summary>
        ///  Only two channels will be used, one as left and one as right
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public double Calculate(double left, double right)
        {
            double result = -1;

            // Both sides must be strictly positive. A zero or negative total on either side gives
            // -1, so valid results lie strictly between 0 and 100.
            if (left > 0 && right > 0)
            {
                // With left 30 and right 10, the result is 30 / 40 * 100 = 75.
                result = (left / (left + right)) * 100;
            }

            return result;
        }

        public double ContinousCalculation(double left, double right)
        {
            return -1;
        }

        public bool SetAverager(int samplesToAverage)
        {

            return false;
        }


    }
}
