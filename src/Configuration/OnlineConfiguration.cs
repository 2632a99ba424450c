/*
 * Declares the Online section, which holds a list of logger type numbers and a request interval,
 * and answers whether one logger type is in that list. The list is parsed again on every call to
 * IsEnabledForLoggerTypes.
 */
using System;
using System.Configuration;

namespace eTuber.Configuration
{
    /// <summary>
    /// Online values during a measurement (section "Online"): the logger types that send them and
    /// the request interval.
    /// </summary>
    public class OnlineConfiguration : ConfigurationSection
    {
        private static ConfigurationPropertyCollection _properties;
        private static ConfigurationProperty _enabledLoggerTypes;
        private static ConfigurationProperty _requestInterval;

        static OnlineConfiguration()
        {
            _properties = new ConfigurationPropertyCollection();
            // Comma-separated logger type numbers, e.g. "3" for iWrap; empty means none.
            _properties.Add(_enabledLoggerTypes = new ConfigurationProperty("EnabledLoggerTypes", typeof(string), string.Empty));
            // The request interval defaults to one second.
            _properties.Add(_requestInterval = new ConfigurationProperty("RequestInterval", typeof(TimeSpan), new TimeSpan(0, 0, 1)));
        }

        public OnlineConfiguration()
        {
            SectionInformation.AllowDefinition = ConfigurationAllowDefinition.Everywhere;
            SectionInformation.AllowExeDefinition = ConfigurationAllowExeDefinition.MachineToLocalUser;
            SectionInformation.RequirePermission = false;
        }

        protected override ConfigurationPropertyCollection Properties { get { return _properties; } }

        public string EnabledLoggerTypes { get { return (string)base[_enabledLoggerTypes]; } set { base[_enabledLoggerTypes] = value; } }
        public TimeSpan RequestInterval { get { return (TimeSpan)base[_requestInterval]; } set { base[_requestInterval] = value; } }

        /// <summary>
        /// True when the logger type is in EnabledLoggerTypes.
        /// </summary>
        public bool IsEnabledForLoggerTypes(int loggerType)
        {
            // Commas, semicolons and spaces all act as separators, and empty pieces are dropped:
            // "3, 5" yields 3 and 5, while an empty string yields no entries and so returns false.
            foreach (string type in EnabledLoggerTypes.Split(new char[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int value;
                // Entries that are not whole numbers are skipped rather than causing a failure.
                if (int.TryParse(type, out value) && (value == loggerType))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
