/*
 * Stores the application settings as SettingsItem rows in SQLite and treats the table as one
 * record: GetItem never returns null, and SaveItem updates once any row exists. Every call runs
 * under a static lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SQLite;
using TalvaRio.Framework;

namespace TalvaRio.Data
{
    class Database
    {
        public SQLiteConnection database;
        /// <summary>
        /// Static, so every Database instance serializes on the same object.
        /// </summary>
        static object locker = new object();

        public Database(SQLiteConnection conn)
        {
            database = conn;
            database.CreateTable<SettingsItem>();
        }

        /// <summary>
        /// Falls back to a fresh SettingsItem when no row has the given ID.
        /// </summary>
        public SettingsItem GetItem(int id)
        {
            lock (locker)
            {
                return database.Table<SettingsItem>()
                            .Where(x => x.SettingsID == id)
                            .DefaultIfEmpty(new SettingsItem())
                            .First();
            }
        }

        public IEnumerable<SettingsItem> GetItems()
        {
            lock (locker)
            {
                return (from i in database.Table<SettingsItem>() select i).ToList();
            }
        }

        internal void getSchema()
        {
        }
        public int SaveItem(SettingsItem item)
        {
            lock (locker)
            {
                // GetItems takes the same lock again; this works because C# locks are reentrant on
                // the thread that already holds them.
                int itemsCount = GetItems().ToList().Count();
                if (itemsCount >= 1)
                {
                    database.Update(item);
                    return item.SettingsID;
                }
                else
                {
                    return database.Insert(item);
                }
            }
        }

        public int DeleteItem(int id)
        {
            lock (locker)
            {
                return database.Delete<SettingsItem>(id);
            }
        }
    }
}
