/*
 * Gives each phone test its own home folder and console phone, plus helpers that prepare what the
 * app reads: stored MCells and past exercise CSVs. The tests share the one "Phone" collection with
 * parallel runs off, because the constructor sets HOME and EXTERNAL_STORAGE for the whole process.
 */
using System;
using System.IO;
using System.Linq;
using TalvaRio.Framework;
using Xunit;

namespace TalvaRio.Tests.ErgoMobile
{
    [CollectionDefinition("Phone", DisableParallelization = true)]
    public class PhoneCollection
    {
    }

    /// <summary>ErgoMobile on the console phone, with its own home folder (databases, sdcard).</summary>
    [Collection("Phone")]
    public abstract class PhoneTest
    {
        protected readonly string Home = Directory.CreateTempSubdirectory("ergomobile").FullName;
        /// <summary>
        /// The global:: qualifier is needed because inside this class the plain name Phone means
        /// this field, not the namespace.
        /// </summary>
        protected readonly global::Phone.Phone Phone = new global::Phone.Phone();

        protected PhoneTest()
        {
            // Points the app's home and sdcard at this instance's temporary folder; xUnit builds a
            // new instance for each test, so each test gets a fresh folder.
            Environment.SetEnvironmentVariable("HOME", Home);
            Environment.SetEnvironmentVariable("EXTERNAL_STORAGE", Path.Combine(Home, "sdcard"));
        }

        protected string Exercises => Path.Combine(Home, "sdcard", "Documents", "Rensalia", "ergo-analysis");

        /// <summary>Settings, swiped to its History page.</summary>
        protected string OpenHistory()
        {
            Phone.Tap("settingsButton");
            // The first swipe reaches the Log page and the second reaches History.
            Phone.Swipe();
            return Phone.Swipe();
        }

        /// <summary>The screen's line for view <paramref name="id"/>.</summary>
        protected static string View(string screen, string id) =>
            screen.Split('\n').FirstOrDefault(l => l.StartsWith(id + " ")) ?? "";

        protected static void StoreMCells(params string[] names)
        {
            var manager = new MCellDeviceItemManager();
            // MAC endings follow list order, so the first name gets …:01 and the second …:02.
            for (int i = 0; i < names.Length; i++)
                manager.StoreDevice(new MCellDeviceItem { DeviceName = names[i], DeviceMACAddress = "AA:BB:CC:DD:EE:0" + (i + 1) });
        }

        /// <summary>A past exercise's CSV as the app writes it: header with the Id, one row a second.</summary>
        protected string WriteExercise(string id, DateTime start, int rows)
        {
            string folder = Path.Combine(Exercises, id);
            Directory.CreateDirectory(folder);
            string csv = Path.Combine(folder, id + ".csv");
            // Times use DateTime's default string form, the same form the tests use to build
            // expected rows and watch samples.
            File.WriteAllText(csv, "Time;Marker;Video;Notes;Heart rate;Latitude;Longitude;Altitude;Speed;" + id + "\n"
                + string.Concat(Enumerable.Range(0, rows).Select(i => start.AddSeconds(i) + ";;;;hr;lat;lon;alt;spd;\n")));
            return csv;
        }
    }
}
