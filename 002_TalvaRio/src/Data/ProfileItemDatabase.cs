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
                var items = (from i in database.Table<ProfileItem>() select i).ToList();

                return items;
            }
        }

        public ProfileItem GetItem(int id)
        {
            lock (locker)
            {
                var items = database.Table<ProfileItem>();
                var item = items.FirstOrDefault(x => x.ProfileID == id);

                return item;
            }
        }

        internal void getSchema() {}

        public int SaveItem(ProfileItem item)
        {
            lock (locker)
            {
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
