using System;
using System.Configuration;

namespace eTuber.Configuration
{
    /// <summary>
    /// Bluetooth settings (section "Bluetooth"); the property collection is static and shared by
    /// every instance.
    /// </summary>
    public class BluetoothConfiguration : ConfigurationSection
    {
        private static ConfigurationPropertyCollection _properties;
        private static ConfigurationProperty _usePrimaryRadio;
        private static ConfigurationProperty _radioName;
        private static ConfigurationProperty _deviceFilter;
        private static ConfigurationProperty _vibrationThreshold;

        static BluetoothConfiguration()
        {
            _properties = new ConfigurationPropertyCollection();
            // The primary radio wins over a named radio; with neither, no radio is selected.
            _properties.Add(_usePrimaryRadio = new ConfigurationProperty("UsePrimaryRadio", typeof(bool), true));
            _properties.Add(_radioName = new ConfigurationProperty("RadioName", typeof(string), string.Empty));
            // An empty filter accepts every device name.
            _properties.Add(_deviceFilter = new ConfigurationProperty("DeviceFilter", typeof(string), string.Empty));
            // -1 is always off, 0 always on, a positive value switches on by shaking above it.
            _properties.Add(_vibrationThreshold = new ConfigurationProperty("VibrationThreshold", typeof(int), -1));
        }

        public BluetoothConfiguration()
        {
            SectionInformation.AllowDefinition = ConfigurationAllowDefinition.Everywhere;
            SectionInformation.AllowExeDefinition = ConfigurationAllowExeDefinition.MachineToLocalUser;
            SectionInformation.RequirePermission = false;
        }

        protected override ConfigurationPropertyCollection Properties { get { return _properties; } }

        public bool UsePrimaryRadio { get { return (bool)base[_usePrimaryRadio]; } set { base[_usePrimaryRadio] = value; } }
        public string RadioName { get { return (string)base[_radioName]; } set { base[_radioName] = value; } }
        public string DeviceFilter { get { return (string)base[_deviceFilter]; } set { base[_deviceFilter] = value; } }
        public int VibrationThreshold { get { return (int)base[_vibrationThreshold]; } set { base[_vibrationThreshold] = value; } }
    }
}
