/*
 * Declares a contract for items exposing a readable, writable integer ID.
 */
namespace TalvaRio.Framework
{
    interface I_Item
    {
        int ID { get; set; }
    }
}
