// Stand-in for the maker's library (Dorbevel): an event at one point in time of a measurement.
using System;

namespace Dorbevel.Logger.Objects
{
    /// <summary>
    /// A single event (time marker) at Timestamp.
    /// </summary>
    public class SingleEvent
    {
        public SingleEvent(ushort index, bool b, DateTime timestamp)
        {
            Index = index;
            Timestamp = timestamp;
        }

        public ushort Index { get; private set; }

        public DateTime Timestamp { get; private set; }
    }
}
