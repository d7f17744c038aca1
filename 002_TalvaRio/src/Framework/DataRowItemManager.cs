using TalvaRio.DataAccess;
using System;
using System.Collections.Generic;
using SQLite;
using TalvaRio.Framework;

namespace TalvaRio.Framework {

    /// <summary>
    /// Row of the SQLite sample table. DataRowItemID is assigned by SQLite on insert because of
    /// AutoIncrement.
    /// </summary>
    public class DataRowItem{
        [PrimaryKey, AutoIncrement]
        public int DataRowItemID { get; set; }

        public int MeasurementEntry { get; set; }

        public DateTime TimeStamp { get; set; }

        public int Duration { get; set; }
        
        public string EMGChannel {get;set;}

        public string Relax { get; set; }    

        public int Cadence { get; set; }

        public double HR { get; set; }

        public string R_R { get; set; } // R_R interval in ms. We are going to pr save 8 R_R values seperated with semi colons in this field.

        public double Power { get; set; }

        public double Speed { get; set; }

        public double Distance { get; set; }

        public double Altitude { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }      

        public DataRowItem() {
            DataRowItemID = 0; // initialize to empty data row.
        }

        /// <summary>
        /// Numeric fields start at -1 and text fields at "" to mean "no data for this column".
        /// Every row then keeps the same set of columns, which keeps the rows in step.
        /// </summary>
        public DataRowItem(int samplingFrequency, int amountOfChannels) {
            Duration = -1;
            EMGChannel = "";
            Relax = "";
            Cadence = -1;
            HR = -1;
            R_R = "";
            Power = -1;
            Speed = -1;
            Distance = -1;//all initialized to -1 if there is no data for it to maintain synchonization of the data
            Altitude = -1;
            Latitude = -1;
            Longitude = -1;
        }

        /// <summary>
        /// Same defaults as the constructor above, except that Duration starts at 0 instead of -1.
        /// </summary>
        public DataRowItem(int samplingFrequency, int amountOfChannels, int timeStamp) {
            Duration = 0;
            EMGChannel = "";
            Relax = "";
            Cadence = -1;
            HR = -1;
            R_R = "";
            Power = -1;
            Speed = -1;
            Distance = -1;//all initialized to -1 if there is no data for it to maintain synchonization of the data
            Altitude = -1;
            Latitude = -1;
            Longitude = -1;
        }
    }

    public class DataRowItemManager {

        private SamplesRepository repository;

        public DataRowItemManager() {
            repository = new SamplesRepository();
        }

        public DataRowItem GetItem() {
            return new DataRowItem();
        }

        public int StoreItem(DataRowItem item) {
            return repository.SaveItem(item);
        }

        public DataRowItem GetItem(int id) {
            return repository.GetItem(id);
        }

        public IList<DataRowItem> GetItems() {
            // Copies the repository result into a new List, so callers get a list they can modify
            // without touching the repository's sequence.
            return new List<DataRowItem>(repository.GetItems());
        }

        /// <summary>
        /// Returns only the rows for one measurement entry, copied into a new list in the same way
        /// as GetItems().
        /// </summary>
        public IList<DataRowItem> GetItemsWithMeasurementEntry(int entry) {
            return new List<DataRowItem>(repository.GetItems(entry));
        }

        internal void GetSchema() {
            repository.GetSchema();
        }
    }
}
