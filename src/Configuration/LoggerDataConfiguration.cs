/*
 * Declares the LoggerData section: each setting is a ConfigurationProperty with a default, read
 * and written through the base indexer by a typed property. A setting missing from the file yields
 * its default. A fresh section therefore has an empty path and password, saves read-outs, uses
 * column 5, and has forced delete off at 90 percent, 20 series and 8 blocks. No validators are
 * attached, so the ranges are kept by the settings page, which clamps values on load.
 */
using System;
using System.Configuration;

namespace eTuber.Configuration
{
    /// <summary>
    /// Settings for the logger data (section "LoggerData"); the property collection is static and
    /// shared by every instance.
    /// </summary>
    public class LoggerDataConfiguration : ConfigurationSection
    {
        private static ConfigurationPropertyCollection _properties;
        private static ConfigurationProperty _stdSavePath;
        private static ConfigurationProperty _saveReadOut;
        private static ConfigurationProperty _columnForStatisticalInfo;
        private static ConfigurationProperty _deletePassword;
        private static ConfigurationProperty _forceStorageDelete;
        private static ConfigurationProperty _storageLoadThatCausesDeletion;
        private static ConfigurationProperty _maxCountOfMeasSeries;
        private static ConfigurationProperty _deleteBlockCount;

        static LoggerDataConfiguration()
        {
            _properties = new ConfigurationPropertyCollection();
            // An empty path is replaced by the default folder when the main form starts.
            _properties.Add(_stdSavePath = new ConfigurationProperty("StdSavePath", typeof(string), string.Empty));
            // Read-outs are saved unless this is turned off.
            _properties.Add(_saveReadOut = new ConfigurationProperty("SaveReadOut", typeof(bool), true));
            // Index of the data column whose statistics are shown (5 = first channel).
            _properties.Add(_columnForStatisticalInfo = new ConfigurationProperty("ColumnForStatisticalInfo", typeof(int), 5));
            // The password is empty by default, and the settings page's CheckValues refuses an
            // empty one.
            _properties.Add(_deletePassword = new ConfigurationProperty("DeletePassword", typeof(string), string.Empty));
            _properties.Add(_forceStorageDelete = new ConfigurationProperty("ForceStorageDelete", typeof(bool), false));
            // Storage use in percent from which the delete is forced.
            _properties.Add(_storageLoadThatCausesDeletion = new ConfigurationProperty("StorageLoadThatCausesDeletion", typeof(double), 90.0));
            // The settings page limits this count and DeleteBlockCount to 1..65535.
            _properties.Add(_maxCountOfMeasSeries = new ConfigurationProperty("MaxCountOfMeasSeries", typeof(int), 20));
            _properties.Add(_deleteBlockCount = new ConfigurationProperty("DeleteBlockCount", typeof(int), 8));
        }

        public LoggerDataConfiguration()
        {
            // These settings allow the section in machine and user configuration files and let
            // code without configuration permission read it.
            SectionInformation.AllowDefinition = ConfigurationAllowDefinition.Everywhere;
            SectionInformation.AllowExeDefinition = ConfigurationAllowExeDefinition.MachineToLocalUser;
            SectionInformation.RequirePermission = false;
        }

        protected override ConfigurationPropertyCollection Properties { get { return _properties; } }

        /// <summary>
        /// Each getter casts the stored object to the type declared for its ConfigurationProperty.
        /// </summary>
        public string StdSavePath { get { return (string)base[_stdSavePath]; } set { base[_stdSavePath] = value; } }
        public bool SaveReadOut { get { return (bool)base[_saveReadOut]; } set { base[_saveReadOut] = value; } }
        public int ColumnForStatisticalInfo { get { return (int)base[_columnForStatisticalInfo]; } set { base[_columnForStatisticalInfo] = value; } }
        public string DeletePassword { get { return (string)base[_deletePassword]; } set { base[_deletePassword] = value; } }
        public bool ForceStorageDelete { get { return (bool)base[_forceStorageDelete]; } set { base[_forceStorageDelete] = value; } }
        public double StorageLoadThatCausesDeletion { get { return (double)base[_storageLoadThatCausesDeletion]; } set { base[_storageLoadThatCausesDeletion] = value; } }
        public int MaxCountOfMeasSeries { get { return (int)base[_maxCountOfMeasSeries]; } set { base[_maxCountOfMeasSeries] = value; } }
        public int DeleteBlockCount { get { return (int)base[_deleteBlockCount]; } set { base[_deleteBlockCount] = value; } }
    }
}
