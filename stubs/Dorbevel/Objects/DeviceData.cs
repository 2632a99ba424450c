// Stand-in for the maker's library (Dorbevel): the measurement data of one device with its channels, events and statistics.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;

namespace Dorbevel.Logger.Objects
{
    /// <summary>
    /// One data table (columns 0 Index, 1 Date, 2 Time, 3 Serie, 4 Timestamp, 5.. one double column per channel)
    /// with one MeasurementChannel per channel column, the events in time order and the statistics.
    /// </summary>
    public class DeviceData
    {
        /// <summary>
        /// Where the data comes from.
        /// </summary>
        public enum DeviceDataType
        {
            File,
            Load
        }

        private static readonly Color[] _palette = new Color[] { Color.Blue, Color.Red, Color.Green, Color.DarkOrange, Color.Purple, Color.Teal };

        private readonly Dictionary<string, MeasurementChannel> _channels = new Dictionary<string, MeasurementChannel>();
        private readonly Dictionary<ushort, PeriodEvent> _periodEvents = new Dictionary<ushort, PeriodEvent>();
        private readonly Dictionary<ushort, SingleEvent> _singleEvents = new Dictionary<ushort, SingleEvent>();

        internal DeviceData(DeviceDataType dataType, string deviceIdentifier, string dataIdentifier, bool isNew, DataTable data, DateTime from, DateTime to,
                            List<MeasurementChannel.GraphType> graphTypes, Dictionary<ushort, PeriodEvent> periodEvents,
                            Dictionary<ushort, SingleEvent> singleEvents, Dictionary<ushort, MeasurementStatistics> statistics)
        {
            DataType = dataType;
            DeviceIdentifier = deviceIdentifier;
            DataIdentifier = dataIdentifier;
            IsNew = isNew;
            Data = data ?? new DataTable();
            MinTimestamp = from;
            MaxTimestamp = to;
            Statistics = statistics ?? new Dictionary<ushort, MeasurementStatistics>();

            for (int column = 5; column < Data.Columns.Count; column++)
            {
                int channel = column - 5;
                MeasurementChannel.GraphType graphType = MeasurementChannel.GraphType.LINEAR_GRAPH;
                if ((graphTypes != null) && (graphTypes.Count > 0))
                {
                    graphType = graphTypes[Math.Min(channel, graphTypes.Count - 1)];
                }
                string name = Data.Columns[column].ColumnName;
                _channels[name] = new MeasurementChannel(name, _palette[channel % _palette.Length], graphType);
            }

            // the events are kept in time order (the table view and the file rely on it)
            if (periodEvents != null)
            {
                List<KeyValuePair<ushort, PeriodEvent>> list = new List<KeyValuePair<ushort, PeriodEvent>>(periodEvents);
                list.Sort(delegate(KeyValuePair<ushort, PeriodEvent> a, KeyValuePair<ushort, PeriodEvent> b) { return a.Value.From.CompareTo(b.Value.From); });
                foreach (KeyValuePair<ushort, PeriodEvent> pair in list)
                {
                    _periodEvents.Add(pair.Key, pair.Value);
                }
            }
            if (singleEvents != null)
            {
                List<KeyValuePair<ushort, SingleEvent>> list = new List<KeyValuePair<ushort, SingleEvent>>(singleEvents);
                list.Sort(delegate(KeyValuePair<ushort, SingleEvent> a, KeyValuePair<ushort, SingleEvent> b) { return a.Value.Timestamp.CompareTo(b.Value.Timestamp); });
                foreach (KeyValuePair<ushort, SingleEvent> pair in list)
                {
                    _singleEvents.Add(pair.Key, pair.Value);
                }
            }
        }

        internal DeviceDataType DataType { get; private set; }

        internal string DeviceIdentifier { get; private set; }

        public string DataIdentifier { get; private set; }

        /// <summary>
        /// True when the data was added as new data (see DeviceDataManager.AllDevicesNewOrOldData).
        /// </summary>
        internal bool IsNew { get; private set; }

        public DataTable Data { get; private set; }

        public DateTime MinTimestamp { get; private set; }

        public DateTime MaxTimestamp { get; private set; }

        internal Dictionary<ushort, PeriodEvent> PeriodEvents
        {
            get { return _periodEvents; }
        }

        internal Dictionary<ushort, SingleEvent> SingleEvents
        {
            get { return _singleEvents; }
        }

        internal Dictionary<ushort, MeasurementStatistics> Statistics { get; private set; }

        public IEnumerable<KeyValuePair<string, MeasurementChannel>> MeasurementChannels()
        {
            return _channels;
        }

        public IEnumerable<KeyValuePair<ushort, PeriodEvent>> PeriodEventsEnum()
        {
            return _periodEvents;
        }

        public IEnumerable<KeyValuePair<ushort, SingleEvent>> SingleEventsEnum()
        {
            return _singleEvents;
        }

        /// <summary>
        /// The colour of the channel, Color.Empty for an unknown channel.
        /// </summary>
        public Color GetChannelColor(string channelName)
        {
            MeasurementChannel channel = GetChannel(channelName);
            return channel == null ? Color.Empty : channel.ChannelColor;
        }

        public bool GetChannelEnabled(string channelName)
        {
            MeasurementChannel channel = GetChannel(channelName);
            return channel != null && channel.Enabled;
        }

        public MeasurementChannel.GraphType GetChannelGraphType(string channelName)
        {
            MeasurementChannel channel = GetChannel(channelName);
            return channel == null ? MeasurementChannel.GraphType.LINEAR_GRAPH : channel.Type;
        }

        internal MeasurementChannel GetChannel(string channelName)
        {
            MeasurementChannel channel;
            _channels.TryGetValue(channelName ?? String.Empty, out channel);
            return channel;
        }
    }
}
