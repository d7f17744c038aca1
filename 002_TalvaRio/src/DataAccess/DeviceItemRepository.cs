/*
 * Opens a SQLite file for device records and forwards each call to a DeviceItemDatabase. Reads use
 * a null-conditional call, so they return null when opening failed in the constructor.
 */
using System;
using System.IO;
using System.Collections.Generic;

using SQLite;
using TalvaRio.Framework;
using TalvaRio.Data;

namespace TalvaRio.DataAccess
{
    public class DeviceItemRepository
	{
        private DeviceItemDatabase db;

        /// <summary>
        /// Built from the user documents folder and a fixed file name. This file is separate from
        /// the one shared by the measurement, profile, sample and settings repositories.
        /// </summary>
        public static string DatabaseFilePath
        {
            get
            {
                var sqliteFilename = "zensaza_devices_v1.db";

                var docsFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

                return Path.Combine(docsFolder, sqliteFilename);
            }
        }

        internal void GetSchema()
        {
            db.getSchema();
        }

        public DeviceItemRepository()
        {
            try
            {
                // The second argument tells sqlite-net to store DateTime values as ticks. A
                // failure here is only logged and leaves db null.
                var conn = new SQLiteConnection(DatabaseFilePath, true);
                db = new DeviceItemDatabase(conn);
                Console.WriteLine(DatabaseFilePath);
            }
            catch (Exception ex)
            {
                Android.Util.Log.Debug("Status", ex.Message);
            }
        }

        public MCellDeviceItem Get(int id)
        {
            return db?.GetItem(id);
        }

        public IEnumerable<MCellDeviceItem> GetAll()
        {
            return db?.GetItems();
        }

        public int Save(MCellDeviceItem item)
        {
            return db.SaveItem(item);
        }

        public int Delete(int id)
        {
            return db.DeleteItem(id);
        }

        public int DeleteAll()
        {
            return db.DeleteItems();
        }
    }
}
