/*
 * Keeps known MCellDeviceItem records in their own SQLite table, which is created on construction.
 * Every call locks a static object shared by all instances. Saves always go through Insert rather
 * than Update.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SQLite;
using TalvaRio.Framework;

namespace TalvaRio.Data
{
    public class DeviceItemDatabase
    {
        public SQLiteConnection database;
        static object locker = new object();
        public string path;

        public DeviceItemDatabase (SQLiteConnection conn)
		{
			database = conn;
            database.CreateTable<MCellDeviceItem>();
        }

        public IEnumerable<MCellDeviceItem> GetItems()
        {
            lock (locker)
            {
                return (from i in database.Table<MCellDeviceItem>() select i).ToList();
            }
        }

        /// <summary>
        /// Returns null when no device has the given ID.
        /// </summary>
        public MCellDeviceItem GetItem(int id)
        {
            lock (locker)
            {
                return database.Table<MCellDeviceItem>().FirstOrDefault(x => x.DeviceID == id);
            }
        }

        internal void getSchema() {}
        public int SaveItem(MCellDeviceItem item)
        {
            lock (locker)
            {
                // The ID is cleared before inserting, so a save never updates a stored row. The
                // result is what Insert returns, not the item's ID.
                if (item.DeviceID != 0)
                {
                    item.DeviceID = 0;
                }
                Console.WriteLine("MCell Device added to db!");
                return database.Insert(item);
            }
        }

        public int DeleteItem(int id)
        {
            lock (locker)
            {
                return database.Delete<MCellDeviceItem>(id);
            }
        }

        /// <summary>
        /// Empties the table and returns how many rows were removed.
        /// </summary>
        public int DeleteItems()
        {
            lock (locker)
            {
                Console.WriteLine("MCell Devices were deleted from db!");
                return database.DeleteAll<MCellDeviceItem>();
            }
        }
    }
}
