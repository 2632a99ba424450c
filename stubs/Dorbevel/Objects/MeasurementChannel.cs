// Stand-in for the maker's library (Dorbevel): one measured channel (one data column) of a device's data.
using System.Drawing;

namespace Dorbevel.Logger.Objects
{
    /// <summary>
    /// A channel of a data table: its identifier (the column name), colour, graph type and whether it is shown.
    /// </summary>
    public class MeasurementChannel
    {
        /// <summary>
        /// How a channel is drawn (Expansion is drawn as a line by the program).
        /// </summary>
        public enum GraphType
        {
            Expansion,
            LINEAR_GRAPH,
            BAR_GRAPH
        }

        public MeasurementChannel(string channelIdentifier, Color channelColor, GraphType graphType)
        {
            ChannelIdentifier = channelIdentifier;
            ChannelColor = channelColor;
            Type = graphType;
            Enabled = true;
        }

        public string ChannelIdentifier { get; private set; }

        public Color ChannelColor { get; private set; }

        internal GraphType Type { get; private set; }

        public bool Enabled { get; internal set; }
    }
}
