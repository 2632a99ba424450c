// Stand-in for the load loggers (devices) and the PC's radios/serial ports: simulated loggers described in devices.xml, each computing its answers.
namespace Dorbevel.Logger.Communication.Devices
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Threading;
    using System.Xml;

    /// <summary>
    /// How a simulated logger is reached.
    /// </summary>
    public enum SimCommType
    {
        /// <summary>Bluetooth (PC radio).</summary>
        Bluetooth,
        /// <summary>USB (Thesycon driver).</summary>
        Thesycon,
        /// <summary>Bluetooth through the iWrap module on a serial port.</summary>
        iWrap,
        /// <summary>Serial port.</summary>
        Com
    }

    /// <summary>
    /// The simulated world: radios, serial ports (one may hold the iWrap module) and loggers, read once
    /// from devices.xml (next to the program, or the file named by the environment variable ETUBER_DEVICES).
    /// </summary>
    public static class DeviceRegistry
    {
        private static readonly object _lock = new object();
        private static List<SimulatedDevice> _devices;
        private static List<string> _serialPorts;
        private static List<string> _radios;
        private static string _primaryRadio = string.Empty;
        private static string _iWrapPort = string.Empty;

        /// <summary>
        /// Path of the data file.
        /// </summary>
        public static string FilePath
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("ETUBER_DEVICES");
                if (!string.IsNullOrEmpty(env))
                {
                    return env;
                }
                return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "devices.xml");
            }
        }

        /// <summary>
        /// All simulated loggers.
        /// </summary>
        public static List<SimulatedDevice> Devices
        {
            get { Load(); return new List<SimulatedDevice>(_devices); }
        }

        /// <summary>
        /// Names of the serial ports, in order (ports of Com loggers included).
        /// </summary>
        public static List<string> SerialPorts
        {
            get { Load(); return new List<string>(_serialPorts); }
        }

        /// <summary>
        /// Port of the iWrap module ("" when there is none).
        /// </summary>
        public static string IWrapPort
        {
            get { Load(); return _iWrapPort; }
        }

        /// <summary>
        /// Names of the Bluetooth radios.
        /// </summary>
        public static string[] Radios
        {
            get { Load(); return _radios.ToArray(); }
        }

        /// <summary>
        /// Name of the primary radio ("" when there is no radio).
        /// </summary>
        public static string PrimaryRadio
        {
            get { Load(); return _primaryRadio; }
        }

        /// <summary>
        /// Logger of a comm type at an address (Bluetooth, iWrap), port (Com) or with a serial/name (Thesycon).
        /// </summary>
        public static SimulatedDevice Find(SimCommType comm, string key)
        {
            foreach (SimulatedDevice d in Devices)
            {
                if (d.CommType != comm)
                {
                    continue;
                }
                switch (comm)
                {
                    case SimCommType.Bluetooth:
                    case SimCommType.iWrap:
                        if (string.Equals(NormalizeAddress(d.Address), NormalizeAddress(key), StringComparison.OrdinalIgnoreCase))
                        {
                            return d;
                        }
                        break;
                    case SimCommType.Com:
                        if (string.Equals(d.Port, key, StringComparison.OrdinalIgnoreCase))
                        {
                            return d;
                        }
                        break;
                    default:
                        if (d.Serial == key || d.Name == key)
                        {
                            return d;
                        }
                        break;
                }
            }
            return null;
        }

        private static string NormalizeAddress(string address)
        {
            return (address ?? string.Empty).Replace(":", string.Empty).Replace("-", string.Empty);
        }

        private static void Load()
        {
            lock (_lock)
            {
                if (_devices != null)
                {
                    return;
                }
                _devices = new List<SimulatedDevice>();
                _serialPorts = new List<string>();
                _radios = new List<string>();
                string path = FilePath;
                if (!File.Exists(path))
                {
                    Console.Error.WriteLine("Simulated devices: no file " + path);
                    return;
                }
                try
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(path);
                    foreach (XmlElement e in doc.DocumentElement.SelectNodes("Radio"))
                    {
                        _radios.Add(e.GetAttribute("name"));
                        if (Bool(e, "primary", false) || _primaryRadio.Length == 0)
                        {
                            _primaryRadio = e.GetAttribute("name");
                        }
                    }
                    foreach (XmlElement e in doc.DocumentElement.SelectNodes("SerialPort"))
                    {
                        _serialPorts.Add(e.GetAttribute("name"));
                        if (Bool(e, "iWrap", false))
                        {
                            _iWrapPort = e.GetAttribute("name");
                        }
                    }
                    foreach (XmlElement e in doc.DocumentElement.SelectNodes("Logger"))
                    {
                        SimulatedDevice d = new SimulatedDevice(e);
                        _devices.Add(d);
                        if (d.CommType == SimCommType.Com && !string.IsNullOrEmpty(d.Port) && !_serialPorts.Contains(d.Port))
                        {
                            _serialPorts.Add(d.Port);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("Simulated devices: cannot read " + path + ": " + ex.Message);
                }
            }
        }

        internal static bool Bool(XmlElement e, string name, bool def)
        {
            string s = e.GetAttribute(name);
            return s.Length == 0 ? def : bool.Parse(s);
        }

        internal static double Double(XmlElement e, string name, double def)
        {
            string s = e.GetAttribute(name);
            return s.Length == 0 ? def : double.Parse(s, CultureInfo.InvariantCulture);
        }

        internal static TimeSpan Span(XmlElement e, string name, TimeSpan def)
        {
            string s = e.GetAttribute(name);
            return s.Length == 0 ? def : TimeSpan.Parse(s, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// A measurement series stored on (or being recorded by) a simulated logger. Its samples are a
    /// deterministic function of its parameters and the time; only samples above the threshold are stored.
    /// </summary>
    public class SimulatedSeries
    {
        private int _cachedRows = -1;

        internal SimulatedSeries(string name, DateTime start, TimeSpan duration, TimeSpan interval, double threshold, double param)
        {
            Name = name;
            Start = new DateTime(start.Ticks - start.Ticks % TimeSpan.TicksPerSecond);
            Duration = duration;
            Interval = interval.TotalSeconds >= 0.1 ? interval : TimeSpan.FromSeconds(1);
            Threshold = threshold;
            Param = param;
            Seed = Hash(name + "|" + Start.ToString("s", CultureInfo.InvariantCulture));
        }

        /// <summary>Series name (the comment given at start).</summary>
        public string Name { get; private set; }
        /// <summary>Start (logger clock).</summary>
        public DateTime Start { get; private set; }
        /// <summary>Planned (or, once stopped, actual) duration.</summary>
        public TimeSpan Duration { get; internal set; }
        /// <summary>Sample interval.</summary>
        public TimeSpan Interval { get; private set; }
        /// <summary>Saving threshold.</summary>
        public double Threshold { get; private set; }
        /// <summary>Load amplitude of the generator.</summary>
        public double Param { get; private set; }
        /// <summary>Generator seed (from name and start).</summary>
        public int Seed { get; private set; }

        /// <summary>
        /// Load at a time since the start (seconds): slow swell times lift cycles, with a fixed jitter per second.
        /// </summary>
        public double ValueAt(double seconds)
        {
            double phase = (Seed & 0xFF) / 40.0;
            double swell = 0.5 + 0.5 * Math.Sin(2 * Math.PI * seconds / 300.0 + phase);
            double cycle = Math.Abs(Math.Sin(2 * Math.PI * seconds / 37.0 + phase / 3.0));
            double jitter = (Hash(Seed.ToString(CultureInfo.InvariantCulture) + ":" + ((long)Math.Floor(seconds)).ToString(CultureInfo.InvariantCulture)) & 0xFFFF) / 65535.0;
            return Math.Round(Param * (0.25 + 0.75 * swell * cycle) * (0.9 + 0.2 * jitter), 2);
        }

        /// <summary>
        /// Stored rows (time, load) recorded until the given logger time.
        /// </summary>
        public IEnumerable<KeyValuePair<DateTime, double>> Rows(DateTime until)
        {
            DateTime end = Start + Duration;
            if (until > end)
            {
                until = end;
            }
            long count = (long)Math.Floor((until - Start).TotalSeconds / Interval.TotalSeconds);
            for (long k = 0; k < count; k++)
            {
                double t = k * Interval.TotalSeconds;
                double v = ValueAt(t);
                if (v > Threshold)
                {
                    yield return new KeyValuePair<DateTime, double>(Start.AddSeconds(t), v);
                }
            }
        }

        /// <summary>
        /// Count of stored rows until a logger time (cached once the series is complete).
        /// </summary>
        public int RowCount(DateTime until)
        {
            bool complete = until >= Start + Duration;
            if (complete && _cachedRows >= 0)
            {
                return _cachedRows;
            }
            int n = 0;
            foreach (KeyValuePair<DateTime, double> r in Rows(until))
            {
                n++;
            }
            if (complete)
            {
                _cachedRows = n;
            }
            return n;
        }

        internal void Truncate(DateTime at)
        {
            if (at < Start + Duration)
            {
                Duration = at > Start ? at - Start : TimeSpan.Zero;
                _cachedRows = -1;
            }
        }

        internal static int Hash(string s)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (char c in s)
                {
                    h = (h ^ c) * 16777619;
                }
                return (int)(h & 0x7FFFFFFF);
            }
        }
    }

    /// <summary>
    /// A simulated load logger. It keeps its state (clock, battery, memory, series, running
    /// measurement, pairing) while the program runs and computes every answer from it.
    /// All members are thread-safe.
    /// </summary>
    public class SimulatedDevice
    {
        private readonly object _lock = new object();
        private readonly List<SimulatedSeries> _series = new List<SimulatedSeries>();
        private readonly List<SimulatedSeries> _sessionMeasurements = new List<SimulatedSeries>();
        private readonly DateTime _created = DateTime.Now;
        private TimeSpan _clockOffset;
        private SimulatedSeries _running;
        private double _savingThreshold;
        private Timer _onlineTimer;
        private Action _onlineFinished;

        internal SimulatedDevice(XmlElement e)
        {
            Name = e.GetAttribute("name");
            Serial = e.GetAttribute("serial");
            CommType = (SimCommType)Enum.Parse(typeof(SimCommType), e.GetAttribute("comm"), true);
            Address = e.GetAttribute("address");
            Port = e.GetAttribute("port");
            Paired = DeviceRegistry.Bool(e, "paired", CommType != SimCommType.Bluetooth);
            Pin = e.GetAttribute("pin");
            Remembered = DeviceRegistry.Bool(e, "remembered", true);
            InitialBattery = DeviceRegistry.Double(e, "battery", 100);
            _clockOffset = DeviceRegistry.Span(e, "clockOffset", TimeSpan.Zero);
            DeletePassword = e.GetAttribute("deletePassword");
            Answering = DeviceRegistry.Bool(e, "answering", true);
            Capacity = (int)DeviceRegistry.Double(e, "capacity", 20000);
            RssiMean = DeviceRegistry.Double(e, "rssi", -60);
            Param = DeviceRegistry.Double(e, "param", 50);
            VibrationThreshold = -1;
            TestOutput = (int)TestOutputMode.On;
            foreach (XmlElement s in e.SelectNodes("Series"))
            {
                _series.Add(new SimulatedSeries(s.GetAttribute("name"),
                    DateTime.Parse(s.GetAttribute("start"), CultureInfo.InvariantCulture),
                    DeviceRegistry.Span(s, "duration", TimeSpan.FromMinutes(10)),
                    DeviceRegistry.Span(s, "interval", TimeSpan.FromSeconds(1)),
                    DeviceRegistry.Double(s, "threshold", 0),
                    DeviceRegistry.Double(s, "param", Param)));
            }
        }

        /// <summary>Device name.</summary>
        public string Name { get; private set; }
        /// <summary>Serial number.</summary>
        public string Serial { get; private set; }
        /// <summary>How it is reached.</summary>
        public SimCommType CommType { get; private set; }
        /// <summary>Bluetooth address (Bluetooth, iWrap).</summary>
        public string Address { get; private set; }
        /// <summary>Serial port (Com; iWrap: port of the module).</summary>
        public string Port { get; private set; }
        /// <summary>Pairing PIN.</summary>
        public string Pin { get; private set; }
        /// <summary>Battery level at program start (%).</summary>
        public double InitialBattery { get; private set; }
        /// <summary>Delete password.</summary>
        public string DeletePassword { get; private set; }
        /// <summary>false: the logger never answers.</summary>
        public bool Answering { get; private set; }
        /// <summary>Memory size in rows.</summary>
        public int Capacity { get; private set; }
        /// <summary>Mean RSSI (dBm).</summary>
        public double RssiMean { get; private set; }
        /// <summary>Load amplitude of new measurements.</summary>
        public double Param { get; private set; }
        /// <summary>Vibration threshold (-1 off).</summary>
        public int VibrationThreshold { get; private set; }
        /// <summary>Test output mode (0 off).</summary>
        public int TestOutput { get; set; }

        /// <summary>Paired with the PC (Bluetooth); pairing also makes the radio remember it.</summary>
        public bool Paired
        {
            get { lock (_lock) { return _paired; } }
            private set { _paired = value; }
        }
        private bool _paired;

        /// <summary>Known to the radio (found without a slow search).</summary>
        public bool Remembered
        {
            get { lock (_lock) { return _remembered; } }
            private set { _remembered = value; }
        }
        private bool _remembered;

        /// <summary>
        /// Logger clock.
        /// </summary>
        public DateTime Clock
        {
            get { lock (_lock) { return DateTime.Now + _clockOffset; } }
        }

        /// <summary>
        /// Sets the logger clock.
        /// </summary>
        public void SetClock(DateTime time)
        {
            lock (_lock)
            {
                _clockOffset = time - DateTime.Now;
            }
        }

        /// <summary>
        /// Battery level (%): drops by 1 % per 10 minutes of measuring.
        /// </summary>
        public double BatteryLevel
        {
            get
            {
                lock (_lock)
                {
                    DateTime now = Clock;
                    double measured = 0;
                    foreach (SimulatedSeries s in _sessionMeasurements)
                    {
                        DateTime end = s.Start + s.Duration < now ? s.Start + s.Duration : now;
                        measured += Math.Max(0, (end - s.Start).TotalSeconds);
                    }
                    return Math.Max(0, Math.Round(InitialBattery - measured / 600.0, 1));
                }
            }
        }

        /// <summary>
        /// Memory in use (%): stored rows / capacity.
        /// </summary>
        public double StorageInUse
        {
            get
            {
                lock (_lock)
                {
                    return Math.Round(100.0 * StoredRows() / Math.Max(1, Capacity), 1);
                }
            }
        }

        private int StoredRows()
        {
            DateTime now = Clock;
            int rows = 0;
            foreach (SimulatedSeries s in _series)
            {
                rows += s.RowCount(now);
            }
            return rows;
        }

        /// <summary>
        /// Count of stored series (a running one included).
        /// </summary>
        public int SeriesCount
        {
            get { lock (_lock) { return _series.Count; } }
        }

        /// <summary>
        /// The running measurement, or null.
        /// </summary>
        public SimulatedSeries Running
        {
            get
            {
                lock (_lock)
                {
                    if (_running != null && Clock >= _running.Start + _running.Duration)
                    {
                        _running = null;
                    }
                    return _running;
                }
            }
        }

        /// <summary>
        /// Time left of the running measurement (zero when none runs).
        /// </summary>
        public TimeSpan RemainingDuration
        {
            get
            {
                lock (_lock)
                {
                    SimulatedSeries r = Running;
                    return r == null ? TimeSpan.Zero : r.Start + r.Duration - Clock;
                }
            }
        }

        /// <summary>
        /// The stored series (1-based index), or null.
        /// </summary>
        public SimulatedSeries GetSeries(int index)
        {
            lock (_lock)
            {
                return index >= 1 && index <= _series.Count ? _series[index - 1] : null;
            }
        }

        /// <summary>
        /// Copy of the stored series, in order.
        /// </summary>
        public List<SimulatedSeries> SeriesList()
        {
            lock (_lock)
            {
                return new List<SimulatedSeries>(_series);
            }
        }

        /// <summary>
        /// Received signal strength (dBm): its mean with a slow wave and a jitter per second.
        /// </summary>
        public double Rssi
        {
            get
            {
                double t = (DateTime.Now - _created).TotalSeconds;
                int jitter = SimulatedSeries.Hash(Name + ((long)t).ToString(CultureInfo.InvariantCulture)) % 5 - 2;
                return Math.Round(RssiMean + 6 * Math.Sin(2 * Math.PI * t / 20.0) + jitter, 0);
            }
        }

        /// <summary>
        /// Present load (running measurement's generator, else 0).
        /// </summary>
        public double OnlineValue
        {
            get
            {
                SimulatedSeries r = Running;
                if (r != null)
                {
                    return r.ValueAt((Clock - r.Start).TotalSeconds);
                }
                return 0;
            }
        }

        /// <summary>
        /// Pairs when the PIN is right.
        /// </summary>
        public bool Pair(string pin)
        {
            lock (_lock)
            {
                if (pin == Pin)
                {
                    _paired = true;
                    _remembered = true;
                }
                return pin == Pin;
            }
        }

        /// <summary>
        /// Sets the vibration threshold (-1 off, 0 always on, above: activation by shake).
        /// </summary>
        public bool SetVibrationThreshold(int threshold)
        {
            lock (_lock)
            {
                if (threshold < -1)
                {
                    return false;
                }
                VibrationThreshold = threshold;
                return true;
            }
        }

        /// <summary>
        /// Sets the saving threshold of the next measurement.
        /// </summary>
        public bool SetSavingThreshold(double threshold)
        {
            lock (_lock)
            {
                if (double.IsNaN(threshold) || threshold < 0)
                {
                    return false;
                }
                _savingThreshold = threshold;
                return true;
            }
        }

        /// <summary>
        /// Answer to a free-text command.
        /// </summary>
        public bool Freetext(string command, out string response)
        {
            string cmd = (command ?? string.Empty).Trim().ToUpperInvariant();
            switch (cmd)
            {
                case "VER":
                case "VERSION":
                    response = "eTuber logger (simulated) " + Serial;
                    return true;
                case "SERIAL":
                    response = Serial;
                    return true;
                case "BAT":
                    response = BatteryLevel.ToString("0.0", CultureInfo.InvariantCulture) + " %";
                    return true;
                case "MEM":
                    response = StorageInUse.ToString("0.0", CultureInfo.InvariantCulture) + " %";
                    return true;
                case "TIME":
                    response = Clock.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                    return true;
                case "SERIES":
                    response = SeriesCount.ToString(CultureInfo.InvariantCulture);
                    return true;
                default:
                    response = "ERR unknown command '" + command + "'";
                    return false;
            }
        }

        /// <summary>
        /// Starts a measurement (fails while one runs or when the memory is full).
        /// </summary>
        public SimulatedSeries StartMeasurement(TimeSpan duration, string comment)
        {
            lock (_lock)
            {
                if (Running != null || StoredRows() >= Capacity || duration <= TimeSpan.Zero)
                {
                    return null;
                }
                SimulatedSeries s = new SimulatedSeries(comment, Clock, duration, TimeSpan.FromSeconds(1), _savingThreshold, Param);
                _series.Add(s);
                _sessionMeasurements.Add(s);
                _running = s;
                return s;
            }
        }

        /// <summary>
        /// Stops the running measurement (true also when none runs).
        /// </summary>
        public bool StopMeasurement()
        {
            Action finished = null;
            lock (_lock)
            {
                SimulatedSeries r = Running;
                if (r != null)
                {
                    r.Truncate(Clock);
                    _running = null;
                }
                finished = StopOnlineLocked();
            }
            if (finished != null)
            {
                finished();
            }
            return true;
        }

        /// <summary>
        /// Sends online values of the running measurement at an interval until it ends.
        /// </summary>
        public void StartOnline(TimeSpan interval, Action<double> value, Action finished)
        {
            lock (_lock)
            {
                StopOnlineLocked();
                int ms = (int)Math.Max(100, interval.TotalMilliseconds);
                _onlineFinished = finished;
                _onlineTimer = new Timer(delegate(object state)
                {
                    if (Running == null)
                    {
                        Action f;
                        lock (_lock)
                        {
                            f = StopOnlineLocked();
                        }
                        if (f != null)
                        {
                            f();
                        }
                        return;
                    }
                    value(OnlineValue);
                }, null, ms, ms);
            }
        }

        private Action StopOnlineLocked()
        {
            Action f = null;
            if (_onlineTimer != null)
            {
                _onlineTimer.Dispose();
                _onlineTimer = null;
                f = _onlineFinished;
                _onlineFinished = null;
            }
            return f;
        }

        /// <summary>
        /// Deletes every completed series after checking the password; erases blockCount blocks, reporting each.
        /// </summary>
        /// <returns>true when deleted</returns>
        public bool Delete(string password, int blockCount, Action<int, int> progress, Func<bool> abort, out bool passwordValid)
        {
            passwordValid = password == DeletePassword;
            if (!passwordValid)
            {
                return false;
            }
            if (Running != null)
            {
                return false;
            }
            int blocks = Math.Max(1, blockCount);
            for (int i = 1; i <= blocks; i++)
            {
                if (abort())
                {
                    return false;
                }
                Thread.Sleep(Math.Max(5, 400 / blocks));
                progress(i, blocks);
            }
            lock (_lock)
            {
                _series.Clear();
            }
            return true;
        }

        public override string ToString()
        {
            return Name + " (" + CommType + ")";
        }
    }
}
