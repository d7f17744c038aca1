using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CalculationBase.X_UtilsLibrary;
using Xunit;

namespace TalvaRio.Tests.CalculationBase
{
    static class GaitData
    {
        // Six channels (LQ;RQ;LH;RH;LG;RG) at 25 Hz, one stride per 20 samples:
        // glutes peak first, then hams, then quads; the right side half a stride later.
        public static List<int[]> Rows(int count)
        {
            var rows = new List<int[]>();
            for (int t = 0; t < count; t++)
            {
                // The right side's phase runs 10 samples ahead, half of the 20-sample stride.
                int l = t % 20, r = (t + 10) % 20;
                rows.Add(new[] { Bump(l, 8, 190), Bump(r, 8, 190), Bump(l, 5, 110), Bump(r, 5, 110), Bump(l, 3, 80), Bump(r, 3, 80) });
            }
            return rows;
        }

        public static async Task<List<List<Stride>>> Strides(Strider strider)
        {
            strider.SetParameters(0, 0, 25);
            // 600 rows at 25 Hz is 24 seconds, or 30 cycles of 20 samples.
            strider.SetData(Rows(600));
            // Start reports by message text, so a failure shows its reason here.
            Assert.Equal("Success", await strider.Start());
            return strider.GetAllStrideChannels();
        }

        static int Bump(int phase, int peakPhase, int height)
        {
            // Baseline 10 plus a bell of the given height at peakPhase: phase 8, peak 8, height
            // 190 gives 200; phase 0 gives about 10. Phase is not wrapped, so the bell never
            // crosses the stride boundary.
            return 10 + (int)(height * Math.Exp(-(phase - peakPhase) * (phase - peakPhase) / 4.5));
        }
    }
}
