// Stand-in for the maker's library (Dorbevel): the global store of the displayed measurement data.
using System;
using System.Collections.Generic;
using System.Data;

namespace Dorbevel.Logger.Objects
{
    /// <summary>
    /// Holds the data of each device (keyed by the device identifier); "latest" is the data added last.
    /// </summary>
    public static class DeviceDataManager
    {
        private static readonly Dictionary<string, DeviceData> _devices = new Dictionary<string, DeviceData>();
        private static DeviceData _latest;

        /// <summary>
        /// Adds the data of a device (without events and statistics) or replaces the data held for it.
        /// </summary>
        public static void AddReplaceData(DeviceData.DeviceDataType dataType, string deviceIdentifier, string dataIdentifier, bool isNew, DataTable data,
                                          DateTime from, DateTime to, List<MeasurementChannel.GraphType> graphTypes, ref bool toManyData)
        {
            AddReplaceData(dataType, deviceIdentifier, dataIdentifier, isNew, data, from, to, graphTypes, null, null, null, ref toManyData);
        }

        /// <summary>
        /// Adds the data of a device or replaces the data held for it. toManyData stays false: the stand-in holds any amount.
        /// </summary>
        public static void AddReplaceData(DeviceData.DeviceDataType dataType, string deviceIdentifier, string dataIdentifier, bool isNew, DataTable data,
                                          DateTime from, DateTime to, List<MeasurementChannel.GraphType> graphTypes, Dictionary<ushort, PeriodEvent> periodEvents,
                                          Dictionary<ushort, SingleEvent> singleEvents, Dictionary<ushort, MeasurementStatistics> statistics, ref bool toManyData)
        {
            DeviceData deviceData = new DeviceData(dataType, deviceIdentifier ?? String.Empty, dataIdentifier, isNew, data, from, to, graphTypes, periodEvents, singleEvents, statistics);
            _devices[deviceData.DeviceIdentifier] = deviceData;
            _latest = deviceData;
            toManyData = false;
        }

        public static void Clear()
        {
            _devices.Clear();
            _latest = null;
        }

        public static bool ContainsData
        {
            get { return _latest != null; }
        }

        public static DataTable LatestData
        {
            get { return _latest == null ? null : _latest.Data; }
        }

        public static string LatestDataIdentifier
        {
            get { return _latest == null ? null : _latest.DataIdentifier; }
        }

        public static string LatestDeviceIdentifier
        {
            get { return _latest == null ? null : _latest.DeviceIdentifier; }
        }

        public static Dictionary<ushort, PeriodEvent> LatestPeriodEvents
        {
            get { return _latest == null ? new Dictionary<ushort, PeriodEvent>() : _latest.PeriodEvents; }
        }

        public static Dictionary<ushort, SingleEvent> LatestSingleEvents
        {
            get { return _latest == null ? new Dictionary<ushort, SingleEvent>() : _latest.SingleEvents; }
        }

        public static Dictionary<ushort, MeasurementStatistics> LatestStatistics
        {
            get { return _latest == null ? new Dictionary<ushort, MeasurementStatistics>() : _latest.Statistics; }
        }

        public static IEnumerable<KeyValuePair<string, DeviceData>> AllDevicesData()
        {
            return new Dictionary<string, DeviceData>(_devices);
        }

        /// <summary>
        /// The devices whose data was added as new (true) or as old (false) data.
        /// </summary>
        public static IEnumerable<KeyValuePair<string, DeviceData>> AllDevicesNewOrOldData(bool newOrOldItemsOnly)
        {
            List<KeyValuePair<string, DeviceData>> result = new List<KeyValuePair<string, DeviceData>>();
            foreach (KeyValuePair<string, DeviceData> pair in _devices)
            {
                if (pair.Value.IsNew == newOrOldItemsOnly)
                {
                    result.Add(pair);
                }
            }
            return result;
        }

        /// <summary>
        /// The rows of the latest data whose timestamp (column 4) lies within [from, to]: columns 0..4 and,
        /// when enabledChannelsOnly, only the columns of enabled channels (else all channels).
        /// </summary>
        public static DataTable GetEnabledDataWithinPeriod(DateTime from, DateTime to, bool enabledChannelsOnly)
        {
            DataTable result = new DataTable();
            if (_latest == null)
            {
                return result;
            }
            DataTable data = _latest.Data;
            List<int> columns = new List<int>();
            for (int column = 0; column < data.Columns.Count; column++)
            {
                if ((column < 5) || !enabledChannelsOnly || _latest.GetChannelEnabled(data.Columns[column].ColumnName))
                {
                    columns.Add(column);
                    result.Columns.Add(data.Columns[column].ColumnName, data.Columns[column].DataType);
                }
            }
            foreach (DataRow row in data.Rows)
            {
                if ((data.Columns.Count > 4) && (row[4] is DateTime) && ((DateTime)row[4] >= from) && ((DateTime)row[4] <= to))
                {
                    object[] values = new object[columns.Count];
                    for (int i = 0; i < columns.Count; i++)
                    {
                        values[i] = row[columns[i]];
                    }
                    result.Rows.Add(values);
                }
            }
            return result;
        }

        /// <summary>
        /// Switches a channel on or off and returns its new state (false when the channel is unknown).
        /// </summary>
        public static bool InvertChannelEnabled(string deviceIdentifier, string dataIdentifier, string channelIdentifier)
        {
            DeviceData deviceData;
            if (_devices.TryGetValue(deviceIdentifier ?? String.Empty, out deviceData) && (deviceData.DataIdentifier == dataIdentifier))
            {
                MeasurementChannel channel = deviceData.GetChannel(channelIdentifier);
                if (channel != null)
                {
                    channel.Enabled = !channel.Enabled;
                    return channel.Enabled;
                }
            }
            return false;
        }
    }
}
