/*
 * Drives the phone through the MCell and watch flows: listing and storing MCells, connecting and
 * reconnecting them from Go, running an exercise, and deleting and downloading heart rate on the
 * watch. Helpers bring two stored MCells in range and pair a watch whose recording is read from a
 * file. StartExercise chains them into a started exercise and returns the Id sent to the watch and
 * the CSV path from the toast. Assertions read the text Phone returns after each action: views,
 * toasts, dialogs and the lines each device got.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using TalvaRio.Framework;
using Xunit;

namespace TalvaRio.Tests.ErgoMobile
{
    public class MCellAndWatchTests : PhoneTest
    {
        /// <summary>
        /// Writes the watch's recording to hr.txt in the home folder, one line per entry, before
        /// pairing; the 85 later shows as WearHR "85 %".
        /// </summary>
        string PairWatch(params string[] recording)
        {
            string file = Path.Combine(Home, "hr.txt");
            File.WriteAllLines(file, recording);
            return Phone.PairWatch(85, file);
        }

        /// <summary>
        /// Stores MCell-A and MCell-B, then brings both in range with batteries of 80 and 50, which
        /// Go shows as "80 %" Green and "50 %" Yellow.
        /// </summary>
        void TwoMCellsInRange()
        {
            Phone.Launch();
            StoreMCells("MCell-A", "MCell-B");
            Phone.MCellInRange("MCell-A", "aa:bb:cc:dd:ee:01", 80);
            Phone.MCellInRange("MCell-B", "aa:bb:cc:dd:ee:02", 50);
        }

        /// <summary>Starts an exercise from Go; gives the Id sent to the watch and the CSV file the app made.</summary>
        (string id, string csv) StartExercise()
        {
            TwoMCellsInRange();
            Phone.Tap("goButton");
            PairWatch();
            string exercise = Phone.Tap("authButton");
            Assert.StartsWith("[ExerciseActivity]", exercise);
            Assert.Contains("MCell-B got: descriptor 01 00", exercise);
            Assert.Contains("MCell-A got: om62620\\r", exercise);
            Assert.Contains("MCell-B got: om4\\r", exercise);
            // The Id is the first non-space run after /start-activity; the CSV path is taken the
            // same way from the file-created toast.
            string id = Regex.Match(exercise, @"watch got: /start-activity (\S+)").Groups[1].Value;
            string csv = Regex.Match(exercise, @"toast: Data file created: (\S+)").Groups[1].Value;
            return (id, csv);
        }

        [Fact]
        public void ListMCells_ListsMCellsInRange_SelectsUpToFour_AndStoresThem()
        {
            Phone.Launch();
            Phone.MCellInRange("MCell-1", "aa:bb:cc:dd:ee:01", 90);
            Phone.MCellInRange("Headset", "aa:bb:cc:dd:ee:09", 90);
            Phone.Tap("settingsButton");
            Phone.Tap("btnListMbodies");
            // These three appear only after the list is opened, so the list must pick up devices
            // found while it is shown; Headset must never be listed.
            foreach (int n in new[] { 2, 3, 4 })
                Phone.MCellInRange("mcell-" + n, "aa:bb:cc:dd:ee:0" + n, 90);
            string list = Phone.Screen();
            Assert.Contains("row 3 \"mcell-4\"", list);
            Assert.DoesNotContain("Headset", list);

            // Selecting rows 0 to 3 fills the four slots. A fifth selection is refused with a
            // toast, but its row stays listed, and the store keeps the four in selection order.
            for (int row = 0; row < 4; row++) Phone.Item("list", row);
            Phone.MCellInRange("mcell-5", "aa:bb:cc:dd:ee:05", 90);
            string fifth = Phone.Item("list", 4);
            Assert.Contains("toast: Cannot select more than four MCells", fifth);
            Assert.Contains("row 4 \"mcell-5\"\n", fifth + "\n");
            Assert.Equal(new[] { "MCell-1", "mcell-2", "mcell-3", "mcell-4" },
                new MCellDeviceItemManager().GetDevices().Select(d => d.DeviceName));

            // Two Backs return to the main screen, so Go then shows the stored MCells in slots 0
            // to 3.
            Phone.Back();
            Phone.Back();
            string go = Phone.Tap("goButton");
            Assert.Contains("Device0Name TextView \"MCell-1\"", go);
            Assert.Contains("Device3Name TextView \"mcell-4\"", go);
        }

        [Fact]
        public void DeleteHeartRateOnWatch_AsksFirst_YesSendsDelete()
        {
            Phone.Launch();
            PairWatch("20261201-101500");
            OpenHistory();

            Assert.Contains("dialog \"Delete HR datafile?\"", Phone.Tap("buttonWearHrdel"));
            // Answering No must send nothing to the watch; the second tap asks again, and Yes
            // sends the delete.
            Assert.DoesNotContain("watch got", Phone.Dialog(false));
            Phone.Tap("buttonWearHrdel");
            string deleted = Phone.Dialog(true);
            Assert.Contains("watch got: /delete-all-data", deleted);
            Assert.Contains("toast: Delete success!", deleted);
        }

        [Fact]
        public void Go_ConnectsStoredMCells_SetsTheirClocks_AndReconnectsOneThatCameBack()
        {
            TwoMCellsInRange();
            PairWatch();
            string go = Phone.Tap("goButton");
            Assert.Contains("DeviceConnectingCountTxt TextView \"Connecting finished!\" LightGreen", go);
            Assert.Contains("Device0Name TextView \"MCell-A\"", go);
            Assert.Contains("Device1Connection TextView \"Connection\" Green", go);
            Assert.Contains("Battery0Txt TextView \"80 %\" Green", go);
            Assert.Contains("Battery1Txt TextView \"50 %\" Yellow", go);
            Assert.Contains("WearHR TextView \"85 %\"", go);
            Assert.Contains("authButton Button \"Start\"\n", go);

            string rtc = Phone.Tap("RTCButton");
            // Each MCell gets an empty command and then rtc with fourteen digits and 01, MCell-A
            // before MCell-B.
            Assert.Matches(@"MCell-A got: \\r\nMCell-A got: rtc\d{14}01\\r\nMCell-B got: \\r\nMCell-B got: rtc\d{14}01\\r", rtc);

            // While Go is open, a dropped MCell turns Red and turns Green again once it is back in
            // range.
            Assert.Contains("Device1Connection TextView \"Connection\" Red", Phone.Drop("MCell-B"));
            Assert.Contains("Device1Connection TextView \"Connection\" Green", Phone.MCellInRange("MCell-B", "aa:bb:cc:dd:ee:02", 50));

            // After leaving Go, a drop isn't reported and reopening Go finds one device to
            // connect. After Retry, MCell-B coming back must add exactly one Connected line to the
            // log.
            Phone.Back();
            Assert.DoesNotContain("Reconnecting", Phone.Drop("MCell-B"));
            Assert.Contains("DeviceConnectingCountTxt TextView \"Connecting to 1 devices...\" Yellow", Phone.Tap("goButton"));
            Phone.Tap("RetryButton");
            int connects() => Regex.Matches(File.ReadAllText(Path.Combine(Exercises, "log.txt")), "MCell-B Connected!").Count;
            int before = connects();
            Phone.MCellInRange("MCell-B", "aa:bb:cc:dd:ee:02", 50);
            Assert.Equal(before + 1, connects());
            Phone.Drop("MCell-A");
            Assert.Contains("Device0Connection TextView \"Connection\" Green", Phone.MCellInRange("MCell-A", "aa:bb:cc:dd:ee:01", 80));
        }

        [Fact]
        public void Exercise_StartsTheMCells_WritesARowASecond_MarkerGoesToTheNextRow()
        {
            (string id, string csv) = StartExercise();
            string exercise = Phone.Screen();
            Assert.Contains("BodyPlace2 TextView \"MCell-B\" Green", exercise);
            Assert.Contains("StatusButton2 Button \"MCell 2\" tint green_500", exercise);
            // At one row a second, two 1.2 s waits must make the file grow between the reads.
            Phone.Wait(1.2);
            int rows = File.ReadAllLines(csv).Length;
            Phone.Wait(1.2);
            var before = File.ReadAllLines(csv);
            Assert.Equal("Time;Marker;Video;Notes;Heart rate;Latitude;Longitude;Altitude;Speed;" + id, before[0]);
            Assert.True(before.Length > rows);

            // The marker sends ma2 to MCell-A and must put lap in the Marker field of only the
            // first row written after the tap.
            Assert.Contains("MCell-A got: ma2\\r", Phone.Tap("buttonAddMarker"));
            Phone.Wait(1.2);
            var after = File.ReadAllLines(csv);
            Assert.Equal("lap", after[before.Length].Split(';')[1]);
            Assert.DoesNotContain(after, row => row != after[before.Length] && row.Contains("lap"));
        }

        [Fact]
        public void Exercise_StopsOnlyWhenStopIsHeldFourSeconds_ThenSummaryOpens()
        {
            (string id, _) = StartExercise();
            // A short tap neither leaves the exercise nor sends oma; holding for four seconds does
            // both and opens the summary for the same Id.
            string tapped = Phone.Tap("button_stop");
            Assert.StartsWith("[ExerciseActivity]", tapped);
            Assert.DoesNotContain("oma", tapped);

            string stopped = Phone.Hold("button_stop", 4);
            Assert.StartsWith("[SummaryActivity]", stopped);
            Assert.Contains("tvResultId TextView \"" + id + "\"", stopped);
            Assert.Contains("MCell-A got: oma\\r", stopped);
            Assert.Contains("MCell-B got: oma\\r", stopped);
        }

        [Fact]
        public void Summary_DownloadsHeartRate_PatchesMatchingRows_ThenDoneCloses()
        {
            var start = new DateTime(2026, 12, 1, 10, 15, 1);
            string csv = WriteExercise("20261201-101500", start, 4);
            Phone.Launch();
            // The recording has samples at 10:15:02 and 10:15:04, matching the second and fourth
            // of the four CSV rows.
            PairWatch("20261201-101500", start.AddSeconds(1) + ";72", start.AddSeconds(3) + ";80");
            OpenHistory();
            Phone.Item("listAppHistoryFiles", 0);
            Assert.Contains("watch got: /stop-activity", Phone.Tap("buttonOpenFile"));

            string downloaded = Phone.Tap("buttonDownload");
            Assert.Contains("watch got: /request-heart-rate 20261201-101500", downloaded);
            Assert.Contains("textHeartRate TextView \"HR: " + start.AddSeconds(1) + ";72\"", downloaded);
            // Past the header, rows two and four get 72 and 80 in the Heart rate field, and the
            // other rows keep their hr placeholder.
            Assert.Equal(new[] { "hr", "72", "hr", "80" },
                File.ReadAllLines(csv.Replace(".csv", "_HR.csv")).Skip(1).Select(row => row.Split(';')[4]));

            Assert.Contains("watch got: /stop-activity 20261201-101500", Phone.Tap("buttonStopHR"));
            // Once heart rate is downloaded, Done goes straight to Settings with no dialog.
            string done = Phone.Tap("buttonDone");
            Assert.StartsWith("[SettingsActivity]", done);
            Assert.DoesNotContain("dialog", done);
        }
    }
}
