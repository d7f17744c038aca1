/*
 * Smooths up to six integer signals with a moving window. Each call adds one sample to that
 * channel's queue, drops the oldest samples beyond the window size, and returns the rounded mean
 * of what is left. The queues last as long as the instance, so each channel method should always
 * be fed the same signal.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalculationBase.X_UtilsLibrary
{
    // Running mean of the last samplesToAverage values given, kept apart for each of six channels
    public class Averager
    {
        int _samplesToAverage;
        List<Queue<int>> _channels = new List<Queue<int>>();

        public Averager(int samplesToAverage)
        {
            _samplesToAverage = samplesToAverage;
            for (int i = 0; i < 6; i++)
            {
                _channels.Add(new Queue<int>());
            }
        }

        public int GetAveragedChannel1(int value) { return GetAveraged(0, value); }
        public int GetAveragedChannel2(int value) { return GetAveraged(1, value); }
        public int GetAveragedChannel3(int value) { return GetAveraged(2, value); }
        public int GetAveragedChannel4(int value) { return GetAveraged(3, value); }
        public int GetAveragedChannel5(int value) { return GetAveraged(4, value); }
        public int GetAveragedChannel6(int value) { return GetAveraged(5, value); }

        private int GetAveraged(int channel, int value)
        {
            Queue<int> samples = _channels[channel];
            samples.Enqueue(value);
            // With a window of 3 fed 10, 20, 30 and 40, the fourth call leaves 20, 30 and 40 and
            // returns 30. Until the window fills, the mean covers fewer samples. A window below 1
            // empties the queue, and Average then throws.
            while (samples.Count > _samplesToAverage)
            {
                samples.Dequeue();
            }
            // Convert.ToInt32 rounds halves to even, so samples 2 and 3 average 2.5 and give 2,
            // while 3 and 4 give 4.
            return Convert.ToInt32(samples.Average());
        }
    }
}
