// Stand-in for the maker's library (Dorbevel.Logger.Communication): the command factory and the commands, which talk to the simulated loggers.
namespace Dorbevel.Logger.Communication
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.Threading;
    using Dorbevel.Logger.Communication.Devices;
    using Dorbevel.Logger.Objects;
    using InTheHand.Net;

    /// <summary>
    /// Base of the commands: connects to the logger over its comm type and reports its outcome.
    /// A logger that is missing, does not answer, or (Bluetooth) is not paired gives Timeout after a short wait.
    /// </summary>
    public abstract class LoggerCommand : QueuedWorkerItem
    {
        /// <summary>Wait before a missing answer counts as timeout (ms).</summary>
        internal const int TimeoutMs = 1500;
        /// <summary>Time of one exchange with the logger (ms).</summary>
        internal const int LatencyMs = 40;

        /// <summary>
        /// Creates a command to a logger.
        /// </summary>
        protected LoggerCommand(BasicLogger logger, string info)
        {
            Logger = logger;
            Info = info;
        }

        /// <summary>Target logger.</summary>
        internal BasicLogger Logger { get; private set; }

        /// <summary>Progress text of this command.</summary>
        public string Info { get; private set; }

        /// <summary>Outcome: succeeded.</summary>
        public bool Succeeded { get; protected set; }

        /// <summary>Outcome: no answer.</summary>
        public bool TimedOut { get; protected set; }

        /// <summary>Abort check of an enclosing sequence.</summary>
        internal DoActionAbortCallback ParentAbort { get; set; }

        /// <summary>Own abort check (from the caller).</summary>
        protected DoActionAbortCallback AbortCheck { get; set; }

        /// <summary>
        /// true when this command should stop.
        /// </summary>
        protected internal bool ShouldAbort()
        {
            return Aborted || (AbortCheck != null && AbortCheck()) || (ParentAbort != null && ParentAbort());
        }

        /// <summary>
        /// Sleeps in slices; false when aborted meanwhile.
        /// </summary>
        protected internal bool Wait(int ms)
        {
            int waited = 0;
            while (waited < ms)
            {
                if (ShouldAbort())
                {
                    return false;
                }
                int step = Math.Min(25, ms - waited);
                Thread.Sleep(step);
                waited += step;
            }
            return !ShouldAbort();
        }

        /// <summary>
        /// Opens the link to the logger: the device, or null with args.Timeout set.
        /// </summary>
        protected SimulatedDevice Connect(ResponseArgs args)
        {
            SimulatedDevice d = Logger == null ? null : Logger.FindDevice();
            if (Logger != null && Logger.CanConnect(d))
            {
                Thread.Sleep(LatencyMs);
                return d;
            }
            Wait(TimeoutMs);
            args.Timeout = true;
            args.Result = false;
            return null;
        }

        /// <summary>
        /// Records the outcome from the args.
        /// </summary>
        protected void Finish(ResponseArgs args)
        {
            Succeeded = args.Result;
            TimedOut = args.Timeout;
        }

        /// <summary>
        /// Identifier of the series with a 1-based index.
        /// </summary>
        internal static string SeriesIdentifier(int index)
        {
            return index.ToString("000", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Creates the commands to one logger (<see cref="BasicLogger.CmdFactory"/>). The bool parameters are
    /// kept for the callers (always synchronous here: every command runs on the handler's worker).
    /// </summary>
    public class CommandFactory
    {
        private readonly BasicLogger _logger;

        /// <summary>
        /// A factory for a logger.
        /// </summary>
        public CommandFactory(BasicLogger logger)
        {
            _logger = logger;
        }

        /// <summary>Sets the logger clock.</summary>
        public QueuedWorkerItem CreateCmdDateTime(DateTimeResponseHandler handler, bool b1, DateTime dateTime, bool b2)
        {
            return new Cmd<DateTimeResponseArgs>(_logger, "Setting clock", delegate(SimulatedDevice d, DateTimeResponseArgs a, LoggerCommand c)
            {
                d.SetClock(dateTime);
                a.LoggerTime = d.Clock;
                a.Result = true;
            }, delegate(object s, DateTimeResponseArgs a) { if (handler != null) handler(s, a); });
        }

        /// <summary>Reads the battery level.</summary>
        public QueuedWorkerItem CreateCmdETAkkuLevel(ETAkkuLevelResponseHandler handler, bool b)
        {
            return new Cmd<ETAkkuLevelResponseArgs>(_logger, "Reading battery level", delegate(SimulatedDevice d, ETAkkuLevelResponseArgs a, LoggerCommand c)
            {
                a.Level = d.BatteryLevel;
                a.Result = true;
            }, delegate(object s, ETAkkuLevelResponseArgs a) { if (handler != null) handler(s, a); });
        }

        /// <summary>Deletes the stored series (password checked), erasing blockCount blocks with progress.</summary>
        public QueuedWorkerItem CreateCmdETDeleteData(DeleteDataResponseHandler handler, ProgressInfoEventHandler progress, bool b1, bool b2, string password, int blockCount)
        {
            return new Cmd<DeleteDataResponseArgs>(_logger, "Deleting data", delegate(SimulatedDevice d, DeleteDataResponseArgs a, LoggerCommand c)
            {
                bool valid;
                a.Result = d.Delete(password, blockCount, delegate(int i, int n)
                {
                    if (progress != null)
                    {
                        progress(c, new ProgressInfoEventArgs(string.Format(CultureInfo.InvariantCulture, "Deleting block {0} of {1}", i, n), i, n));
                    }
                }, c.ShouldAbort, out valid);
                a._passwordValid = valid;
            }, delegate(object s, DeleteDataResponseArgs a) { if (handler != null) handler(s, a); });
        }

        /// <summary>Reads the operation mode; the clock counts as off when it differs by more than dateTimeSyncDiffSeconds.</summary>
        public QueuedWorkerItem CreateCmdETOperationMode(ETOperationModeResponseHandler handler, bool b, double dateTimeSyncDiffSeconds)
        {
            return new Cmd<ETOperationModeResponseArgs>(_logger, "Reading operation mode", delegate(SimulatedDevice d, ETOperationModeResponseArgs a, LoggerCommand c)
            {
                bool running = d.Running != null;
                a.CountOfMeasurementSeries = d.SeriesCount;
                a.RemainMeasDuration = d.RemainingDuration;
                a.Status.MeasurementTaskActive = running;
                a.Status.DataCollectActive = running;
                a.StorageInUse = d.StorageInUse;
                a.LoggerTime = d.Clock;
                a.TimestampSyncRecommended = Math.Abs((a.LoggerTime - DateTime.Now).TotalSeconds) > dateTimeSyncDiffSeconds;
                a.Result = true;
            }, delegate(object s, ETOperationModeResponseArgs a) { if (handler != null) handler(s, a); });
        }

        /// <summary>Starts a measurement; with onlineEnabled the logger then sends online values every requestInterval until it ends.</summary>
        public QueuedWorkerItem CreateCmdETStartMeasurement(ETStartMeasurementResponseHandler handler, ETOnlineResponseHandler online, ETOnlineFinishedResponseHandler onlineFinished,
            DoActionAbortCallback abort, bool b, TimeSpan duration, string comment, string deviceName, bool onlineEnabled, TimeSpan requestInterval)
        {
            Cmd<ETStartMeasurementResponseArgs> cmd = new Cmd<ETStartMeasurementResponseArgs>(_logger, "Starting measurement", delegate(SimulatedDevice d, ETStartMeasurementResponseArgs a, LoggerCommand c)
            {
                a.DeviceName = deviceName;
                SimulatedSeries series = d.StartMeasurement(duration, comment ?? string.Empty);
                if (series == null)
                {
                    a.Result = false;
                    return;
                }
                a.Timestamp = series.Start;
                a.Duration = series.Duration;
                a.SerieIdentifier = LoggerCommand.SeriesIdentifier(d.SeriesList().IndexOf(series) + 1);
                a.Result = true;
                if (onlineEnabled)
                {
                    object source = c;
                    d.StartOnline(requestInterval, delegate(double value)
                    {
                        if (online != null)
                        {
                            ETOnlineResponseArgs args = new ETOnlineResponseArgs();
                            args.Value = value;
                            online(source, args);
                        }
                    }, delegate()
                    {
                        if (onlineFinished != null)
                        {
                            onlineFinished(source, EventArgs.Empty);
                        }
                    });
                }
            }, delegate(object s, ETStartMeasurementResponseArgs a) { if (handler != null) handler(s, a); });
            cmd.SetAbortCheck(abort);
            return cmd;
        }

        /// <summary>Stops the running measurement.</summary>
        public QueuedWorkerItem CreateCmdETStopMeasurement(ETStopMeasurementResponseHandler handler, bool b)
        {
            return new Cmd<ETStopMeasurementResponseArgs>(_logger, "Stopping measurement", delegate(SimulatedDevice d, ETStopMeasurementResponseArgs a, LoggerCommand c)
            {
                a.Result = d.StopMeasurement();
            }, delegate(object s, ETStopMeasurementResponseArgs a) { if (handler != null) handler(s, a); });
        }

        /// <summary>Sets the test output.</summary>
        public QueuedWorkerItem CreateCmdETTestOutput(ETTestOutputResponseHandler handler, bool b, TestOutputMode mode)
        {
            return new Cmd<ETTestOutputResponseArgs>(_logger, "Setting test output", delegate(SimulatedDevice d, ETTestOutputResponseArgs a, LoggerCommand c)
            {
                d.TestOutput = (int)mode;
                a.Result = true;
            }, delegate(object s, ETTestOutputResponseArgs a) { if (handler != null) handler(s, a); });
        }

        /// <summary>Sets the saving threshold of the next measurement.</summary>
        public QueuedWorkerItem CreateCmdETThresholdForSaving(ETThresholdForSavingResponseHandler handler, bool b, double threshold)
        {
            return new Cmd<ETThresholdForSavingResponseArgs>(_logger, "Setting saving threshold", delegate(SimulatedDevice d, ETThresholdForSavingResponseArgs a, LoggerCommand c)
            {
                a.Result = d.SetSavingThreshold(threshold);
            }, delegate(object s, ETThresholdForSavingResponseArgs a) { if (handler != null) handler(s, a); });
        }

        /// <summary>Sets the vibration threshold (-1 off).</summary>
        public QueuedWorkerItem CreateCmdETVibrationThreshold(ETVibrationThresholdResponseHandler handler, bool b, int threshold)
        {
            return new Cmd<ETVibrationThresholdResponseArgs>(_logger, "Setting vibration threshold", delegate(SimulatedDevice d, ETVibrationThresholdResponseArgs a, LoggerCommand c)
            {
                a.Result = d.SetVibrationThreshold(threshold);
            }, delegate(object s, ETVibrationThresholdResponseArgs a) { if (handler != null) handler(s, a); });
        }

        /// <summary>Sends a free-text command (the logger knows VER, SERIAL, BAT, MEM, TIME, SERIES).</summary>
        public QueuedWorkerItem CreateCmdFreetextCommand(FreetextCommandResponseHandler handler, bool b, string command)
        {
            return new Cmd<FreetextCommandResponseArgs>(_logger, "Sending command", delegate(SimulatedDevice d, FreetextCommandResponseArgs a, LoggerCommand c)
            {
                string response;
                a.Result = d.Freetext(command, out response);
                a.Response = response;
            }, delegate(object s, FreetextCommandResponseArgs a) { if (handler != null) handler(s, a); });
        }

        /// <summary>Runs commands in order with progress; stops at the first failure or abort.</summary>
        public QueuedWorkerItem CreateCmdSequence(SequenceResponseHandler handler, ProgressInfoEventHandler progress, DoActionAbortCallback abort, bool b1, List<QueuedWorkerItem> cmds, bool b2)
        {
            return new CmdSequence(_logger, handler, progress, abort, cmds);
        }

        /// <summary>Reads the serial number.</summary>
        public QueuedWorkerItem CreateCmdSerialNo(SerialResponseHandler handler, bool b)
        {
            return new Cmd<SerialResponseArgs>(_logger, "Reading serial number", delegate(SimulatedDevice d, SerialResponseArgs a, LoggerCommand c)
            {
                a._serial = d.Serial;
                a.Result = true;
            }, delegate(object s, SerialResponseArgs a) { if (handler != null) handler(s, a); });
        }

        /// <summary>Reads the list of stored series.</summary>
        public QueuedWorkerItem CreateCmdETMeasurementSeriesList(ETMeasurementSeriesListResponseHandler handler, bool b)
        {
            return new Cmd<ETMeasurementSeriesListResponseArgs>(_logger, "Reading measurement series", delegate(SimulatedDevice d, ETMeasurementSeriesListResponseArgs a, LoggerCommand c)
            {
                List<SimulatedSeries> list = d.SeriesList();
                for (int i = 0; i < list.Count; i++)
                {
                    MeasurementSeriesInfo info = new MeasurementSeriesInfo();
                    info.Index = (ushort)(i + 1);
                    info.Name = list[i].Name;
                    info.Timestamp = list[i].Start;
                    a.Series.Add(info);
                }
                a.Result = true;
            }, delegate(object s, ETMeasurementSeriesListResponseArgs a) { if (handler != null) handler(s, a); });
        }

        /// <summary>Reads a stored series out (a block of rows per 50 ms, with progress; abortable).</summary>
        public QueuedWorkerItem CreateCmdETReadOut(ETReadOutResponseHandler handler, ProgressInfoEventHandler progress, DoActionAbortCallback abort, bool b, ushort seriesIndex)
        {
            Cmd<ETReadOutResponseArgs> cmd = new Cmd<ETReadOutResponseArgs>(_logger, "Reading measurement rows", delegate(SimulatedDevice d, ETReadOutResponseArgs a, LoggerCommand c)
            {
                ReadOut(d, a, c, progress, seriesIndex);
            }, delegate(object s, ETReadOutResponseArgs a) { if (handler != null) handler(s, a); });
            cmd.SetAbortCheck(abort);
            return cmd;
        }

        /// <summary>Reads the signal strength.</summary>
        public QueuedWorkerItem CreateCmdRssi(RssiResponseHandler handler, bool b)
        {
            return new Cmd<RssiResponseArgs>(_logger, "Reading RSSI", delegate(SimulatedDevice d, RssiResponseArgs a, LoggerCommand c)
            {
                a.Rssi = d.Rssi;
                a.Result = true;
            }, delegate(object s, RssiResponseArgs a) { if (handler != null) handler(s, a); });
        }

        private const int ReadBlockRows = 100;
        private const int ReadBlockMs = 50;

        private void ReadOut(SimulatedDevice d, ETReadOutResponseArgs a, LoggerCommand c, ProgressInfoEventHandler progress, ushort seriesIndex)
        {
            a.DeviceIdentifier = _logger.DeviceName;
            a.Data = CSVConverter.CreateTable(new string[] { _logger.DataChannel });
            SimulatedSeries series = d.GetSeries(seriesIndex);
            if (series == null)
            {
                a.Result = false;
                return;
            }
            DateTime now = d.Clock;
            string id = LoggerCommand.SeriesIdentifier(seriesIndex);
            a.MeasurementSeriesIdentifier = id;
            a.MeasurementSeriesTimestamp = series.Start;
            List<KeyValuePair<DateTime, double>> rows = new List<KeyValuePair<DateTime, double>>(series.Rows(now));
            MeasurementStatistics stats = new MeasurementStatistics(5, _logger.DataChannel);
            double max = double.MinValue;
            double sum = 0;
            for (int i = 0; i < rows.Count; i++)
            {
                if (i % ReadBlockRows == 0)
                {
                    if (i > 0 && progress != null)
                    {
                        progress(c, new ProgressInfoEventArgs(string.Format(CultureInfo.InvariantCulture, "Reading rows {0} of {1}", i, rows.Count), i, rows.Count));
                    }
                    if (!c.Wait(ReadBlockMs))
                    {
                        a.Aborted = true;
                        a.Result = false;
                        return;
                    }
                }
                DateTime ts = rows[i].Key;
                a.Data.Rows.Add(i + 1, ts.Date, ts.ToString("HH:mm:ss", CultureInfo.InvariantCulture), id, ts, rows[i].Value);
                max = Math.Max(max, rows[i].Value);
                sum += rows[i].Value;
            }
            if (progress != null && rows.Count > 0)
            {
                progress(c, new ProgressInfoEventArgs(string.Format(CultureInfo.InvariantCulture, "Reading rows {0} of {1}", rows.Count, rows.Count), rows.Count, rows.Count));
            }
            DateTime end = series.Start + series.Duration;
            a.From = rows.Count > 0 ? rows[0].Key : series.Start;
            a.To = rows.Count > 0 ? rows[rows.Count - 1].Key : (end < now ? end : now);
            if (rows.Count > 0)
            {
                stats.CountOfMeasurements = (ulong)rows.Count;
                stats.MaxMeasurement = max;
                stats.SumOfMeasurements = sum;
                a.Statistics[5] = stats;
            }
            a.Result = true;
        }
    }

    /// <summary>
    /// A command whose work is a delegate on the connected device.
    /// </summary>
    internal class Cmd<TArgs> : LoggerCommand where TArgs : ResponseArgs, new()
    {
        internal delegate void Work(SimulatedDevice device, TArgs args, LoggerCommand cmd);
        internal delegate void Reply(object source, TArgs args);

        private readonly Work _work;
        private readonly Reply _reply;

        internal Cmd(BasicLogger logger, string info, Work work, Reply reply)
            : base(logger, info)
        {
            _work = work;
            _reply = reply;
        }

        internal void SetAbortCheck(DoActionAbortCallback abort)
        {
            AbortCheck = abort;
        }

        public override void Execute()
        {
            TArgs args = new TArgs();
            SimulatedDevice d = Connect(args);
            if (d != null)
            {
                _work(d, args, this);
            }
            Finish(args);
            _reply(this, args);
        }
    }

    /// <summary>
    /// Runs its commands in order, reporting progress before each; the result is false when one failed or it was aborted.
    /// </summary>
    internal class CmdSequence : LoggerCommand
    {
        private readonly SequenceResponseHandler _handler;
        private readonly ProgressInfoEventHandler _progress;
        private readonly List<QueuedWorkerItem> _cmds;
        private QueuedWorkerItem _running;

        internal CmdSequence(BasicLogger logger, SequenceResponseHandler handler, ProgressInfoEventHandler progress, DoActionAbortCallback abort, List<QueuedWorkerItem> cmds)
            : base(logger, "Sequence")
        {
            _handler = handler;
            _progress = progress;
            _cmds = cmds != null ? new List<QueuedWorkerItem>(cmds) : new List<QueuedWorkerItem>();
            AbortCheck = abort;
        }

        public override void Abort()
        {
            base.Abort();
            QueuedWorkerItem running = _running;
            if (running != null)
            {
                running.Abort();
            }
        }

        public override void Execute()
        {
            SequenceResponseArgs args = new SequenceResponseArgs();
            args.Result = true;
            for (int i = 0; i < _cmds.Count; i++)
            {
                if (ShouldAbort())
                {
                    args.Aborted = true;
                    args.Result = false;
                    break;
                }
                QueuedWorkerItem item = _cmds[i];
                LoggerCommand cmd = item as LoggerCommand;
                if (_progress != null)
                {
                    _progress(this, new ProgressInfoEventArgs(string.Format(CultureInfo.InvariantCulture, "{0} ({1}/{2})", cmd != null ? cmd.Info : "Command", i + 1, _cmds.Count), i + 1, _cmds.Count));
                }
                if (cmd != null)
                {
                    cmd.ParentAbort = ShouldAbort;
                }
                _running = item;
                item.Execute();
                _running = null;
                if (cmd != null && !cmd.Succeeded)
                {
                    args.Result = false;
                    args.Timeout = cmd.TimedOut;
                    args.Aborted = ShouldAbort();
                    break;
                }
            }
            Finish(args);
            if (_handler != null)
            {
                _handler(this, args);
            }
        }
    }

    /// <summary>
    /// Pairs the PC with a Bluetooth logger (by address, with a PIN).
    /// </summary>
    public class QueuedCmdPairingRequest : LoggerCommand
    {
        /// <summary>
        /// Creates a pairing request (b kept for the callers).
        /// </summary>
        public QueuedCmdPairingRequest(bool b)
            : base(null, "Pairing")
        {
            Pin = string.Empty;
        }

        /// <summary>Raised with the result.</summary>
        public event PairingResponseHandler PairingResponse;

        /// <summary>Logger address.</summary>
        public BluetoothEndPoint Address { get; set; }

        /// <summary>PIN typed by the user.</summary>
        public string Pin { get; set; }

        /// <summary>Read the device data after pairing (kept for the callers).</summary>
        public bool RequestData { get; set; }

        /// <summary>Echoed in the answer: true asks the receiver to unselect the device.</summary>
        public bool UnSelectDevice { get; set; }

        public override void Execute()
        {
            PairingResponseArgs args = new PairingResponseArgs();
            args._unSelectDevice = UnSelectDevice;
            SimulatedDevice d = Address == null ? null : DeviceRegistry.Find(SimCommType.Bluetooth, Address.Address.ToString());
            if (d == null || !d.Answering || DeviceRegistry.Radios.Length == 0)
            {
                Wait(TimeoutMs);
                args.Timeout = true;
            }
            else
            {
                Wait(300);
                args.Result = d.Pair(Pin);
            }
            args._result = args.Result;
            Finish(args);
            PairingResponseHandler handler = PairingResponse;
            if (handler != null)
            {
                handler(this, args);
            }
        }
    }
}
