// Stand-in for Wintellect's Power Threading library, which no package registry serves here.
// It holds only the members that src/SharedNamespace.cs calls, and hands the locking on to
// System.Threading.ReaderWriterLockSlim: one writer alone, or many readers at once.
using System.Threading;

namespace Wintellect.Threading.ResourceLocks
{
    public abstract class ResourceLock
    {
        public abstract void WaitToRead();
        public abstract void DoneReading();
        public abstract void WaitToWrite();
        public abstract void DoneWriting();
    }
    public class OneManyResourceLock : ResourceLock
    {
        readonly ReaderWriterLockSlim m_Lock = new ReaderWriterLockSlim();
        public override void WaitToRead()
        {
            m_Lock.EnterReadLock();
        }
        public override void DoneReading()
        {
            m_Lock.ExitReadLock();
        }
        public override void WaitToWrite()
        {
            m_Lock.EnterWriteLock();
        }
        public override void DoneWriting()
        {
            m_Lock.ExitWriteLock();
        }
    }
}
