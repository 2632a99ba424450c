// Stand-in for the maker's library (Dorbevel.Logger.Objects): a list whose every access is locked.
namespace Dorbevel.Logger.Objects
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// A thread-safe list. <see cref="AddOnce"/> uses the items' Equals, so two loggers that are
    /// equal (same DeviceName and Type) are kept once. Enumeration runs over a copy.
    /// </summary>
    public class SafeList<T> : IEnumerable<T>
    {
        private readonly object _lock = new object();
        private readonly List<T> _list = new List<T>();

        /// <summary>
        /// Adds the item unless an equal one is already there.
        /// </summary>
        /// <returns>true when added</returns>
        public bool AddOnce(T item)
        {
            lock (_lock)
            {
                if (_list.Contains(item))
                {
                    return false;
                }
                _list.Add(item);
                return true;
            }
        }

        /// <summary>
        /// Removes every item.
        /// </summary>
        public void Clear()
        {
            lock (_lock)
            {
                _list.Clear();
            }
        }

        /// <summary>
        /// First item that matches, or default.
        /// </summary>
        public T Find(Predicate<T> match)
        {
            lock (_lock)
            {
                return _list.Find(match);
            }
        }

        /// <summary>
        /// Sorts with the default comparer of T.
        /// </summary>
        public void Sort()
        {
            lock (_lock)
            {
                _list.Sort();
            }
        }

        /// <summary>
        /// Copy of the items.
        /// </summary>
        public T[] ToArray()
        {
            lock (_lock)
            {
                return _list.ToArray();
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return ((IEnumerable<T>)ToArray()).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
