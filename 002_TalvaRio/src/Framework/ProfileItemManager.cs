/*
 * Holds training profiles and fixed muscle-load zone settings. MuscleLoadZones is a static table
 * of ascending zone upper bounds in percent and of RGB colours indexed 0 to 5. ProfileItem is a
 * SQLite row with per-profile zone bounds, maximum HR and personal data. ProfileItemManager builds
 * its own ProfileItemRepository, forwards reads and writes to it, and supplies a hard-coded sample
 * profile.
 */
using TalvaRio.DataAccess;
using System.Collections.Generic;
using SQLite;

namespace TalvaRio.Framework {
    class MuscleLoadZones {
        /// <summary>
        /// The bounds rise in order: 36, 60, 74, 86, 104.
        /// </summary>
        public static double Zone0UpperPercentage = 36;
        public static double Zone1UpperPercentage = 60.0;
        public static double Zone2UpperPercentage = 74.0;
        public static double Zone3UpperPercentage = 86;
        public static double Zone4UpperPercentage = 104.0;
        /// <summary>
        /// Each colour is an RGB triple with components from 0 to 255.
        /// </summary>
        public static int[] Zone1Color = new int[3] { 153, 255, 255 };
        public static int[] Zone2Color = new int[3] { 153, 255, 153 };
        public static int[] Zone3Color = new int[3] { 255, 255, 153 };
        public static int[] Zone4Color = new int[3] { 255, 204, 153 };
        public static int[] Zone5Color = new int[3] { 255, 153, 153 };
        public static int[] Zone0Color = new int[3] { 255, 255, 255 };

        /// <summary>
        /// Static initializers run in textual order, so this list must stay below all six colour
        /// fields or it would capture nulls; list index N holds ZoneNColor.
        /// </summary>
        public static List<int[]> ZoneColors = new List<int[]>{
            Zone0Color,
            Zone1Color,
            Zone2Color,
            Zone3Color,
            Zone4Color,
            Zone5Color
        };

        /// <summary>
        /// A zone outside 0 to 5 throws ArgumentOutOfRangeException. The shared array itself is
        /// returned, so changing it changes that colour for every caller.
        /// </summary>
        public static int[] GetZoneColor(int zone) { return ZoneColors[zone]; }
    }

    class ProfileItem {
        public static int VERSION = 1; //our latest version
        private int _id = 0;

        public ProfileItem() { 
            _id = 0;
        }

        /// <summary>
        /// The method ignores this instance and returns a new profile whose zone bounds rise in
        /// steps of 40, from 40 to 200.
        /// </summary>
        public ProfileItem GetDummyItem() {
            ProfileItem profile = new ProfileItem();
            profile.ProfileID = 0;
            profile.MuscleLoadZone0Upper = 40;
            profile.MuscleLoadZone1Upper = 80;
            profile.MuscleLoadZone2Upper = 120;
            profile.MuscleLoadZone3Upper = 160;
            profile.MuscleLoadZone4Upper = 200;
            profile.MaxHR = 200;
            profile.Age = 30;
            profile.Weight = 75;
            profile.Height = 180;
            profile.Name = "Max Power";
            profile.Group = "Power User Group";
            return profile;
        }

        [PrimaryKey, AutoIncrement]
        public int ProfileID {
            get { return _id; }
            set { _id = value; }
        }

        public int MaxHR { get; set; }

        public int MuscleLoadZone0Upper { get; set; }

        public int MuscleLoadZone1Upper { get; set; }

        public int MuscleLoadZone2Upper { get; set; }

        public int MuscleLoadZone3Upper { get; set; }

        public int MuscleLoadZone4Upper { get; set; }

        public int Age { get; set; }

        public int Height { get; set; }

        public int Weight { get; set; }

        public string Name { get; set; }

        public string Group { get; set; }

    }

  

    class ProfileItemManager {    
        private ProfileItemRepository repository;

        public ProfileItemManager() {
            repository = new ProfileItemRepository();
        }

        /// <summary>
        /// A throwaway ProfileItem is created only to reach the instance method GetDummyItem.
        /// </summary>
        public ProfileItem GetDummyItem() {
            return new ProfileItem().GetDummyItem();
        }

        public void StoreItem(ProfileItem item) {
            repository.SaveItem(item);
        }

        public ProfileItem GetItem(int id) {
            return repository.GetItem(id);
        }

        public IList<ProfileItem> GetItems() {
            return new List<ProfileItem>(repository.GetItems());
        }

        internal void GetSchema() {
            repository.GetSchema();
        }
    }
}
