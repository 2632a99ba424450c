// Stand-in for the 32feet Bluetooth library (InTheHand.Net): the end point and address of a Bluetooth device.
namespace InTheHand.Net
{
    using System;
    using System.Globalization;

    /// <summary>
    /// Address of a Bluetooth device (48 bit), written as "00:11:22:33:44:55".
    /// </summary>
    public class BluetoothAddress
    {
        private readonly ulong _value;

        /// <summary>
        /// Creates an address from its 48 bit value.
        /// </summary>
        public BluetoothAddress(ulong value)
        {
            _value = value & 0xFFFFFFFFFFFFUL;
        }

        /// <summary>
        /// Parses "00:11:22:33:44:55", "00-11-22-33-44-55" or "001122334455".
        /// </summary>
        public static BluetoothAddress Parse(string text)
        {
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }
            string hex = text.Replace(":", string.Empty).Replace("-", string.Empty).Trim();
            if (hex.Length != 12)
            {
                throw new FormatException("Invalid Bluetooth address: " + text);
            }
            return new BluetoothAddress(ulong.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The 48 bit value.
        /// </summary>
        public ulong ToUInt64()
        {
            return _value;
        }

        public override bool Equals(object obj)
        {
            BluetoothAddress other = obj as BluetoothAddress;
            return other != null && other._value == _value;
        }

        public override int GetHashCode()
        {
            return _value.GetHashCode();
        }

        /// <summary>
        /// "00:11:22:33:44:55"
        /// </summary>
        public override string ToString()
        {
            string hex = _value.ToString("X12", CultureInfo.InvariantCulture);
            return string.Join(":", new string[] { hex.Substring(0, 2), hex.Substring(2, 2), hex.Substring(4, 2), hex.Substring(6, 2), hex.Substring(8, 2), hex.Substring(10, 2) });
        }
    }

    /// <summary>
    /// End point of a Bluetooth device: its address and the service used.
    /// </summary>
    public class BluetoothEndPoint : ICloneable
    {
        /// <summary>
        /// Creates an end point for a device.
        /// </summary>
        public BluetoothEndPoint(BluetoothAddress address)
        {
            if (address == null)
            {
                throw new ArgumentNullException("address");
            }
            Address = address;
        }

        /// <summary>
        /// Device address.
        /// </summary>
        public BluetoothAddress Address { get; private set; }

        /// <summary>
        /// A copy of this end point.
        /// </summary>
        public object Clone()
        {
            return new BluetoothEndPoint(new BluetoothAddress(Address.ToUInt64()));
        }

        public override string ToString()
        {
            return Address.ToString();
        }
    }
}
