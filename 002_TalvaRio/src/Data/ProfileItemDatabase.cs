/*
 * Persists ProfileItem rows in SQLite, creating the table on construction and wrapping every call
 * in a static lock. A ProfileID of 0 marks an item to insert; any other ID updates the stored row.
 */
using System.Collections.Generic;
using System.Linq;

using SQLite;

using TalvaRio.Framework;

namespace TalvaRio.Data
{
    class ProfileItemDatabase
    {
        public SQLiteConnection database;
        static object locker = new object();

        public ProfileItemDatabase(SQLiteConnection conn)
        {
            database = conn;
            database.CreateTable<ProfileItem>();
        }

        public IEnumerable<ProfileItem> GetItems()
        {
            lock (locker)
            {
                return (from i in database.Table<ProfileItem>() select i).ToList();
            }
        }

        public ProfileItem GetItem(int id)
        {
            lock (locker)
            {
                // Null when no profile has this ID.
                return database.Table<ProfileItem>().FirstOrDefault(x => x.ProfileID == id);
            }
        }

        internal void getSchema() {}

        public int SaveItem(ProfileItem item)
        {
            lock (locker)
            {
                // For example, ProfileID 5 updates row 5 and returns 5, while ProfileID 0 inserts
                // and returns Insert's result.
                if (item.ProfileID != 0)
                {
                    database.Update(item);
                    return item.ProfileID;
                }
                
                return database.Insert(item);
            }
        }

        public int DeleteItem(int id)
        {
            lock (locker)
            {
                return database.Delete<ProfileItem>(id);
            }
        }
    }
}
