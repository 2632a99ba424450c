// Stand-in for the maker's library (Dorbevel.Logger.Objects): a worker thread that runs queued items one after the other.
namespace Dorbevel.Logger.Objects
{
    using System;
    using System.Collections.Generic;
    using System.Threading;

    /// <summary>
    /// State report of a <see cref="QueuedWorkerThread{T}"/>.
    /// </summary>
    public class ThreadStateInfoArgs : EventArgs
    {
        /// <summary>
        /// States a worker reports.
        /// </summary>
        public enum WorkerState
        {
            /// <summary>The thread started.</summary>
            Started,
            /// <summary>An item is running.</summary>
            Busy,
            /// <summary>The thread runs but no item (a state report).</summary>
            Idle,
            /// <summary>The thread ended (queue empty or Stop).</summary>
            Stopped
        }

        /// <summary>
        /// Creates a report; changed is false when an unchanged state is reported again.
        /// </summary>
        public ThreadStateInfoArgs(WorkerState state, bool changed)
        {
            State = state;
            Changed = changed;
        }

        /// <summary>
        /// Reported state.
        /// </summary>
        public WorkerState State { get; private set; }

        /// <summary>
        /// false when the state did not change (a report asked for by ReportState).
        /// </summary>
        public bool Changed { get; private set; }
    }

    /// <summary>
    /// Runs queued items one after the other on a background thread that runs while items wait:
    /// it starts with the first queued item and ends when the queue is empty. Raises
    /// <see cref="ThreadStateInfo"/> (on the worker thread) whenever its state changes.
    /// </summary>
    public class QueuedWorkerThread<T> where T : QueuedWorkerItem
    {
        /// <summary>
        /// Handler of <see cref="ThreadStateInfo"/>.
        /// </summary>
        public delegate void ThreadStateInfoHandler(object source, ThreadStateInfoArgs e);

        /// <summary>
        /// Raised when the worker starts, begins an item, stops, or on <see cref="ReportState"/>.
        /// </summary>
        public event ThreadStateInfoHandler ThreadStateInfo;

        private readonly object _lock = new object();
        private readonly Queue<T> _queue = new Queue<T>();
        private T _current;
        private bool _stopRequested;
        private bool _running;

        /// <summary>
        /// True while the thread runs, i.e. while items wait or run.
        /// </summary>
        public bool IsAlive
        {
            get { lock (_lock) { return _running; } }
        }

        /// <summary>
        /// True while an item runs.
        /// </summary>
        public bool IsBusy
        {
            get { lock (_lock) { return _current != null; } }
        }

        /// <summary>
        /// Appends an item to the queue and starts the thread when it does not run.
        /// </summary>
        public void Enqueue(T item)
        {
            lock (_lock)
            {
                if (_stopRequested)
                {
                    return;
                }
                _queue.Enqueue(item);
                if (!_running)
                {
                    _running = true;
                    Thread thread = new Thread(Run);
                    thread.IsBackground = true;
                    thread.Name = "QueuedWorkerThread";
                    thread.Start();
                }
            }
        }

        /// <summary>
        /// Appends an item unless that same item is already waiting or running.
        /// </summary>
        /// <returns>false when it was already there</returns>
        public bool EnqueueOnce(T item)
        {
            lock (_lock)
            {
                if (_queue.Contains(item) || ReferenceEquals(_current, item))
                {
                    return false;
                }
                Enqueue(item);
                return true;
            }
        }

        /// <summary>
        /// Drops the items that wait (the running one goes on).
        /// </summary>
        public void Clear()
        {
            lock (_lock)
            {
                _queue.Clear();
            }
        }

        /// <summary>
        /// Drops the waiting items, aborts the running one and takes no more items until
        /// <see cref="Start"/>; a running thread reports
        /// <see cref="ThreadStateInfoArgs.WorkerState.Stopped"/> when it ends.
        /// </summary>
        public void Stop()
        {
            lock (_lock)
            {
                _stopRequested = true;
                _queue.Clear();
                if (_current != null)
                {
                    _current.Abort();
                }
            }
        }

        /// <summary>
        /// Takes items again after <see cref="Stop"/>.
        /// </summary>
        public void Start()
        {
            lock (_lock)
            {
                _stopRequested = false;
            }
        }

        /// <summary>
        /// Raises <see cref="ThreadStateInfo"/> with the present state (on the calling thread).
        /// </summary>
        public void ReportState()
        {
            ThreadStateInfoArgs.WorkerState state;
            if (!IsAlive)
            {
                state = ThreadStateInfoArgs.WorkerState.Stopped;
            }
            else
            {
                state = IsBusy ? ThreadStateInfoArgs.WorkerState.Busy : ThreadStateInfoArgs.WorkerState.Idle;
            }
            Raise(state, false);
        }

        private void Raise(ThreadStateInfoArgs.WorkerState state)
        {
            Raise(state, true);
        }

        private void Raise(ThreadStateInfoArgs.WorkerState state, bool changed)
        {
            ThreadStateInfoHandler handler = ThreadStateInfo;
            if (handler != null)
            {
                try
                {
                    handler(this, new ThreadStateInfoArgs(state, changed));
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("QueuedWorkerThread: ThreadStateInfo handler failed: " + ex.Message);
                }
            }
        }

        private void Run()
        {
            Raise(ThreadStateInfoArgs.WorkerState.Started);
            while (true)
            {
                T item;
                lock (_lock)
                {
                    if (_queue.Count == 0 || _stopRequested)
                    {
                        // IsAlive is false before the report, so a handler that checks it sees the thread gone.
                        _running = false;
                        break;
                    }
                    item = _queue.Dequeue();
                    _current = item;
                }

                Raise(ThreadStateInfoArgs.WorkerState.Busy);
                try
                {
                    item.Execute();
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("QueuedWorkerThread: item failed: " + ex);
                }
                lock (_lock)
                {
                    _current = null;
                }
            }
            Raise(ThreadStateInfoArgs.WorkerState.Stopped);
        }
    }
}
