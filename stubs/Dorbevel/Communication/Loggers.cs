// Stand-in for the maker's library (Dorbevel.Logger.Communication): the logger classes per comm type and the small enums/structs.
namespace Dorbevel.Logger.Communication
{
    using System;
    using System.Threading;
    using System.Xml.Serialization;
    using Dorbevel.Logger.Communication.Devices;
    using InTheHand.Net;

    /// <summary>
    /// Comm types; the number is <see cref="BasicLogger.Type"/>.
    /// </summary>
    public enum DeviceCommunicationType
    {
        /// <summary>Bluetooth (PC radio).</summary>
        COMMTYPE_BTPORT = 0,
        /// <summary>FTDI USB serial.</summary>
        COMMTYPE_FTDI = 1,
        /// <summary>Thesycon USB.</summary>
        COMMTYPE_THESYCON = 2,
        /// <summary>Bluetooth through the iWrap module.</summary>
        COMMTYPE_IWRAP = 3,
        /// <summary>Serial port.</summary>
        COMMTYPE_COM = 4
    }

    /// <summary>
    /// State of the communication shown by the graph's controls.
    /// </summary>
    public enum CommunicationState
    {
        /// <summary>Communication runs.</summary>
        CommunicationStarted = 0,
        /// <summary>Communication ended.</summary>
        CommunicationStoped = 1
    }

    /// <summary>
    /// Test output of a logger.
    /// </summary>
    public enum TestOutputMode
    {
        /// <summary>No test output.</summary>
        Off = 0,
        /// <summary>Test output on.</summary>
        On = 1
    }

    /// <summary>
    /// Measured values of one online request (no members are used by eTuber).
    /// </summary>
    public struct MeasuredValues
    {
    }

    /// <summary>
    /// A load logger as the program knows it: name, comm type, connectivity. Two loggers are equal when
    /// DeviceName and Type are; they sort by Type, then DeviceName. Written to the known-devices file
    /// (XML serializable: public settable members).
    /// </summary>
    [XmlInclude(typeof(BTLogger))]
    [XmlInclude(typeof(ThesyconLogger))]
    [XmlInclude(typeof(iWrapLogger))]
    [XmlInclude(typeof(ComLogger))]
    public abstract class BasicLogger : IComparable<BasicLogger>, IComparable
    {
        private int _connectivity = (int)ConnectivityState.ConnectableUnknown;

        /// <summary>
        /// Connectivity; the number equals the logger state (0 error, 1 unknown, 2 okay).
        /// </summary>
        public enum ConnectivityState
        {
            /// <summary>Not reachable.</summary>
            NotConnectable = 0,
            /// <summary>Not checked.</summary>
            ConnectableUnknown = 1,
            /// <summary>Reachable.</summary>
            Connectable = 2
        }

        /// <summary>
        /// Creates a logger of a comm type.
        /// </summary>
        protected BasicLogger(DeviceCommunicationType type)
        {
            Type = (int)type;
            DeviceName = string.Empty;
            Serial = string.Empty;
        }

        /// <summary>Device name (key together with Type).</summary>
        public string DeviceName { get; set; }

        /// <summary>Serial number.</summary>
        public string Serial { get; set; }

        /// <summary>Comm type (see <see cref="DeviceCommunicationType"/>).</summary>
        public int Type { get; set; }

        /// <summary>Connectivity (see <see cref="ConnectivityState"/>); not stored in the file.</summary>
        [XmlIgnore]
        public ushort Connectivity
        {
            get { return (ushort)Interlocked.CompareExchange(ref _connectivity, 0, 0); }
            set { Interlocked.Exchange(ref _connectivity, value); }
        }

        /// <summary>Name to show.</summary>
        public string LoggerName
        {
            get { return DeviceName; }
        }

        /// <summary>Name of the measured channel (the table column).</summary>
        public string DataChannel
        {
            get { return "Load"; }
        }

        /// <summary>true for loggers that answer commands (false for files).</summary>
        public virtual bool IsRealLogger
        {
            get { return true; }
        }

        /// <summary>
        /// Factory of the commands to this logger.
        /// </summary>
        public CommandFactory CmdFactory()
        {
            return new CommandFactory(this);
        }

        /// <summary>
        /// The simulated device behind this logger, or null when it is not there.
        /// </summary>
        internal abstract SimulatedDevice FindDevice();

        /// <summary>
        /// Whether the device answers over this comm type now (used by the connection check).
        /// </summary>
        internal virtual bool CanConnect(SimulatedDevice device)
        {
            return device != null && device.Answering;
        }

        /// <summary>
        /// Whether the device is there and answers (the discovery's connection check; pairing not needed).
        /// </summary>
        internal virtual bool InRange(SimulatedDevice device)
        {
            return CanConnect(device);
        }

        public override bool Equals(object obj)
        {
            BasicLogger other = obj as BasicLogger;
            return other != null && other.Type == Type && string.Equals(other.DeviceName, DeviceName, StringComparison.Ordinal);
        }

        public override int GetHashCode()
        {
            return (DeviceName ?? string.Empty).GetHashCode() ^ Type;
        }

        public int CompareTo(BasicLogger other)
        {
            if (other == null)
            {
                return 1;
            }
            int c = Type.CompareTo(other.Type);
            return c != 0 ? c : string.Compare(DeviceName, other.DeviceName, StringComparison.OrdinalIgnoreCase);
        }

        int IComparable.CompareTo(object obj)
        {
            return CompareTo(obj as BasicLogger);
        }

        public override string ToString()
        {
            return DeviceName;
        }
    }

    /// <summary>
    /// Logger reached through the PC's Bluetooth radio.
    /// </summary>
    public class BTLogger : BasicLogger
    {
        private bool _authenticated;

        /// <summary>For the known-devices file.</summary>
        public BTLogger()
            : base(DeviceCommunicationType.COMMTYPE_BTPORT)
        {
            AddressText = "00:00:00:00:00:00";
        }

        /// <summary>
        /// A Bluetooth logger at an address.
        /// </summary>
        public BTLogger(string deviceName, string serial, BluetoothAddress address)
            : this()
        {
            DeviceName = deviceName;
            Serial = serial;
            AddressText = address.ToString();
            Refresh();
        }

        /// <summary>Address as text (stored in the file).</summary>
        public string AddressText { get; set; }

        /// <summary>End point of the logger.</summary>
        [XmlIgnore]
        public BluetoothEndPoint Address
        {
            get { return new BluetoothEndPoint(BluetoothAddress.Parse(AddressText)); }
        }

        /// <summary>Paired with the PC (as last read by <see cref="Refresh"/>).</summary>
        [XmlIgnore]
        public bool Authenticated
        {
            get { return _authenticated; }
        }

        /// <summary>
        /// Reads the pairing state from the radio again.
        /// </summary>
        public void Refresh()
        {
            SimulatedDevice d = FindDevice();
            _authenticated = d != null && d.Paired;
        }

        internal override SimulatedDevice FindDevice()
        {
            return DeviceRegistry.Find(SimCommType.Bluetooth, AddressText);
        }

        internal override bool CanConnect(SimulatedDevice device)
        {
            return InRange(device) && device.Paired;
        }

        internal override bool InRange(SimulatedDevice device)
        {
            return base.CanConnect(device) && BTRadioManager.Instance.Available;
        }
    }

    /// <summary>
    /// Logger on USB (Thesycon driver).
    /// </summary>
    public class ThesyconLogger : BasicLogger
    {
        /// <summary>For the known-devices file.</summary>
        public ThesyconLogger()
            : base(DeviceCommunicationType.COMMTYPE_THESYCON)
        {
        }

        /// <summary>A USB logger.</summary>
        public ThesyconLogger(string deviceName, string serial)
            : this()
        {
            DeviceName = deviceName;
            Serial = serial;
        }

        internal override SimulatedDevice FindDevice()
        {
            return DeviceRegistry.Find(SimCommType.Thesycon, Serial);
        }
    }

    /// <summary>
    /// Logger reached through the iWrap Bluetooth module on a serial port.
    /// </summary>
    public class iWrapLogger : BasicLogger
    {
        /// <summary>For the known-devices file.</summary>
        public iWrapLogger()
            : base(DeviceCommunicationType.COMMTYPE_IWRAP)
        {
            AddressText = string.Empty;
            ComPort = string.Empty;
        }

        /// <summary>An iWrap logger at an address, through the module on a port.</summary>
        public iWrapLogger(string deviceName, string serial, string address, string comPort)
            : this()
        {
            DeviceName = deviceName;
            Serial = serial;
            AddressText = address;
            ComPort = comPort;
        }

        /// <summary>Bluetooth address as text.</summary>
        public string AddressText { get; set; }

        /// <summary>Serial port of the iWrap module.</summary>
        public string ComPort { get; set; }

        internal override SimulatedDevice FindDevice()
        {
            return DeviceRegistry.Find(SimCommType.iWrap, AddressText);
        }

        internal override bool CanConnect(SimulatedDevice device)
        {
            return base.CanConnect(device) && !string.IsNullOrEmpty(ComPort) &&
                string.Equals(ComPort, DeviceRegistry.IWrapPort, StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// Logger on a serial port.
    /// </summary>
    public class ComLogger : BasicLogger
    {
        /// <summary>For the known-devices file.</summary>
        public ComLogger()
            : base(DeviceCommunicationType.COMMTYPE_COM)
        {
            ComPort = string.Empty;
        }

        /// <summary>A logger on a port.</summary>
        public ComLogger(string deviceName, string serial, string comPort)
            : this()
        {
            DeviceName = deviceName;
            Serial = serial;
            ComPort = comPort;
        }

        /// <summary>Serial port.</summary>
        public string ComPort { get; set; }

        internal override SimulatedDevice FindDevice()
        {
            return DeviceRegistry.Find(SimCommType.Com, ComPort);
        }
    }

    /// <summary>
    /// An opened measurement file shown as logger; it answers no commands.
    /// </summary>
    public class FileLogger : BasicLogger
    {
        /// <summary>
        /// A file logger for the file at filePath; DeviceName is the file name.
        /// </summary>
        public FileLogger(string filePath)
            : base(DeviceCommunicationType.COMMTYPE_COM)
        {
            FilePath = filePath ?? string.Empty;
            DeviceName = System.IO.Path.GetFileName(Dorbevel.Logger.Objects.LoggerXmlManager<BasicLogger>.LocalPath(FilePath));
        }

        /// <summary>Full path of the file.</summary>
        public string FilePath { get; private set; }

        /// <summary>Always false.</summary>
        public override bool IsRealLogger
        {
            get { return false; }
        }

        internal override SimulatedDevice FindDevice()
        {
            return null;
        }
    }
}
