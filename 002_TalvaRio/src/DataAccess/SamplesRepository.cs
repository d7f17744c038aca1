/*
 * Opens the shared versioned data file and forwards sample-row calls to a SamplesDatabase. It adds
 * no logic of its own beyond tolerating a failed open.
 */
using System;
using System.IO;
using System.Collections.Generic;

using SQLite;
using TalvaRio.Framework;
using TalvaRio.Data;

namespace TalvaRio.DataAccess
{
    public class SamplesRepository
    {
        private SamplesDatabase db;

        public static string DatabaseFilePath
        {
            get
            {
                // Same file name as the measurement repository, so samples and measurements live
                // in one database.
                var sqliteFilename = "zensaza_data_v" + MeasurementItem.VERSION + ".db";
                var docsFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                return Path.Combine(docsFolder, sqliteFilename);
            }
        }

        internal void GetSchema()
        {
            db.getSchema();
        }

        public SamplesRepository()
        {
            try
            {
                var conn = new SQLiteConnection(DatabaseFilePath, true);
                db = new SamplesDatabase(conn);
            }
            catch (Exception ex)
            {
                Android.Util.Log.Debug("Status", ex.Message);
            }
        }

        public DataRowItem GetItem(int id)
        {
            return db?.GetItem(id);
        }

        public IEnumerable<DataRowItem> GetItems()
        {
            return db?.GetItems();
        }

        /// <summary>
        /// Fetches the samples whose MeasurementEntry equals entry; returns null rather than an
        /// empty list if the database never opened.
        /// </summary>
        public IEnumerable<DataRowItem> GetItems(int entry)
        {
            return db?.GetItems(entry);
        }

        /// <summary>
        /// A DataRowItemID of 0 inserts; any other value updates.
        /// </summary>
        public int SaveItem(DataRowItem item)
        {
            return db.SaveItem(item);
        }

        public int DeleteItem(int id)
        {
            return db.DeleteItem(id);
        }
    }
}
