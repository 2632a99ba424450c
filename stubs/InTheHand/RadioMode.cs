// Stand-in for the 32feet Bluetooth library (InTheHand.Net.Bluetooth): the mode a Bluetooth radio is set to.
namespace InTheHand.Net.Bluetooth
{
    /// <summary>
    /// Mode of a Bluetooth radio.
    /// </summary>
    public enum RadioMode
    {
        /// <summary>Radio off.</summary>
        PowerOff = 0,
        /// <summary>Other devices can connect, but the radio is not discoverable.</summary>
        Connectable = 1,
        /// <summary>Connectable and discoverable.</summary>
        Discoverable = 2
    }
}
