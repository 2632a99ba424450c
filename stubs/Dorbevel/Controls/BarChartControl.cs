// Stand-in for the maker's library (Dorbevel): a simple bar chart control.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Dorbevel.Controls
{
    /// <summary>
    /// Direction of the bars: VERTICAL bars grow upwards (values on the Y world range), HORIZONTAL bars grow to the
    /// right (values on the X world range).
    /// </summary>
    public enum BarChartAlignment
    {
        HORIZONTAL,
        VERTICAL
    }

    /// <summary>
    /// Draws BarCount bars side by side in the plot area (the client area less the spacings, in pixels); each bar shows
    /// its value in the world range of its direction, with its identifier below and value plus unit above it.
    /// </summary>
    public class BarChartControl : UserControl
    {
        private class Bar
        {
            public string Identifier;
            public string Unit;
            public Color Color;
            public float Value;
        }

        private readonly SortedDictionary<int, Bar> _bars = new SortedDictionary<int, Bar>();

        public BarChartControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        }

        public ushort BarCount { get; set; }

        public BarChartAlignment ChartAlignment { get; set; }

        public ushort DecimalPlaces { get; set; }

        public float SpacingBar { get; set; }

        public float SpacingBottom { get; set; }

        public float SpacingLeft { get; set; }

        public float SpacingRight { get; set; }

        public float SpacingTop { get; set; }

        public float XWorldMaxAbsolute { get; set; }

        public float XWorldMinAbsolute { get; set; }

        public float YWorldMaxAbsolute { get; set; }

        public float YWorldMinAbsolute { get; set; }

        /// <summary>
        /// Starts an empty diagram with the current settings.
        /// </summary>
        public void InitDiagram()
        {
            Clear();
        }

        /// <summary>
        /// Adds a bar at index (value 0); a bar already at that index is replaced.
        /// </summary>
        public void AddBar(int index, string identifier, string unit, Color color)
        {
            Bar bar = new Bar();
            bar.Identifier = identifier ?? string.Empty;
            bar.Unit = unit ?? string.Empty;
            bar.Color = color;
            _bars[index] = bar;
            Invalidate();
        }

        public void SetBarValue(int index, float value)
        {
            Bar bar;
            if (_bars.TryGetValue(index, out bar))
            {
                bar.Value = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Removes all bars.
        /// </summary>
        public void Clear()
        {
            _bars.Clear();
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            RectangleF plot = new RectangleF(SpacingLeft, SpacingTop, ClientSize.Width - SpacingLeft - SpacingRight, ClientSize.Height - SpacingTop - SpacingBottom);
            if ((plot.Width <= 0) || (plot.Height <= 0))
            {
                return;
            }
            Graphics g = e.Graphics;
            g.DrawRectangle(Pens.Gray, plot.X, plot.Y, plot.Width, plot.Height);

            bool vertical = ChartAlignment == BarChartAlignment.VERTICAL;
            float worldMin = vertical ? YWorldMinAbsolute : XWorldMinAbsolute;
            float worldMax = vertical ? YWorldMaxAbsolute : XWorldMaxAbsolute;
            int count = Math.Max((int)BarCount, 1);
            foreach (int index in _bars.Keys)
            {
                count = Math.Max(count, index + 1);
            }
            // length along the bars and room across them
            float length = vertical ? plot.Height : plot.Width;
            float across = ((vertical ? plot.Width : plot.Height) - SpacingBar * (count + 1)) / count;
            if (across <= 0)
            {
                return;
            }

            using (StringFormat centred = new StringFormat())
            {
                centred.Alignment = StringAlignment.Center;
                centred.LineAlignment = StringAlignment.Center;
                foreach (KeyValuePair<int, Bar> pair in _bars)
                {
                    Bar bar = pair.Value;
                    float fraction = worldMax > worldMin ? (bar.Value - worldMin) / (worldMax - worldMin) : 0;
                    float size = Math.Max(0, Math.Min(1, fraction)) * length;
                    float start = SpacingBar + pair.Key * (across + SpacingBar);
                    string valueText = bar.Value.ToString("F" + DecimalPlaces) + " " + bar.Unit;
                    RectangleF barRect;
                    RectangleF identifierRect;
                    RectangleF valueRect;
                    if (vertical)
                    {
                        barRect = new RectangleF(plot.X + start, plot.Bottom - size, across, size);
                        identifierRect = new RectangleF(barRect.X, plot.Bottom, across, SpacingBottom);
                        valueRect = new RectangleF(barRect.X, Math.Max(0, barRect.Y - Font.Height - 2), across, Font.Height + 2);
                    }
                    else
                    {
                        barRect = new RectangleF(plot.X, plot.Y + start, size, across);
                        identifierRect = new RectangleF(0, barRect.Y, Math.Max(plot.X, 1), across);
                        valueRect = new RectangleF(plot.X + 2, barRect.Y, plot.Width - 4, across);
                        centred.Alignment = StringAlignment.Near;
                    }
                    using (SolidBrush brush = new SolidBrush(bar.Color))
                    {
                        g.FillRectangle(brush, barRect);
                    }
                    g.DrawString(bar.Identifier, Font, Brushes.Black, identifierRect, centred);
                    g.DrawString(valueText, Font, Brushes.Black, valueRect, centred);
                }
            }
        }
    }
}
