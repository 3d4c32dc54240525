/*
 * Base of the managers that keep settings on disk; Save writes what the manager holds.
 */
namespace com.ibm.team.foundation.core
{
    public abstract class AbstractPersistenceManager
    {
        public abstract void Save();
    }
}
