/*
 * Holds a database size and operation-queue statistics in public mutable fields.
 */
namespace RepGestionBase
{
    public class RepDbStats
    {
        public ulong DBSize = 0;
        public CacheOperationStats OpQueue = new CacheOperationStats();
    }
}
