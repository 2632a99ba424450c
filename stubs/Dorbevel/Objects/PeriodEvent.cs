// Stand-in for the maker's library (Dorbevel): an event spanning a period of a measurement.
using System;
using System.Drawing;

namespace Dorbevel.Logger.Objects
{
    /// <summary>
    /// A period (iteration) from From to To; each index gets a colour of a small palette.
    /// </summary>
    public class PeriodEvent
    {
        private static readonly Color[] _palette = new Color[]
        {
            Color.Orange, Color.LightGreen, Color.LightSkyBlue, Color.Plum, Color.Khaki, Color.LightCoral, Color.Aquamarine, Color.Tan
        };

        public PeriodEvent(ushort index, bool b, DateTime from, DateTime to)
        {
            Index = index;
            From = from;
            To = to;
            EventColor = _palette[index % _palette.Length];
        }

        public ushort Index { get; private set; }

        public DateTime From { get; private set; }

        public DateTime To { get; private set; }

        public Color EventColor { get; private set; }
    }
}
