// Stand-in for the maker's library (Dorbevel.Logger.Communication): logger discovery, the iWrap port search and the Bluetooth radio manager.
namespace Dorbevel.Logger.Communication
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using Dorbevel.Logger.Communication.Devices;
    using Dorbevel.Logger.Objects;
    using InTheHand.Net;
    using InTheHand.Net.Bluetooth;

    /// <summary>A logger found by the discovery.</summary>
    public class AddLoggerEventArgs : EventArgs
    {
        /// <summary>Creates the args.</summary>
        public AddLoggerEventArgs(BasicLogger logger)
        {
            Logger = logger;
        }

        /// <summary>The logger.</summary>
        public BasicLogger Logger { get; private set; }
    }

    /// <summary>
    /// Discovery status: -1 info (see Info), 0 reading known devices, 1 started, 2 finished,
    /// 3 Bluetooth not available, 4 Bluetooth error, 6 Thesycon error, 7 iWrap error, 8 Com error.
    /// Ready: the discovery ended.
    /// </summary>
    public class DiscoveryStatusInfoEventArgs : EventArgs
    {
        /// <summary>Creates the args.</summary>
        public DiscoveryStatusInfoEventArgs(int status, string info, bool ready)
        {
            Status = status;
            Info = info ?? string.Empty;
            Ready = ready;
        }

        /// <summary>Status code.</summary>
        public int Status { get; private set; }
        /// <summary>Text of status -1.</summary>
        public string Info { get; private set; }
        /// <summary>true on the last report.</summary>
        public bool Ready { get; private set; }
    }

    /// <summary>Handler of found loggers.</summary>
    public delegate void AddLoggerHandler(object source, AddLoggerEventArgs args);
    /// <summary>Handler of discovery status reports.</summary>
    public delegate void DiscoveryStatusInfoHandler(object source, DiscoveryStatusInfoEventArgs args);

    /// <summary>
    /// What a discovery searches.
    /// </summary>
    public class DiscovererParams
    {
        /// <summary>Most Bluetooth devices to report.</summary>
        public int btMaxDevices = 64;
        /// <summary>Only paired Bluetooth devices.</summary>
        public bool btAuthenticated;
        /// <summary>Bluetooth devices the radio remembers.</summary>
        public bool btRemembered = true;
        /// <summary>Bluetooth devices the radio has not seen yet (slow inquiry).</summary>
        public bool btUnknown;
        /// <summary>Search Bluetooth.</summary>
        public bool btDiscover;
        /// <summary>Search FTDI USB.</summary>
        public bool ftdiDiscover;
        /// <summary>Search Thesycon USB.</summary>
        public bool thesyconDiscover;
        /// <summary>Search through the iWrap module.</summary>
        public bool iWrapDiscover;
        /// <summary>Also devices the iWrap module has not seen yet.</summary>
        public bool iWrapUnknown;
        /// <summary>Port of the iWrap module.</summary>
        public string iWrapComPort = string.Empty;
        /// <summary>Search serial ports.</summary>
        public bool comDiscover;
        /// <summary>Also loggers on ports not known yet.</summary>
        public bool comUnknown;
        /// <summary>Known-devices file.</summary>
        public string path = string.Empty;
        /// <summary>Check each logger's connection (Connectivity 2 or 0; else 1).</summary>
        public bool checkConnection;
        /// <summary>Bluetooth names must contain this text (empty: all).</summary>
        public string deviceFilter = string.Empty;
    }

    /// <summary>
    /// Finds loggers on its own thread: first the known devices of the file, then the enabled comm types.
    /// Always ends with status 2 and Ready.
    /// </summary>
    public class Discoverer
    {
        private Thread _thread;
        private volatile bool _alive;
        private volatile bool _abort;

        /// <summary>Raised per logger (off the UI thread).</summary>
        public event AddLoggerHandler OnAddLogger;
        /// <summary>Raised per status (off the UI thread).</summary>
        public event DiscoveryStatusInfoHandler OnStatusInfo;

        /// <summary>true while a discovery runs.</summary>
        public bool IsAlive
        {
            get { return _alive; }
        }

        /// <summary>
        /// Starts a discovery (a running one is aborted first) and returns at once.
        /// </summary>
        public void GetLoggerInfo(DiscovererParams discovererParams)
        {
            if (_thread != null && _thread.IsAlive)
            {
                _abort = true;
                _thread.Join(5000);
            }
            _abort = false;
            _alive = true;
            DiscovererParams p = discovererParams ?? new DiscovererParams();
            _thread = new Thread(delegate() { Run(p); });
            _thread.IsBackground = true;
            _thread.Name = "Discoverer";
            _thread.Start();
        }

        /// <summary>
        /// Stops a running discovery (it still ends with status 2 and Ready).
        /// </summary>
        public void Abort()
        {
            if (_alive)
            {
                _abort = true;
            }
        }

        private void Run(DiscovererParams p)
        {
            List<BasicLogger> reported = new List<BasicLogger>();
            try
            {
                Status(0, null);
                LoggerXmlManager<BasicLogger> xml = new LoggerXmlManager<BasicLogger>();
                xml.SetFilePath(p.path ?? string.Empty);
                xml.Deserialize();
                foreach (BasicLogger known in xml.List)
                {
                    if (_abort)
                    {
                        break;
                    }
                    if (!Enabled(known.Type, p) || (known is BTLogger && !NameMatches(known.DeviceName, p)))
                    {
                        continue;
                    }
                    if (known is BTLogger)
                    {
                        ((BTLogger)known).Refresh();
                    }
                    Report(known, p, reported);
                }

                Status(1, null);
                if (p.btDiscover && !_abort)
                {
                    Status(-1, "Searching Bluetooth devices...");
                    if (!BTRadioManager.Instance.Available)
                    {
                        Status(3, null);
                    }
                    else if (Sleep(p.btUnknown ? 3000 : 500))
                    {
                        int count = 0;
                        foreach (SimulatedDevice d in DeviceRegistry.Devices)
                        {
                            if (_abort || count >= p.btMaxDevices)
                            {
                                break;
                            }
                            if (d.CommType != SimCommType.Bluetooth || !NameMatches(d.Name, p) ||
                                (!d.Remembered && !p.btUnknown) || (d.Remembered && !p.btRemembered && !p.btUnknown) ||
                                (p.btAuthenticated && !d.Paired))
                            {
                                continue;
                            }
                            count++;
                            Report(new BTLogger(d.Name, d.Serial, BluetoothAddress.Parse(d.Address)), p, reported);
                        }
                    }
                }
                if (p.thesyconDiscover && !_abort)
                {
                    Status(-1, "Searching USB loggers...");
                    if (Sleep(300))
                    {
                        foreach (SimulatedDevice d in DeviceRegistry.Devices)
                        {
                            if (!_abort && d.CommType == SimCommType.Thesycon)
                            {
                                Report(new ThesyconLogger(d.Name, d.Serial), p, reported);
                            }
                        }
                    }
                }
                if (p.iWrapDiscover && !_abort)
                {
                    Status(-1, "Searching through the iWrap module on " + p.iWrapComPort + "...");
                    if (string.IsNullOrEmpty(p.iWrapComPort) || !string.Equals(p.iWrapComPort, DeviceRegistry.IWrapPort, StringComparison.OrdinalIgnoreCase))
                    {
                        Sleep(LoggerCommand.TimeoutMs);
                        Status(7, null);
                    }
                    else if (Sleep(p.iWrapUnknown ? 2000 : 400))
                    {
                        foreach (SimulatedDevice d in DeviceRegistry.Devices)
                        {
                            if (!_abort && d.CommType == SimCommType.iWrap && (d.Remembered || p.iWrapUnknown))
                            {
                                Report(new iWrapLogger(d.Name, d.Serial, d.Address, p.iWrapComPort), p, reported);
                            }
                        }
                    }
                }
                if (p.comDiscover && !_abort)
                {
                    Status(-1, "Searching serial ports...");
                    if (Sleep(300))
                    {
                        foreach (SimulatedDevice d in DeviceRegistry.Devices)
                        {
                            if (!_abort && d.CommType == SimCommType.Com && (d.Remembered || p.comUnknown))
                            {
                                Report(new ComLogger(d.Name, d.Serial, d.Port), p, reported);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Discoverer: " + ex);
            }
            finally
            {
                bool aborted = _abort;
                _alive = false;
                Raise(new DiscoveryStatusInfoEventArgs(2, string.Empty, true));
                if (aborted)
                {
                    // A program that waits for its worker's state report to exit (the discovery was
                    // aborted because the program closes) gets one now.
                    DeviceCommunicationHandler.ReportWorkerStates();
                }
            }
        }

        private void Report(BasicLogger logger, DiscovererParams p, List<BasicLogger> reported)
        {
            if (reported.Contains(logger))
            {
                return;
            }
            if (p.checkConnection)
            {
                Sleep(150);
                logger.Connectivity = (ushort)(logger.InRange(logger.FindDevice()) ? BasicLogger.ConnectivityState.Connectable : BasicLogger.ConnectivityState.NotConnectable);
            }
            else
            {
                logger.Connectivity = (ushort)BasicLogger.ConnectivityState.ConnectableUnknown;
            }
            reported.Add(logger);
            AddLoggerHandler handler = OnAddLogger;
            if (handler != null)
            {
                handler(this, new AddLoggerEventArgs(logger));
            }
        }

        private static bool Enabled(int type, DiscovererParams p)
        {
            switch ((DeviceCommunicationType)type)
            {
                case DeviceCommunicationType.COMMTYPE_BTPORT: return p.btDiscover;
                case DeviceCommunicationType.COMMTYPE_FTDI: return p.ftdiDiscover;
                case DeviceCommunicationType.COMMTYPE_THESYCON: return p.thesyconDiscover;
                case DeviceCommunicationType.COMMTYPE_IWRAP: return p.iWrapDiscover;
                case DeviceCommunicationType.COMMTYPE_COM: return p.comDiscover;
                default: return false;
            }
        }

        private static bool NameMatches(string name, DiscovererParams p)
        {
            return string.IsNullOrEmpty(p.deviceFilter) || (name ?? string.Empty).IndexOf(p.deviceFilter, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private bool Sleep(int ms)
        {
            for (int waited = 0; waited < ms && !_abort; waited += 25)
            {
                Thread.Sleep(25);
            }
            return !_abort;
        }

        private void Status(int status, string info)
        {
            Raise(new DiscoveryStatusInfoEventArgs(status, info, false));
        }

        private void Raise(DiscoveryStatusInfoEventArgs args)
        {
            DiscoveryStatusInfoHandler handler = OnStatusInfo;
            if (handler != null)
            {
                try
                {
                    handler(this, args);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("Discoverer: status handler failed: " + ex.Message);
                }
            }
        }
    }

    /// <summary>Parameters of the iWrap port search (none needed).</summary>
    public class iWrapPortDiscovererParams
    {
    }

    /// <summary>Progress of the iWrap port search.</summary>
    public class iWrapPortDiscoveryProgressEventArgs : EventArgs
    {
        /// <summary>Creates the args.</summary>
        public iWrapPortDiscoveryProgressEventArgs(int currentPortIndex, int portCount, string info)
        {
            CurrentPortIndex = currentPortIndex;
            PortCount = portCount;
            Info = info;
        }

        /// <summary>Ports checked so far (1..PortCount).</summary>
        public int CurrentPortIndex { get; private set; }
        /// <summary>Ports in all.</summary>
        public int PortCount { get; private set; }
        /// <summary>Text.</summary>
        public string Info { get; private set; }
    }

    /// <summary>Result of the iWrap port search.</summary>
    public class iWrapPortDiscoveryResultEventArgs : EventArgs
    {
        /// <summary>Creates the args.</summary>
        public iWrapPortDiscoveryResultEventArgs(string comPort)
        {
            ComPort = comPort ?? string.Empty;
        }

        /// <summary>Port of the iWrap module ("" when none answered).</summary>
        public string ComPort { get; private set; }
    }

    /// <summary>Handler of the port search progress.</summary>
    public delegate void iWrapPortDiscoveryProgressHandler(object source, iWrapPortDiscoveryProgressEventArgs args);
    /// <summary>Handler of the port search result.</summary>
    public delegate void iWrapPortDiscoveryResultHandler(object source, iWrapPortDiscoveryResultEventArgs args);

    /// <summary>
    /// Searches the serial ports for the iWrap module on its own thread: OnProgress per port, then OnResult
    /// once (not after an abort).
    /// </summary>
    public class iWrapPortDiscoverer
    {
        private volatile bool _abort;
        private volatile bool _running;

        /// <summary>Raised per port (off the UI thread).</summary>
        public event iWrapPortDiscoveryProgressHandler OnProgress;
        /// <summary>Raised once with the port found (off the UI thread).</summary>
        public event iWrapPortDiscoveryResultHandler OnResult;

        /// <summary>true: stop the search (no result is raised).</summary>
        public bool Abort
        {
            set { _abort = value; }
        }

        /// <summary>true while the search runs.</summary>
        public bool Running
        {
            get { return _running; }
        }

        /// <summary>
        /// Starts the search and returns at once.
        /// </summary>
        public void FindComPort(iWrapPortDiscovererParams parameters)
        {
            if (_running)
            {
                return;
            }
            _abort = false;
            _running = true;
            Thread t = new Thread(Run);
            t.IsBackground = true;
            t.Name = "iWrapPortDiscoverer";
            t.Start();
        }

        private void Run()
        {
            string found = string.Empty;
            try
            {
                List<string> ports = DeviceRegistry.SerialPorts;
                // opening the ports takes a moment; without ports the search ends at once
                if (ports.Count > 0 && !Sleep(600))
                {
                    return;
                }
                for (int i = 0; i < ports.Count; i++)
                {
                    iWrapPortDiscoveryProgressHandler progress = OnProgress;
                    if (progress != null)
                    {
                        progress(this, new iWrapPortDiscoveryProgressEventArgs(i + 1, ports.Count, "Checking " + ports[i] + "..."));
                    }
                    if (!Sleep(500))
                    {
                        return;
                    }
                    if (string.Equals(ports[i], DeviceRegistry.IWrapPort, StringComparison.OrdinalIgnoreCase))
                    {
                        found = ports[i];
                        break;
                    }
                }
            }
            finally
            {
                bool aborted = _abort;
                _running = false;
                if (!aborted)
                {
                    iWrapPortDiscoveryResultHandler result = OnResult;
                    if (result != null)
                    {
                        result(this, new iWrapPortDiscoveryResultEventArgs(found));
                    }
                }
            }
        }

        private bool Sleep(int ms)
        {
            for (int waited = 0; waited < ms && !_abort; waited += 25)
            {
                Thread.Sleep(25);
            }
            return !_abort;
        }
    }

    /// <summary>
    /// The PC's Bluetooth radios (those of the simulated world); one is selected, the primary by default.
    /// </summary>
    public class BTRadioManager
    {
        private static readonly BTRadioManager _instance = new BTRadioManager();
        private string _selected;

        private BTRadioManager()
        {
            Mode = RadioMode.Connectable;
        }

        /// <summary>The manager.</summary>
        public static BTRadioManager Instance
        {
            get { return _instance; }
        }

        /// <summary>Names of the radios.</summary>
        public string[] RadioNames
        {
            get { return DeviceRegistry.Radios; }
        }

        /// <summary>Name of the selected radio ("" when none is there).</summary>
        public string SelectedRadio
        {
            get { return _selected ?? DeviceRegistry.PrimaryRadio; }
        }

        /// <summary>Mode of the selected radio.</summary>
        public RadioMode Mode { get; private set; }

        /// <summary>true when the selected radio exists.</summary>
        public bool Available
        {
            get { return Array.IndexOf(RadioNames, SelectedRadio) >= 0; }
        }

        /// <summary>Selects the primary radio and sets its mode.</summary>
        public void SelectPrimaryRadio(RadioMode mode)
        {
            _selected = DeviceRegistry.PrimaryRadio;
            Mode = mode;
        }

        /// <summary>Selects a radio by name (an unknown name leaves Bluetooth unavailable) and sets its mode.</summary>
        public void SelectRadio(string radioName, RadioMode mode)
        {
            _selected = radioName ?? string.Empty;
            Mode = mode;
        }
    }
}
