/*
 * MeasurementItem is a SQLite row describing one recorded measurement session.
 * MeasurementItemManager builds its own MeasurementItemRepository and passes new, stored and
 * fetched items straight through to it. GetMeasurements copies the repository's result into a new
 * List, so callers can change the list without affecting the repository's sequence.
 */
using TalvaRio.DataAccess;
using System;
using System.Collections.Generic;
using SQLite;
using TalvaRio.Framework;

namespace TalvaRio.Framework {

    public class MeasurementItem : I_Item {
        /// <summary>
        /// Static and mutable, so it is shared by every instance, unlike the per-instance Version
        /// field below.
        /// </summary>
        public static int VERSION = 6; //our latest version
        
        private int _id;
        public int Version;

        public MeasurementItem() {
            _id = 0; // initialize to empty measurement.
        }

        [PrimaryKey, AutoIncrement]
        public int MeasurementID {
            get { return _id; }
            set { _id = value; }
        }

        public int UserID { get; set; }

        public int SportsID { get; set; }

        public DateTime StartTime { get; set; }

        public double Duration { get; set; }

        public int SamplingFrequency { get; set; }

        public int ChannelCount { get; set; }

        public string Description { get; set; }

        public string Notes { get; set; }

        public double MuscleLoad { get; set; }

        public double HeartRate { get; set; }

        public double Power { get; set; }

        public double Speed { get; set; }

        public double Distance { get; set; }

        public double MFT { get; set; }

        /// <summary>
        /// The explicit interface implementation exposes MeasurementID as I_Item.ID, so both names
        /// read and write the same _id field.
        /// </summary>
        int I_Item.ID {
            get {
                return MeasurementID;
            }
            set {
                MeasurementID = value;
            }
        }

        public double HR_THRESHOLD { get; set; }
    }

    public class MeasurementItemManager {
        private MeasurementItemRepository repository;

        public MeasurementItemManager() {
            repository = new MeasurementItemRepository();
        }

        public MeasurementItem GetNewMeasurementItem() {
            return new MeasurementItem();
        }

        public void StoreItem(MeasurementItem item) {
            repository.SaveMeasurement(item);
        }

        public MeasurementItem GetItem(int id) {
            return repository.GetMeasurement(id);
        }

        public IList<MeasurementItem> GetMeasurements() {
            return new List<MeasurementItem>(repository.GetMeasurements());
        }

        internal void GetSchema() {
            repository.GetSchema();
        }
    }
}
