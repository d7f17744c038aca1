/*
 * SettingsItem is a single-row SQLite record of app-wide preferences whose constructor fills in
 * defaults. SettingsItemManager loads and saves it through a SettingsItemRepository. The
 * repository is created only in GetSettings. SetSettings must therefore follow GetSettings on the
 * same manager, or it saves nothing and returns false.
 */
using TalvaRio.DataAccess;
using SQLite;
using TalvaRio.Framework;

namespace TalvaRio.Framework {
    public class SettingsItem {

        public SettingsItem() {
            SettingsID = 1; // we use a fixed value of 1 so as we only have ONE global settings value stored in the db.

            // default mcell IDs for 3G and MC devices
            SelectedMCellID1 = -1;
            // All four device slots default to -1, while the HRM and profile selections default to
            // 1.
            SelectedMCellID2 = -1;
            SelectedMCellID3 = -1;
            SelectedMCellID4 = -1;

            // default HRM ID for all devices
            SelectedHRMID = 1;               

            // default profile ID
            SelectedProfileID = 1;

            GPSEnabled = true;
            RecordToMCell = false;
            HRToMCell = false;
            GPSToMCell = false;
            EnableRawMCell = false;
            UseHardwareHeartRate = true;
            GlobalMFT = 200;
            VideoAngle = 0;
            ForceVideoStopAtMb = 500;
            LastMeasurementIdForWear = "";
            MeasurementBasePathInPhone = "";
        }

        /// <summary>
        /// There is no AutoIncrement, so the stored key is whatever SettingsID holds, which the
        /// constructor sets to 1.
        /// </summary>
        [PrimaryKey, NotNull]
        public int SettingsID { get; set; }

        public int SelectedMCellID1 { get; set; }
        public int SelectedMCellID2 { get; set; }
        public int SelectedMCellID3 { get; set; }
        public int SelectedMCellID4 { get; set; }

        public int SelectedHRMID { get; set; }

        public int SelectedProfileID { get; set; }

        public bool GPSEnabled { get; set; }
        public bool RecordToMCell { get; set; }
        public bool HRToMCell { get; set; }
        public bool GPSToMCell { get; set; }
        public bool EnableRawMCell { get; set; }
        public bool UseHardwareHeartRate { get; set; }
        public int GlobalMFT { get; set; }
        public int VideoAngle { get; set; }
        public int ForceVideoStopAtMb { get; set; }
        public string LastMeasurementIdForWear { get; set; }

        public string MeasurementBasePathInPhone { get; set; }
    }

    public class SettingsItemManager {
        private SettingsItemRepository repo;

        public SettingsItem GetSettings() {
            // Each call replaces the repository with a new one, which SetSettings then uses.
            repo = new SettingsItemRepository();
            return repo.GetItem();
        }

        public bool SetSettings(SettingsItem item) {
            if (repo != null) {
                // True only means a repository existed; this method does not check the save's own
                // outcome.
                repo.SaveItem(item);
                return true;
           }
            else return false;
        }
    }
}
