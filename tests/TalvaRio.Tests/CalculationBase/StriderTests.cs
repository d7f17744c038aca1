/*
 * Runs a Strider on 600 GaitData samples, which are 30 cycles of 20 at 25 Hz. It checks that every
 * channel gets the same 29 strides and that each valid stride is resampled to 100 points. A second
 * test checks the message Start gives when parameters or data are missing, and that six
 * per-channel lists work like the rows.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CalculationBase.X_UtilsLibrary;
using Xunit;

namespace TalvaRio.Tests.CalculationBase
{
    public class StriderTests
    {
        [Fact]
        public async Task Start_ChopsOneStridePerGaitCycleOnEveryChannel()
        {
            var strider = new Strider();
            var strides = await GaitData.Strides(strider);

            Assert.Equal(29, strider.GetLastAnalysisCount());
            Assert.All(strides, channel => Assert.Equal(29, channel.Count));
            // The first stride is left out of the length check; every later one must span 19 to 21
            // samples around the 20-sample cycle.
            Assert.All(strides[0].Skip(1), stride => Assert.InRange(stride.LengthInSamples, 19, 21));
            Assert.All(strides[0].Where(s => s.IsValidStride), stride => Assert.Equal(100, stride.NormalizedSamples.Count));
            Assert.Equal(6 * 29, strider.GetNormalizedStrideChannels().Count);
            // The normalized list is every stride flattened channel by channel, in order: 6 × 29 =
            // 174 entries.
            Assert.Equal(strides.SelectMany(channel => channel.Select(stride => stride.NormalizedSamples)), strider.GetNormalizedStrideChannels());
            double[] frequency = strider.GetLastAnalysisFrequency();
            Assert.Equal(100, frequency[1]);
            Assert.Equal(0, frequency[4]);
        }

        [Fact]
        public async Task Start_TellsWhatIsMissing()
        {
            var strider = new Strider();
            Assert.StartsWith("Parameters not set!", await strider.Start());
            strider.SetParameters(0, 0, 25);
            Assert.StartsWith("Data not set!", await strider.Start());

            var rows = GaitData.Rows(600);
            List<int> Channel(int n) => rows.Select(row => row[n]).ToList();
            strider.SetData(Channel(0), Channel(1), Channel(2), Channel(3), Channel(4), Channel(5));
            Assert.Equal("Success", await strider.Start());
        }
    }
}
