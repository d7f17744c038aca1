/*
 * Opens the shared data SQLite file and forwards measurement reads, saves and deletes to a
 * MeasurementItemDatabase. If the constructor fails, db stays null and the two read methods return
 * null.
 */
using System;
using System.IO;
using System.Collections.Generic;

using SQLite;
using TalvaRio.Framework;
using TalvaRio.Data;

namespace TalvaRio.DataAccess
{
    class MeasurementItemRepository
    {
        private MeasurementItemDatabase db;

        /// <summary>
        /// The file name embeds MeasurementItem.VERSION, so changing that constant makes this
        /// repository open a different file. The profile, sample and settings repositories build
        /// the same path.
        /// </summary>
        public static string DatabaseFilePath
        {
            get
            {
                var sqliteFilename = "zensaza_data_v" + MeasurementItem.VERSION + ".db";

                var docsFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                return Path.Combine(docsFolder, sqliteFilename);
            }
        }

        internal void GetSchema()
        {
            db.getSchema();
        }

        public MeasurementItemRepository()
        {
            try
            {
                var conn = new SQLiteConnection(DatabaseFilePath, true);
                db = new MeasurementItemDatabase(conn);
                Console.WriteLine(DatabaseFilePath);
            }
            catch (Exception ex)
            {
                Android.Util.Log.Debug("Status", ex.Message);
            }
        }

        public MeasurementItem GetMeasurement(int id)
        {
            return db?.GetItem(id);
        }

        public IEnumerable<MeasurementItem> GetMeasurements()
        {
            return db?.GetItems();
        }

        /// <summary>
        /// Returns the item's ID after an update, or Insert's result for a new item.
        /// </summary>
        public int SaveMeasurement(MeasurementItem item)
        {
            return db.SaveItem(item);
        }

        public int DeleteMeasurement(int id)
        {
            return db.DeleteItem(id);
        }
    }
}
