/*
 * Opens the shared versioned data file and exposes the single settings record through Database.
 */
using System;
using System.IO;

using SQLite;
using TalvaRio.Framework;
using TalvaRio.Data;

namespace TalvaRio.DataAccess
{
    class SettingsItemRepository
    {
        private Database db;

        public static string DatabaseFilePath
        {
            get
            {
                var sqliteFilename = "zensaza_data_v" + MeasurementItem.VERSION + ".db";
                var docsFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                return Path.Combine(docsFolder, sqliteFilename);
            }
        }
        
        public SettingsItemRepository()
        {
            try
            {
                var conn = new SQLiteConnection(DatabaseFilePath, true);
                db = new Database(conn);

            }
            catch (Exception ex)
            {
                Android.Util.Log.Debug("Status", ex.Message);
            }
        }

        /// <summary>
        /// Always asks for ID 1. If that row is missing, a new default SettingsItem comes back;
        /// null comes back only when the database failed to open.
        /// </summary>
        public SettingsItem GetItem()
        {
            return db?.GetItem(1);
        }

        /// <summary>
        /// Updates when any settings row exists and inserts otherwise, so this path never adds a
        /// second record.
        /// </summary>
        public int SaveItem(SettingsItem item)
        {
            return db.SaveItem(item);
        }

        public int DeleteItem(int id)
        {
            return db.DeleteItem(id);
        }
    }
}
