/*
 * Reads and writes MeasurementItem rows in SQLite under a static lock and creates the table on
 * construction. SaveItem chooses by MeasurementID: zero marks a new record to insert, and any
 * other value updates the row with that key.
 */
using System.Collections.Generic;
using System.Linq;

using SQLite;

using TalvaRio.Framework;

namespace TalvaRio.Data
{
    class MeasurementItemDatabase
    {
        public SQLiteConnection database;
        static object locker = new object();

        public MeasurementItemDatabase(SQLiteConnection conn)
        {
            database = conn;
            database.CreateTable<MeasurementItem>();
        }

        public IEnumerable<MeasurementItem> GetItems()
        {
            lock (locker)
            {
                return (from i in database.Table<MeasurementItem>() select i).ToList();
            }
        }

        public MeasurementItem GetItem(int id)
        {
            lock (locker)
            {
                // Null when no measurement matches.
                return database.Table<MeasurementItem>().FirstOrDefault(x => x.MeasurementID == id);
            }
        }

        internal void getSchema() { }

        public int SaveItem(MeasurementItem item)
        {
            lock (locker)
            {
                // The return differs by branch: an update returns the item's own ID, and an insert
                // returns Insert's result.
                if (item.MeasurementID != 0)
                {
                    database.Update(item);
                    return item.MeasurementID;
                }

                return database.Insert(item);
            }
        }

        public int DeleteItem(int id)
        {
            lock (locker)
            {
                return database.Delete<MeasurementItem>(id);
            }
        }
    }
}
