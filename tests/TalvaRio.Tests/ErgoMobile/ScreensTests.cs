/*
 * Walks the phone's screens on a fresh home folder: the start screen, the three Settings pages and
 * Back through them, clearing stored MCells and the debug log, and opening past exercises from
 * History into Summary. It also checks what Go and Summary do when their input is missing: no
 * stored MCells, no downloaded heart rate, or a CSV deleted after it was selected.
 */
using System;
using System.IO;
using System.Linq;
using TalvaRio.Framework;
using Xunit;

namespace TalvaRio.Tests.ErgoMobile
{
    public class ScreensTests : PhoneTest
    {
        [Fact]
        public void Start_ShowsVersionFromManifest_GetsPermissions_AndLogsAppStarted()
        {
            string screen = Phone.Launch();

            Assert.StartsWith("[MainActivity]", screen);
            Assert.Contains("textViewStartVersion TextView \"v1.0 (1) \"", screen);
            Assert.DoesNotContain("Permissions denied", screen);
            // The toast lists the permissions the app asked for and got.
            Assert.Contains("toast: android.permission.BODY_SENSORS, android.permission.WRITE_EXTERNAL_STORAGE", screen);
            Assert.Contains("APP STARTED", File.ReadAllText(Path.Combine(Exercises, "log.txt")));
        }

        [Fact]
        public void SettingsPages_SwipeToLogAndHistory_BackReturnsPageByPage()
        {
            Phone.Launch();
            // The brackets mark the current page; two swipes move them from Devices to History.
            Assert.Contains("pages: [Devices] Log History", Phone.Tap("settingsButton"));
            Assert.Contains("textViewDebugLog", Phone.Swipe());
            string history = Phone.Swipe();
            Assert.Contains("pages: Devices Log [History]", history);
            Assert.Contains("listAppHistoryFiles ListView", history);

            // Back steps one page at a time, from History to Log to Devices, and only then leaves
            // Settings.
            Assert.Contains("pages: Devices [Log] History", Phone.Back());
            Phone.Back();
            Assert.StartsWith("[MainActivity]", Phone.Back());
        }

        [Fact]
        public void DevicesClearAll_DeletesTheStoredMCells()
        {
            Phone.Launch();
            StoreMCells("MCell-A", "MCell-B");
            var settings = new SettingsItemManager();
            SettingsItem selection = settings.GetSettings();
            // A selection is saved first, so Clear All can be seen resetting it to -1 along with
            // deleting both stored devices.
            selection.SelectedMCellID1 = 0;
            settings.SetSettings(selection);
            Phone.Tap("settingsButton");

            Assert.Contains("toast: Selected MCells reset!", Phone.Tap("btnClearAll"));
            Assert.Empty(new MCellDeviceItemManager().GetDevices());
            Assert.Equal(-1, new SettingsItemManager().GetSettings().SelectedMCellID1);
        }

        [Fact]
        public void LogPage_ShowsTheDebugLog_ClearEmptiesIt()
        {
            Phone.Launch();
            Phone.Tap("settingsButton");

            Assert.Contains("APP STARTED", View(Phone.Swipe(), "textViewDebugLog"));
            // Clearing blanks the log view and also empties log.txt in the exercises folder.
            Assert.Equal("textViewDebugLog TextView \"\"", View(Phone.Tap("btnClearDebugLog"), "textViewDebugLog"));
            Assert.Equal("", File.ReadAllText(Path.Combine(Exercises, "log.txt")));
        }

        [Fact]
        public void History_ListsPastExercises_OpenShowsTheSelectedOnesSummary()
        {
            WriteExercise("20261201-101500", new DateTime(2026, 12, 1, 10, 15, 1), 3);
            WriteExercise("20261202-090000", new DateTime(2026, 12, 2, 9, 0, 1), 3);
            Phone.Launch();
            string history = OpenHistory();
            // Both exercises are listed, the 1 December one in row 0 and the 2 December one in row
            // 1.
            Assert.Contains("row 0 \"20261201-101500.csv\"", history);
            Assert.Contains("row 1 \"20261202-090000.csv\"", history);

            // Open with nothing selected only shows a toast; selecting row 1 names that file, and
            // Open then shows its Id.
            Assert.Contains("toast: CSV file not selected", Phone.Tap("buttonOpenFile"));
            Assert.Contains("textSelectedItem TextView \"20261202-090000.csv\"", Phone.Item("listAppHistoryFiles", 1));
            string summary = Phone.Tap("buttonOpenFile");
            Assert.StartsWith("[SummaryActivity]", summary);
            Assert.Contains("tvResultId TextView \"20261202-090000\"", summary);
        }

        [Fact]
        public void Go_WithoutStoredMCells_AsksToPairThemFirst()
        {
            Phone.Launch();
            string go = Phone.Tap("goButton");

            Assert.StartsWith("[GoActivity]", go);
            Assert.Contains("toast: Pair MCells in settings first.", go);
            Assert.Contains("authButton Button \"Start\" invisible", go);
        }

        [Fact]
        public void SummaryDone_BeforeDownload_AsksFirst_NoStays_YesCloses()
        {
            WriteExercise("20261201-101500", new DateTime(2026, 12, 1, 10, 15, 1), 3);
            Phone.Launch();
            OpenHistory();
            Phone.Item("listAppHistoryFiles", 0);
            Phone.Tap("buttonOpenFile");

            // Done before any heart-rate download shows a toast and asks. No keeps the summary,
            // and a second Done answered Yes goes to Settings.
            string asked = Phone.Tap("buttonDone");
            Assert.Contains("toast: Dowload Heartrate first", asked);
            Assert.Contains("dialog \"No Heartrate downloaded\"", asked);
            Assert.StartsWith("[SummaryActivity]", Phone.Dialog(false));
            Phone.Tap("buttonDone");
            Assert.StartsWith("[SettingsActivity]", Phone.Dialog(true));
        }

        [Fact]
        public void Summary_OfAMissingFile_SaysSo_AndShowsNoId()
        {
            string csv = WriteExercise("20261201-101500", new DateTime(2026, 12, 1, 10, 15, 1), 3);
            Phone.Launch();
            OpenHistory();
            Phone.Item("listAppHistoryFiles", 0);
            // The file is deleted after it is selected, so Open finds no file: the summary shows a
            // toast and an empty Id.
            File.Delete(csv);

            string summary = Phone.Tap("buttonOpenFile");
            Assert.Contains("toast: HR exception, file = null", summary);
            Assert.Contains("tvResultId TextView \"\"", summary);
        }
    }
}
