/*
 * Checks two app rules away from the screens: patching an exercise CSV with heart rate, and
 * reading an MCell address from hex.
 */
using System;
using System.IO;
using TalvaRio.Framework;
using TalvaRio.Framework.Bluetooth;
using Xunit;

namespace TalvaRio.Tests.ErgoMobile
{
    public class AppRulesTests : PhoneTest
    {
        [Fact]
        public void HeartRatePatch_ReplacesAnEarlierPatch_AndRefusesBadInput()
        {
            var start = new DateTime(2026, 12, 1, 10, 15, 1);
            string csv = WriteExercise("20261201-101500", start, 3);
            string patched = csv.Replace(".csv", "_HR.csv");
            // A stale _HR.csv must be overwritten, and the sample for 10:15:03 must land in the
            // fifth field, Heart rate, of that second's row.
            File.WriteAllText(patched, "an earlier patch\n");
            var parser = new ParseHeartRateToCSV();

            Assert.True(parser.Parse(csv, "20261201-101500\ntime;bpm\n" + start.AddSeconds(2) + ";90\n").Result);
            Assert.DoesNotContain("an earlier patch", File.ReadAllText(patched));
            Assert.Contains(start.AddSeconds(2) + ";;;;90;", File.ReadAllText(patched));
            // A CSV that doesn't exist makes Parse return false.
            Assert.False(parser.Parse(Path.Combine(Exercises, "missing.csv"), start + ";90").Result);
        }

        [Fact]
        public void MCellAddress_IsReadAsUpperCaseHex_AnOddCountOfDigitsIsRefused()
        {
            // Each pair of hex digits becomes one byte; three digits leave one over and must
            // throw.
            Assert.Equal(new byte[] { 0xAA, 0x0B, 0x19 }, BluetoothParent.StringToByteArrayFastest("AA0B19"));
            Assert.Throws<Exception>(() => BluetoothParent.StringToByteArrayFastest("AA0"));
        }
    }
}
