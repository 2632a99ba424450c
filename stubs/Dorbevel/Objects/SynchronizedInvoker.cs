// Stand-in for the maker's library (Dorbevel.Logger.Objects): runs delegates on the UI thread.
namespace Dorbevel.Logger.Objects
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Reflection;
    using System.Windows.Forms;

    /// <summary>
    /// Runs delegates on the thread of <see cref="Target"/> (the main form, set by the program's start).
    /// Without a target, or while the target has no window handle, the delegate runs at once on the calling thread.
    /// After <see cref="ApplicationAbort"/> nothing runs any more.
    /// </summary>
    public static class SynchronizedInvoker
    {
        private static readonly object _lock = new object();
        private static readonly HashSet<MethodInfo> _pending = new HashSet<MethodInfo>();
        private static volatile bool _applicationAbort;

        /// <summary>
        /// The object whose thread runs the delegates (the main form).
        /// </summary>
        public static ISynchronizeInvoke Target { get; set; }

        /// <summary>
        /// true: the application ends, no delegate runs any more.
        /// </summary>
        public static bool ApplicationAbort
        {
            get { return _applicationAbort; }
            set { _applicationAbort = value; }
        }

        /// <summary>
        /// Queues the delegate to the UI thread; a call is dropped while an earlier call of the same
        /// method is still waiting there.
        /// </summary>
        public static void InvokeOnce(MethodInvoker method)
        {
            if (method == null || _applicationAbort)
            {
                return;
            }
            MethodInfo key = method.Method;
            lock (_lock)
            {
                if (_pending.Contains(key))
                {
                    return;
                }
                _pending.Add(key);
            }
            Post(delegate()
            {
                lock (_lock)
                {
                    _pending.Remove(key);
                }
                method();
            }, delegate()
            {
                lock (_lock)
                {
                    _pending.Remove(key);
                }
            });
        }

        /// <summary>
        /// Queues the delegate to the UI thread (every call runs).
        /// </summary>
        public static void Invoke(MethodInvoker method)
        {
            if (method == null || _applicationAbort)
            {
                return;
            }
            Post(method, null);
        }

        private static void Post(MethodInvoker method, MethodInvoker dropped)
        {
            ISynchronizeInvoke target = Target;
            Control control = target as Control;
            bool usable = target != null && (control == null || (control.IsHandleCreated && !control.IsDisposed));
            MethodInvoker guarded = delegate()
            {
                if (!_applicationAbort)
                {
                    method();
                }
                else if (dropped != null)
                {
                    dropped();
                }
            };
            if (!usable)
            {
                guarded();
                return;
            }
            try
            {
                target.BeginInvoke(guarded, null);
            }
            catch (InvalidOperationException)
            {
                // the window went away meanwhile: the delegate is dropped
                if (dropped != null)
                {
                    dropped();
                }
            }
        }
    }
}
