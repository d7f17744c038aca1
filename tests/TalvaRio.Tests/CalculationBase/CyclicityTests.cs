/*
 * Checks three gait-cycle measures on GaitData's synthetic strides, which a Strider splits into
 * six channels in the order LQ, RQ, LH, RH, LG, RG. Each test compares the numbers a measure keeps
 * with the text it returns. It then checks that left and right agree, since the right side is the
 * same curve half a stride later. Last, it changes the input and checks how the result reacts.
 */
using System;
using System.Threading.Tasks;
using CalculationBase.SignalCyclicityLibrary;
using CalculationBase.X_UtilsLibrary;
using Xunit;

namespace TalvaRio.Tests.CalculationBase
{
    public class CyclicityTests
    {
        [Fact]
        public async Task ActivationProfile_GivesShareOfStrideBelowRelaxLevel()
        {
            var profile = new ActivationProfile();
            var strides = await GaitData.Strides(new Strider());
            string text = await profile.Calculate(strides);

            Assert.Contains("LQ: " + profile.Cyef[0] + " %", text);
            Assert.All(profile.Cyef, share => Assert.InRange(share, 55, 75));
            Assert.Equal(profile.Cyef[0], profile.Cyef[1], 1.0);

            // A seventh channel, a copy of the left quads strides, must leave the returned text
            // unchanged.
            strides.Add(strides[0]);
            Assert.Equal(text, await profile.Calculate(strides));
        }

        [Fact]
        public async Task GluteusActivation_ComparesGlutesWithHams()
        {
            var activation = new GluteusActivation();
            var strides = await GaitData.Strides(new Strider());
            string text = await activation.Calculate(strides);

            Assert.Contains("Gluteus activation left: " + activation.Results[4] + " %", text);
            Assert.InRange(activation.Results[0], 0.05, 0.95);
            Assert.Equal(activation.Results[0], activation.Results[1], 0.02);
            Assert.True(activation.Results[4] > 0);

            strides.Add(strides[0]);
            Assert.Equal(text, await activation.Calculate(strides));
        }

        [Fact]
        public async Task ActivationOrder_TimesGlutesBeforeHams()
        {
            var order = new ActivationOrder();
            var strides = await GaitData.Strides(new Strider());
            var timeline = order.CalculateActivationOrderSync(strides, 20);

            Assert.StartsWith("Act. order;Left; Hams ; ", timeline.Item1);
            Assert.EndsWith("OK AO.", timeline.Item1);
            Assert.StartsWith("Act. order;Right;", timeline.Item2);
            // GaitData puts the glute peak at phase 3 and the hams peak at phase 5, two samples
            // apart. At 25 Hz a sample is 40 ms, so -80 matches that 80 ms gap with glutes first.
            Assert.Equal(-80, order.ResultTimingGlutVsHams.Item1);
            Assert.Equal(-80, order.ResultTimingGlutVsHams.Item2);

            // Emptying both glute channels, indexes 4 and 5, must turn both timings into -1.
            strides[4].Clear();
            strides[5].Clear();
            order.CalculateActivationOrderSync(strides, 20);
            Assert.Equal(Tuple.Create(-1.0, -1.0), order.ResultTimingGlutVsHams);
        }
    }
}
