/*
 * Opens the shared versioned data file and forwards profile calls to a ProfileItemDatabase, so
 * profiles sit in their own table beside measurements, samples and settings.
 */
using System;
using System.IO;
using System.Collections.Generic;

using SQLite;
using TalvaRio.Framework;
using TalvaRio.Data;

namespace TalvaRio.DataAccess
{
    class ProfileItemRepository
    {
        private ProfileItemDatabase db;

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
        
        public ProfileItemRepository()
        {
            try
            {
                // Each repository opens its own connection to the same file. An exception is
                // logged and leaves db null, which makes GetItem and GetItems return null.
                var conn = new SQLiteConnection(DatabaseFilePath, true);
                db = new ProfileItemDatabase(conn);

            }
            catch (Exception ex)
            {
                Android.Util.Log.Debug("Status", ex.Message);
            }
        }

        public ProfileItem GetItem(int id)
        {
            return db?.GetItem(id);
        }

        public IEnumerable<ProfileItem> GetItems()
        {
            return db?.GetItems();
        }

        /// <summary>
        /// A ProfileID of 0 inserts a new profile; any other value updates that row.
        /// </summary>
        public int SaveItem(ProfileItem item)
        {
            return db.SaveItem(item);
        }

        public int DeleteItem(int id)
        {
            return db.DeleteItem(id);
        }
    }
}
