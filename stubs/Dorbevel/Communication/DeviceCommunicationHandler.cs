// Stand-in for the maker's library (Dorbevel.Logger.Communication): the communication handler that queues the commands and hands their answers to the program on the UI thread.
namespace Dorbevel.Logger.Communication
{
    using System;
    using System.Collections.Generic;
    using Dorbevel.Logger.Objects;

    /// <summary>
    /// Runs the commands to the loggers on its worker thread (one after the other) and hands each answer
    /// to the callback the program registered with the matching Set*Callback, on the UI thread
    /// (<see cref="SynchronizedInvoker.Invoke"/>). Ready once constructed.
    /// </summary>
    public class DeviceCommunicationHandler
    {
        #region Callback types

        /// <summary>Receives a clock setting answer.</summary>
        public delegate void DateTimeCallback(DateTimeResponseArgs args);
        /// <summary>Receives a delete answer.</summary>
        public delegate void DeleteDataCallback(DeleteDataResponseArgs args);
        /// <summary>Receives a battery answer.</summary>
        public delegate void ETAkkuLevelCallback(ETAkkuLevelResponseArgs args);
        /// <summary>Receives an operation mode answer.</summary>
        public delegate void ETOperationModeCallback(ETOperationModeResponseArgs args);
        /// <summary>Receives a read-out answer.</summary>
        public delegate void ETReadOutCallback(ETReadOutResponseArgs args);
        /// <summary>Receives a start answer.</summary>
        public delegate void ETStartMeasurementCallback(ETStartMeasurementResponseArgs args);
        /// <summary>Receives a stop answer.</summary>
        public delegate void ETStopMeasurementCallback(ETStopMeasurementResponseArgs args);
        /// <summary>Receives a test output answer.</summary>
        public delegate void ETTestOutputCallback(ETTestOutputResponseArgs args);
        /// <summary>Receives a saving threshold answer.</summary>
        public delegate void ETThresholdForSavingCallback(ETThresholdForSavingResponseArgs args);
        /// <summary>Receives a vibration threshold answer.</summary>
        public delegate void ETVibrationThresholdCallback(ETVibrationThresholdResponseArgs args);
        /// <summary>Receives a free-text answer.</summary>
        public delegate void FreetextCommandCallback(FreetextCommandResponseArgs args);
        /// <summary>Receives a pairing answer.</summary>
        public delegate void PairingCallback(PairingResponseArgs args);
        /// <summary>Receives an unpairing answer.</summary>
        public delegate void UnpairingCallback(UnpairingResponseArgs args);
        /// <summary>Receives progress info.</summary>
        public delegate void ProgressCallback(ProgressInfoEventArgs args);
        /// <summary>Receives a sequence result.</summary>
        public delegate void SequenceCallback(SequenceResponseArgs args);
        /// <summary>Receives a serial number answer.</summary>
        public delegate void SerialCallback(SerialResponseArgs args);
        /// <summary>Receives a series list answer.</summary>
        public delegate void ETMeasurementSeriesListCallback(ETMeasurementSeriesListResponseArgs args);
        /// <summary>Receives an RSSI answer.</summary>
        public delegate void RssiCallback(RssiResponseArgs args);
        /// <summary>Receives an online value.</summary>
        public delegate void ETOnlineCallback(ETOnlineResponseArgs args);

        #endregion

        private static readonly List<WeakReference> _instances = new List<WeakReference>();

        private readonly QueuedWorkerThread<QueuedWorkerItem> _worker = new QueuedWorkerThread<QueuedWorkerItem>();
        private readonly SafeList<BasicLogger> _loggers = new SafeList<BasicLogger>();
        private volatile BasicLogger _currentLogger;
        private volatile bool _actionAbort;
        private volatile bool _applicationAbort;
        private readonly bool _initialized;

        private volatile DateTimeCallback _dateTimeCallback;
        private volatile DeleteDataCallback _deleteDataCallback;
        private volatile ETAkkuLevelCallback _akkuLevelCallback;
        private volatile ETOperationModeCallback _operationModeCallback;
        private volatile ETReadOutCallback _readOutCallback;
        private volatile ETStartMeasurementCallback _startMeasurementCallback;
        private volatile ETStopMeasurementCallback _stopMeasurementCallback;
        private volatile ETTestOutputCallback _testOutputCallback;
        private volatile ETThresholdForSavingCallback _thresholdForSavingCallback;
        private volatile ETVibrationThresholdCallback _vibrationThresholdCallback;
        private volatile FreetextCommandCallback _freetextCommandCallback;
        private volatile PairingCallback _pairingCallback;
        private volatile UnpairingCallback _unpairingCallback;
        private volatile ProgressCallback _progressCallback;
        private volatile SequenceCallback _sequenceCallback;
        private volatile SerialCallback _serialCallback;
        private volatile ETMeasurementSeriesListCallback _seriesListCallback;
        private volatile RssiCallback _rssiCallback;
        private volatile ETOnlineCallback _onlineCallback;

        /// <summary>
        /// Creates the handler (its worker thread starts with the first command).
        /// </summary>
        public DeviceCommunicationHandler()
        {
            // A new item on the worker is a new action: an abort of the previous one does not reach it.
            _worker.ThreadStateInfo += delegate(object source, ThreadStateInfoArgs e)
            {
                if (e.Changed && e.State == ThreadStateInfoArgs.WorkerState.Busy)
                {
                    _actionAbort = false;
                }
            };
            lock (_instances)
            {
                _instances.Add(new WeakReference(this));
            }
            _initialized = true;
        }

        #region Properties

        /// <summary>Ready to communicate.</summary>
        public bool Initialized
        {
            get { return _initialized; }
        }

        /// <summary>The worker that runs the commands.</summary>
        public QueuedWorkerThread<QueuedWorkerItem> QueuedWorker
        {
            get { return _worker; }
        }

        /// <summary>The loggers found by the discovery.</summary>
        public SafeList<BasicLogger> Loggers
        {
            get { return _loggers; }
        }

        /// <summary>The selected logger, null when none is.</summary>
        public BasicLogger CurrentlySelectedLogger
        {
            get { return _currentLogger; }
            set { _currentLogger = value; }
        }

        /// <summary>true: the running action (e.g. a read-out) stops; a command queued later is not affected.</summary>
        public bool CurrentActionAbort
        {
            get { return _actionAbort; }
            set { _actionAbort = value; }
        }

        /// <summary>
        /// true: the program ends: the running command aborts, waiting ones are dropped and the worker
        /// stops, reporting ThreadStateInfo. Setting false afterwards clears the flag; the worker stays stopped.
        /// </summary>
        public bool ApplicationAbort
        {
            get { return _applicationAbort; }
            set
            {
                _applicationAbort = value;
                if (value)
                {
                    _worker.Stop();
                }
                else
                {
                    // Communication goes on: a worker stopped by an earlier abort takes commands again.
                    _worker.Start();
                }
            }
        }

        /// <summary>Kept for the callers (no effect in the stand-in).</summary>
        public bool ActionShouldBeReady { get; set; }

        #endregion

        #region Callback registration

        /// <summary>Target of clock setting answers.</summary>
        public DateTimeCallback SetDateTimeCallback { set { _dateTimeCallback = value; } }
        /// <summary>Target of delete answers.</summary>
        public DeleteDataCallback SetDeleteDataCallback { set { _deleteDataCallback = value; } }
        /// <summary>Target of battery answers.</summary>
        public ETAkkuLevelCallback SetETAkkuLevelCallback { set { _akkuLevelCallback = value; } }
        /// <summary>Target of operation mode answers.</summary>
        public ETOperationModeCallback SetETOperationModeCallback { set { _operationModeCallback = value; } }
        /// <summary>Target of read-out answers.</summary>
        public ETReadOutCallback SetETReadOutCallback { set { _readOutCallback = value; } }
        /// <summary>Target of start answers.</summary>
        public ETStartMeasurementCallback SetETStartMeasurementCallback { set { _startMeasurementCallback = value; } }
        /// <summary>Target of stop answers.</summary>
        public ETStopMeasurementCallback SetETStopMeasurementCallback { set { _stopMeasurementCallback = value; } }
        /// <summary>Target of test output answers.</summary>
        public ETTestOutputCallback SetETTestOutputCallback { set { _testOutputCallback = value; } }
        /// <summary>Target of saving threshold answers.</summary>
        public ETThresholdForSavingCallback SetETThresholdForSavingCallback { set { _thresholdForSavingCallback = value; } }
        /// <summary>Target of vibration threshold answers.</summary>
        public ETVibrationThresholdCallback SetETVibrationThresholdCallback { set { _vibrationThresholdCallback = value; } }
        /// <summary>Target of free-text answers.</summary>
        public FreetextCommandCallback SetFreetextCommandCallback { set { _freetextCommandCallback = value; } }
        /// <summary>Target of pairing answers.</summary>
        public PairingCallback SetPairingCallback { set { _pairingCallback = value; } }
        /// <summary>Target of unpairing answers.</summary>
        public UnpairingCallback SetUnpairingCallback { set { _unpairingCallback = value; } }
        /// <summary>Target of progress info.</summary>
        public ProgressCallback SetProgressCallback { set { _progressCallback = value; } }
        /// <summary>Target of sequence results.</summary>
        public SequenceCallback SetSequenceCallback { set { _sequenceCallback = value; } }
        /// <summary>Target of serial number answers.</summary>
        public SerialCallback SetSerialCallback { set { _serialCallback = value; } }
        /// <summary>Target of series list answers.</summary>
        public ETMeasurementSeriesListCallback SetETMeasurementSeriesListCallback { set { _seriesListCallback = value; } }
        /// <summary>Target of RSSI answers.</summary>
        public RssiCallback SetRssiCallback { set { _rssiCallback = value; } }
        /// <summary>Target of online values (stays set while values stream).</summary>
        public ETOnlineCallback SetETOnlineCallback { set { _onlineCallback = value; } }

        #endregion

        #region Commands

        /// <summary>
        /// Queues a command on the worker unless that same command is already queued.
        /// </summary>
        public void AddOnceSyncCmd(QueuedWorkerItem cmd)
        {
            if (cmd != null)
            {
                _worker.EnqueueOnce(cmd);
            }
        }

        /// <summary>
        /// Drops the commands that wait (e.g. for a newly selected logger).
        /// </summary>
        public void Reset()
        {
            _worker.Clear();
        }

        /// <summary>
        /// Asked by running commands: true when the current action or the program is aborted.
        /// </summary>
        public bool DoActionAbort()
        {
            return _actionAbort || _applicationAbort;
        }

        #endregion

        #region Response callbacks (worker thread -> UI thread)

        /// <summary>Hands a clock setting answer on.</summary>
        public void DateTimeResponseCallback(object source, DateTimeResponseArgs e)
        {
            DateTimeCallback cb = _dateTimeCallback;
            if (cb != null) SynchronizedInvoker.Invoke(delegate() { cb(e); });
        }

        /// <summary>Hands a delete answer on.</summary>
        public void DeleteDataResponseCallback(object source, DeleteDataResponseArgs e)
        {
            DeleteDataCallback cb = _deleteDataCallback;
            if (cb != null) SynchronizedInvoker.Invoke(delegate() { cb(e); });
        }

        /// <summary>Hands a battery answer on.</summary>
        public void ETAkkuLevelResponseCallback(object source, ETAkkuLevelResponseArgs e)
        {
            ETAkkuLevelCallback cb = _akkuLevelCallback;
            if (cb != null) SynchronizedInvoker.Invoke(delegate() { cb(e); });
        }

        /// <summary>Hands an operation mode answer on.</summary>
        public void ETOperationModeResponseCallback(object source, ETOperationModeResponseArgs e)
        {
            ETOperationModeCallback cb = _operationModeCallback;
            if (cb != null) SynchronizedInvoker.Invoke(delegate() { cb(e); });
        }

        /// <summary>Hands a read-out answer on.</summary>
        public void ETReadOutResponseCallback(object source, ETReadOutResponseArgs e)
        {
            ETReadOutCallback cb = _readOutCallback;
            if (cb != null) SynchronizedInvoker.Invoke(delegate() { cb(e); });
        }

        /// <summary>Hands a start answer on.</summary>
        public void ETStartMeasurementResponseCallback(object source, ETStartMeasurementResponseArgs e)
        {
            ETStartMeasurementCallback cb = _startMeasurementCallback;
            if (cb != null) SynchronizedInvoker.Invoke(delegate() { cb(e); });
        }

        /// <summary>Hands a stop answer on.</summary>
        public void ETStopMeasurementResponseCallback(object source, ETStopMeasurementResponseArgs e)
        {
            ETStopMeasurementCallback cb = _stopMeasurementCallback;
            if (cb != null) SynchronizedInvoker.Invoke(delegate() { cb(e); });
        }

        /// <summary>Hands a test output answer on.</summary>
        public void ETTestOutputResponseCallback(object source, ETTestOutputResponseArgs e)
        {
            ETTestOutputCallback cb = _testOutputCallback;
            if (cb != null) SynchronizedInvoker.Invoke(delegate() { cb(e); });
        }

        /// <summary>Hands a saving threshold answer on.</summary>
        public void ETThresholdForSavingResponseCallback(object source, ETThresholdForSavingResponseArgs e)
        {
            ETThresholdForSavingCallback cb = _thresholdForSavingCallback;
            if (cb != null) SynchronizedInvoker.Invoke(delegate() { cb(e); });
        }

        /// <summary>Hands a vibration threshold answer on.</summary>
        public void ETVibrationThresholdResponseCallback(object source, ETVibrationThresholdResponseArgs e)
        {
            ETVibrationThresholdCallback cb = _vibrationThresholdCallback;
            if (cb != null) SynchronizedInvoker.Invoke(delegate() { cb(e); });
        }

        /// <summary>Hands a free-text answer on.</summary>
        public void FreetextCommandResponseCallback(object source, FreetextCommandResponseArgs e)
        {
            FreetextCommandCallback cb = _freetextCommandCallback;
            if (cb != null) SynchronizedInvoker.Invoke(delegate() { cb(e); });
        }

        /// <summary>Hands a pairing answer on.</summary>
        public void PairingResponseCallback(object source, PairingResponseArgs e)
        {
            PairingCallback cb = _pairingCallback;
            if (cb != null) SynchronizedInvoker.Invoke(delegate() { cb(e); });
        }

        /// <summary>Hands an unpairing answer on.</summary>
        public void UnpairingResponseCallback(object source, UnpairingResponseArgs e)
        {
            UnpairingCallback cb = _unpairingCallback;
            if (cb != null) SynchronizedInvoker.Invoke(delegate() { cb(e); });
        }

        /// <summary>Hands progress info on.</summary>
        public void ProgressInfoResponseCallback(object source, ProgressInfoEventArgs e)
        {
            ProgressCallback cb = _progressCallback;
            if (cb != null) SynchronizedInvoker.Invoke(delegate() { cb(e); });
        }

        /// <summary>Hands a sequence result on.</summary>
        public void SequenceResponseCallback(object source, SequenceResponseArgs e)
        {
            SequenceCallback cb = _sequenceCallback;
            if (cb != null) SynchronizedInvoker.Invoke(delegate() { cb(e); });
        }

        /// <summary>Hands a serial number answer on.</summary>
        public void SerialResponseCallback(object source, SerialResponseArgs e)
        {
            SerialCallback cb = _serialCallback;
            if (cb != null) SynchronizedInvoker.Invoke(delegate() { cb(e); });
        }

        /// <summary>Hands a series list answer on.</summary>
        public void ETMeasurementSeriesListResponseCallback(object source, ETMeasurementSeriesListResponseArgs e)
        {
            ETMeasurementSeriesListCallback cb = _seriesListCallback;
            if (cb != null) SynchronizedInvoker.Invoke(delegate() { cb(e); });
        }

        /// <summary>Hands an RSSI answer on.</summary>
        public void RssiResponseCallback(object source, RssiResponseArgs e)
        {
            RssiCallback cb = _rssiCallback;
            if (cb != null) SynchronizedInvoker.Invoke(delegate() { cb(e); });
        }

        /// <summary>Hands an online value (ETOnlineResponseArgs) on; dropped after ApplicationAbort.</summary>
        public void ETOnlineResponseCallback(object source, EventArgs e)
        {
            ETOnlineCallback cb = _onlineCallback;
            ETOnlineResponseArgs args = e as ETOnlineResponseArgs;
            if (cb != null && args != null && !_applicationAbort) SynchronizedInvoker.Invoke(delegate() { cb(args); });
        }

        /// <summary>End of the online values of a measurement (nothing to hand on: the online callback stays set).</summary>
        public void ETOnlineFinishedResponseCallback(object source, EventArgs e)
        {
        }

        #endregion

        /// <summary>
        /// Makes every handler's worker report its state (ThreadStateInfo), e.g. when an aborted discovery
        /// ended, so a program waiting for that report to exit goes on.
        /// </summary>
        internal static void ReportWorkerStates()
        {
            List<DeviceCommunicationHandler> live = new List<DeviceCommunicationHandler>();
            lock (_instances)
            {
                _instances.RemoveAll(delegate(WeakReference w) { return !w.IsAlive; });
                foreach (WeakReference w in _instances)
                {
                    DeviceCommunicationHandler h = w.Target as DeviceCommunicationHandler;
                    if (h != null)
                    {
                        live.Add(h);
                    }
                }
            }
            foreach (DeviceCommunicationHandler h in live)
            {
                h._worker.ReportState();
            }
        }
    }
}
