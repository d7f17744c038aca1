/*
 * Sums each six-channel row into one load value and checks the statistics over those sums: rows
 * summing to 21, 12 and 0 give average 11, median 12, max 21, min 0 and total 33.
 */
using System.Collections.Generic;
using CalculationBase.BasicLibrary;
using Xunit;

namespace TalvaRio.Tests.CalculationBase
{
    public class MuscleLoadTests
    {
        [Fact]
        public void Calculate_SumsEachRowAcrossChannels()
        {
            var rows = new List<int[]> { new[] { 1, 2, 3, 4, 5, 6 }, new[] { 2, 2, 2, 2, 2, 2 }, new int[6] };
            var load = new MuscleLoad().CalculateAvgMedMaxMinAsDictionaryWhereSamplesAreHorizontal(25, 6, rows);

            Assert.Equal(new Dictionary<string, double>
            {
                ["Average"] = 11, ["Median"] = 12, ["Max"] = 21, ["Min"] = 0, ["Total Muscle Load"] = 33, ["AverageAsMaMin"] = 3.6
            }, load);

            // With only 21 and 12 left, the median is their mean, 16.5; with no rows at all, every
            // value is -1.
            rows.RemoveAt(2);
            Assert.Equal(16.5, new MuscleLoad().CalculateAvgMedMaxMinAsDictionaryWhereSamplesAreHorizontal(25, 6, rows)["Median"]);
            Assert.All(new MuscleLoad().CalculateAvgMedMaxMinAsDictionaryWhereSamplesAreHorizontal(25, 6, new List<int[]>()).Values,
                value => Assert.Equal(-1, value));
        }
    }
}
