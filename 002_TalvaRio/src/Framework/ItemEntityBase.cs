/*
 * Abstract base that gives entities an auto-incremented SQLite primary key ID.
 */
using SQLite;
namespace TalvaRio.Framework {
    public abstract class ItemEntityBase : I_Item {
        public ItemEntityBase() { 
            
        }

        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
    }
}
