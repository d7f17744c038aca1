/*
 * Checks the balance calculations against two inputs small enough to work by hand: a single
 * six-channel row and a ten-row, two-channel ramp. It also checks them against 600 rows from
 * GaitData.Rows. The expected values fix the conventions: percentages rounded to one decimal or
 * raw sums, end indexes excluded, and -1 for null input, an all-channel mask or a channel out of
 * range.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CalculationBase.BalanceLibrary;
using Xunit;

namespace TalvaRio.Tests.CalculationBase
{
    public class BalanceTests
    {
        static readonly List<int[]> OneRow = new List<int[]> { new[] { 1, 2, 3, 4, 5, 6 } };

        [Fact]
        public void Distribution_GivesEachChannelsShare_InTheFirstToLastWindow()
        {
            var distribution = new Distribution();
            var gait = distribution.GetDistribution(GaitData.Rows(600), true);
            Assert.Equal(100, gait.Sum(), 0);
            Assert.Equal(gait[0], gait[1]);
            Assert.True(gait[0] > gait[2] && gait[2] > gait[4]);

            var rows = Enumerable.Range(0, 10).Select(i => new[] { i, 1 }).ToList();
            // The column sums are 0+1+…+9 = 45 and 10, so the shares are 45/55 = 81.8% and 10/55 =
            // 18.2%. With false, the raw sums 45 and 10 come back.
            Assert.Equal(new List<double> { 81.8, 18.2 }, distribution.GetDistribution(rows, true));
            // Rows 2 to 4 are summed (2+3+4 = 9, and three ones), and rows 1 to 4 give 10 and 4,
            // so the end index is excluded.
            Assert.Equal(new List<double> { 9, 3 }, distribution.GetDistribution(rows, 2, 5, false));
            Assert.Equal(new List<double> { 10, 4 }, distribution.GetDistribution(rows, 1, 5, false));
            Assert.Equal(new List<double> { 45, 10 }, distribution.GetDistribution(rows, false));
        }

        [Fact]
        public void LeftRightBalance_SumsTheBitmaskChannelsAsLeft_OrGivesMinusOne()
        {
            var balance = new LeftRightBalance();
            Assert.Equal(50, balance.Calculate(GaitData.Rows(600), 1 | 4 | 16));
            // Mask 1|4|16 picks channels 0, 2 and 4, giving (1+3+5)/21 of the row. Mask 32 picks
            // channel 5 alone, giving 6/21.
            Assert.Equal(100.0 * 9 / 21, balance.Calculate(OneRow, 1 | 4 | 16), 9);
            Assert.Equal(100.0 * 6 / 21, balance.Calculate(OneRow, 32), 9);

            Assert.Equal(-1, balance.Calculate(null, 1));
            Assert.Equal(-1, balance.Calculate(OneRow, 63));
        }

        [Fact]
        public void MuscleGroupBalance_SplitsTwoChannels_OrGivesMinusOnesOutOfRange()
        {
            var balance = new MuscleGroupBalance();
            // Channels 0 and 2 hold 1 and 3, so their shares are 1/4 and 3/4. Channel 6 does not
            // exist in a six-value row.
            Assert.Equal(new List<double> { 25, 75 }, balance.Calculate(0, 2, OneRow, true));
            Assert.Equal(new List<double> { 0.25, 0.75 }, balance.Calculate(0, 2, OneRow, false));
            Assert.Equal(new List<double> { -1, -1 }, balance.Calculate(0, 6, OneRow, true));
        }

        [Fact]
        public async Task ResidualSymmetry_FindsTheOffsetThatLinesUpLeftAndRight()
        {
            var symmetry = new ResidualSymmetry();
            // The awaited result is 0, while the smallest residual sits at index 10 of the 50
            // offsets tried.
            Assert.Equal(0, await symmetry.CalculateAsync(GaitData.Rows(600), 0, 1));
            Assert.Equal(10, symmetry.IndexWhereSmallestResidualFound);
            Assert.Equal(50, symmetry.ResidualSymmetriesWithAllOffsets.Length);
            Assert.True(symmetry.ResidualSymmetriesWithAllOffsets[0] > 0);
        }
    }
}
