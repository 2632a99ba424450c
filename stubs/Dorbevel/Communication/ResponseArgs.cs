// Stand-in for the maker's library (Dorbevel.Logger.Communication): the answers of the commands (response args) and their handler delegates.
namespace Dorbevel.Logger.Communication
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using Dorbevel.Logger.Objects;

    /// <summary>Answer of a command.</summary>
    public class ResponseArgs : EventArgs
    {
        /// <summary>true: the command succeeded.</summary>
        public bool Result;
        /// <summary>true: the logger did not answer.</summary>
        public bool Timeout;
    }

    /// <summary>Answer of the clock setting.</summary>
    public class DateTimeResponseArgs : ResponseArgs
    {
        /// <summary>Logger clock after the command.</summary>
        public DateTime LoggerTime;
    }

    /// <summary>Answer of the delete command.</summary>
    public class DeleteDataResponseArgs : ResponseArgs
    {
        /// <summary>false: the password was wrong.</summary>
        public bool _passwordValid;
    }

    /// <summary>Battery level.</summary>
    public class ETAkkuLevelResponseArgs : ResponseArgs
    {
        /// <summary>Battery level in percent.</summary>
        public double Level;
    }

    /// <summary>Status flags of the operation mode.</summary>
    public class OperationModeStatus
    {
        /// <summary>A measurement task runs.</summary>
        public bool MeasurementTaskActive;
        /// <summary>Data are being collected.</summary>
        public bool DataCollectActive;
    }

    /// <summary>Operation mode of the logger.</summary>
    public class ETOperationModeResponseArgs : ResponseArgs
    {
        /// <summary>Stored measurement series (a running one included).</summary>
        public int CountOfMeasurementSeries;
        /// <summary>Time left of the running measurement (zero when none runs).</summary>
        public TimeSpan RemainMeasDuration;
        /// <summary>Status flags.</summary>
        public OperationModeStatus Status = new OperationModeStatus();
        /// <summary>Memory in use, percent.</summary>
        public double StorageInUse;
        /// <summary>The logger clock differs from the PC by more than the allowed difference.</summary>
        public bool TimestampSyncRecommended;
        /// <summary>Logger clock.</summary>
        public DateTime LoggerTime;
    }

    /// <summary>A read-out series.</summary>
    public class ETReadOutResponseArgs : ResponseArgs
    {
        /// <summary>true: aborted by the user or the program's end.</summary>
        public bool Aborted;
        /// <summary>Rows: Index, Date, Time, Serie, Timestamp, one double column per channel ("Load").</summary>
        public DataTable Data;
        /// <summary>Logger name.</summary>
        public string DeviceIdentifier = string.Empty;
        /// <summary>First timestamp (series start when empty).</summary>
        public DateTime From;
        /// <summary>Last timestamp (series end when empty).</summary>
        public DateTime To;
        /// <summary>Series identifier.</summary>
        public string MeasurementSeriesIdentifier = string.Empty;
        /// <summary>Series start.</summary>
        public DateTime MeasurementSeriesTimestamp;
        /// <summary>Statistics per channel column index (5..).</summary>
        public Dictionary<ushort, MeasurementStatistics> Statistics = new Dictionary<ushort, MeasurementStatistics>();
    }

    /// <summary>Answer of the start command.</summary>
    public class ETStartMeasurementResponseArgs : ResponseArgs
    {
        /// <summary>Logger name.</summary>
        public string DeviceName = string.Empty;
        /// <summary>Duration of the measurement.</summary>
        public TimeSpan Duration;
        /// <summary>Identifier of the new series.</summary>
        public string SerieIdentifier = string.Empty;
        /// <summary>Start (logger clock).</summary>
        public DateTime Timestamp;
    }

    /// <summary>Answer of the stop command.</summary>
    public class ETStopMeasurementResponseArgs : ResponseArgs
    {
    }

    /// <summary>Answer of the test output command.</summary>
    public class ETTestOutputResponseArgs : ResponseArgs
    {
    }

    /// <summary>Answer of the saving threshold command.</summary>
    public class ETThresholdForSavingResponseArgs : ResponseArgs
    {
    }

    /// <summary>Answer of the vibration threshold command.</summary>
    public class ETVibrationThresholdResponseArgs : ResponseArgs
    {
    }

    /// <summary>Answer of a free-text command.</summary>
    public class FreetextCommandResponseArgs : ResponseArgs
    {
        /// <summary>Text the logger answered.</summary>
        public string Response = string.Empty;
    }

    /// <summary>Answer of a pairing request.</summary>
    public class PairingResponseArgs : ResponseArgs
    {
        /// <summary>true: paired.</summary>
        public bool _result;
        /// <summary>Echo of the request's UnSelectDevice.</summary>
        public bool _unSelectDevice;
    }

    /// <summary>Answer of an unpairing request.</summary>
    public class UnpairingResponseArgs : ResponseArgs
    {
        /// <summary>true: unpaired.</summary>
        public bool _result;
    }

    /// <summary>Result of a command sequence.</summary>
    public class SequenceResponseArgs : ResponseArgs
    {
        /// <summary>true: aborted.</summary>
        public bool Aborted;
    }

    /// <summary>Serial number of the logger.</summary>
    public class SerialResponseArgs : ResponseArgs
    {
        /// <summary>Serial number.</summary>
        public string _serial = string.Empty;
    }

    /// <summary>Progress of a command or sequence.</summary>
    public class ProgressInfoEventArgs : EventArgs
    {
        /// <summary>Creates progress info.</summary>
        public ProgressInfoEventArgs(string info, int current, int max)
        {
            _info = info;
            _current = current;
            _max = max;
        }

        /// <summary>Text.</summary>
        public string _info;
        /// <summary>Steps done.</summary>
        public int _current;
        /// <summary>Steps in all.</summary>
        public int _max;
    }

    /// <summary>One online value of a running measurement.</summary>
    public class ETOnlineResponseArgs : EventArgs
    {
        /// <summary>Present load.</summary>
        public double Value;
    }

    /// <summary>A series stored on the logger.</summary>
    public class MeasurementSeriesInfo
    {
        /// <summary>Index (1..) used to read it out.</summary>
        public ushort Index;
        /// <summary>Name (comment given at start).</summary>
        public string Name;
        /// <summary>Start (logger clock).</summary>
        public DateTime Timestamp;
    }

    /// <summary>The series stored on the logger.</summary>
    public class ETMeasurementSeriesListResponseArgs : ResponseArgs
    {
        /// <summary>Series, in order.</summary>
        public List<MeasurementSeriesInfo> Series = new List<MeasurementSeriesInfo>();
    }

    /// <summary>Signal strength of the logger.</summary>
    public class RssiResponseArgs : ResponseArgs
    {
        /// <summary>RSSI in dBm (negative).</summary>
        public double Rssi;
    }

    /// <summary>Handler of a clock setting answer.</summary>
    public delegate void DateTimeResponseHandler(object source, DateTimeResponseArgs e);
    /// <summary>Handler of a delete answer.</summary>
    public delegate void DeleteDataResponseHandler(object source, DeleteDataResponseArgs e);
    /// <summary>Handler of a battery answer.</summary>
    public delegate void ETAkkuLevelResponseHandler(object source, ETAkkuLevelResponseArgs e);
    /// <summary>Handler of the end of the online values (EventArgs.Empty).</summary>
    public delegate void ETOnlineFinishedResponseHandler(object source, EventArgs e);
    /// <summary>Handler of an online value (the args are ETOnlineResponseArgs).</summary>
    public delegate void ETOnlineResponseHandler(object source, EventArgs e);
    /// <summary>Handler of an operation mode answer.</summary>
    public delegate void ETOperationModeResponseHandler(object source, ETOperationModeResponseArgs e);
    /// <summary>Handler of a read-out answer.</summary>
    public delegate void ETReadOutResponseHandler(object source, ETReadOutResponseArgs e);
    /// <summary>Handler of a start answer.</summary>
    public delegate void ETStartMeasurementResponseHandler(object source, ETStartMeasurementResponseArgs e);
    /// <summary>Handler of a stop answer.</summary>
    public delegate void ETStopMeasurementResponseHandler(object source, ETStopMeasurementResponseArgs e);
    /// <summary>Handler of a test output answer.</summary>
    public delegate void ETTestOutputResponseHandler(object source, ETTestOutputResponseArgs e);
    /// <summary>Handler of a saving threshold answer.</summary>
    public delegate void ETThresholdForSavingResponseHandler(object source, ETThresholdForSavingResponseArgs e);
    /// <summary>Handler of a vibration threshold answer.</summary>
    public delegate void ETVibrationThresholdResponseHandler(object source, ETVibrationThresholdResponseArgs e);
    /// <summary>Handler of a free-text answer.</summary>
    public delegate void FreetextCommandResponseHandler(object source, FreetextCommandResponseArgs e);
    /// <summary>Handler of a pairing answer.</summary>
    public delegate void PairingResponseHandler(object source, PairingResponseArgs e);
    /// <summary>Handler of progress info.</summary>
    public delegate void ProgressInfoEventHandler(object source, ProgressInfoEventArgs e);
    /// <summary>Handler of a sequence result.</summary>
    public delegate void SequenceResponseHandler(object source, SequenceResponseArgs e);
    /// <summary>Handler of a serial number answer.</summary>
    public delegate void SerialResponseHandler(object source, SerialResponseArgs e);
    /// <summary>Handler of a series list answer.</summary>
    public delegate void ETMeasurementSeriesListResponseHandler(object source, ETMeasurementSeriesListResponseArgs e);
    /// <summary>Handler of an RSSI answer.</summary>
    public delegate void RssiResponseHandler(object source, RssiResponseArgs e);
    /// <summary>Asked by running commands: true = stop now.</summary>
    public delegate bool DoActionAbortCallback();
}
