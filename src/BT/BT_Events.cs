/*
 * Names the two directions of a data transfer event: read or write.
 */
namespace BT
{
    public enum BT_Events { READ, WRITE };
}
