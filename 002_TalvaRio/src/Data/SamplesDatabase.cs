/*
 * Persists DataRowItem sample rows in SQLite, creating the table on construction and guarding
 * every call with a static lock. Rows can be fetched all at once, by their own ID, or by their
 * MeasurementEntry value. Saving inserts when DataRowItemID is 0 and updates otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SQLite;

using TalvaRio.Framework;

namespace TalvaRio.Data
{
    class SamplesDatabase
    {
        public SQLiteConnection database;
        static object locker = new object();
		
        public SamplesDatabase(SQLiteConnection conn)
        {
            database = conn;
            database.CreateTable<DataRowItem>();
        }

        public IEnumerable<DataRowItem> GetItems()
        {
            lock (locker)
            {
                return (from i in database.Table<DataRowItem>() select i).ToList();
            }
        }
        /// <summary>
        /// Returns only rows whose MeasurementEntry equals entry, as a list built inside the lock;
        /// an entry with no rows gives an empty list.
        /// </summary>
        public IEnumerable<DataRowItem> GetItems(int entry)
        {
            lock (locker)
            {
                return database.Table<DataRowItem>().Where(i => i.MeasurementEntry.Equals(entry)).ToList();
            }
        }

        public DataRowItem GetItem(int id)
        {
            lock (locker)
            {
                return database.Table<DataRowItem>().FirstOrDefault(x => x.DataRowItemID == id);
            }
        }

        internal void getSchema()
        {
        }
        public int SaveItem(DataRowItem item)
        {
            lock (locker)
            {
                if (item.DataRowItemID != 0)
                {
                    database.Update(item);
                    return item.DataRowItemID;
                }

                return database.Insert(item);
            }
        }

        public int DeleteItem(int id)
        {
            lock (locker)
            {
                return database.Delete<DataRowItem>(id);
            }
        }
    }
}
