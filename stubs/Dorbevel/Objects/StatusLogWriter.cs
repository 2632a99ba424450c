// Stand-in for the maker's library (Dorbevel.Logger.Objects): the status log; eTuber uses only its state values.
namespace Dorbevel.Logger.Objects
{
    /// <summary>
    /// Status log of the communication.
    /// </summary>
    public class StatusLogWriter
    {
        /// <summary>
        /// State of an entry; the values equal the logger states (0 error, 2 okay).
        /// </summary>
        public enum LogState
        {
            /// <summary>Error (logger state 0).</summary>
            Error = 0,
            /// <summary>Information only (logger state 1, unknown).</summary>
            Info = 1,
            /// <summary>Okay (logger state 2).</summary>
            Okay = 2
        }
    }
}
