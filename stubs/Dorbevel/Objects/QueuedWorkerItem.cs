// Stand-in for the maker's library (Dorbevel.Logger.Objects): one unit of work for the QueuedWorkerThread.
namespace Dorbevel.Logger.Objects
{
    /// <summary>
    /// A unit of work run by a <see cref="QueuedWorkerThread{T}"/>.
    /// </summary>
    public abstract class QueuedWorkerItem
    {
        private volatile bool _aborted;

        /// <summary>
        /// Runs the work on the worker thread.
        /// </summary>
        public abstract void Execute();

        /// <summary>
        /// Asks the item to stop as soon as it can (it checks <see cref="Aborted"/> while it runs).
        /// </summary>
        public virtual void Abort()
        {
            _aborted = true;
        }

        /// <summary>
        /// True once <see cref="Abort"/> was called.
        /// </summary>
        public bool Aborted
        {
            get { return _aborted; }
        }
    }
}
