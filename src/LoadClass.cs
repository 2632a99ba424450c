using System;
using System.Drawing;


namespace eTuber
{
    /// <summary>
    /// One load class of the statistics view: the values from Min (inclusive) up to Max
    /// (exclusive), how many measurements fell into it and their share of all measurements.
    /// </summary>
    public class LoadClass
    {
        private string _name;
        private double _min;
        private double _max;
        private Color _barColor;
        private ulong _cntOfMeasurements;
        private double _percentage;

        public LoadClass(string name, double min, double max, Color barColor)
        {
            _name = name;
            _min = min;
            _max = max;
            _barColor = barColor;
        }

        public string Name { get { return _name; } }
        public double Min { get { return _min; } }
        public double Max { get { return _max; } }
        public Color BarColor { get { return _barColor; } }

        /// <summary>
        /// Count of measurements within [Min, Max).
        /// </summary>
        public ulong CntOfMeasurements { get { return _cntOfMeasurements; } set { _cntOfMeasurements = value; } }

        /// <summary>
        /// Share of all measurements in percent (0..100).
        /// </summary>
        public double Percentage { get { return _percentage; } set { _percentage = value; } }

        /// <summary>
        /// True when the value lies within [Min, Max).
        /// </summary>
        public bool Contains(double value)
        {
            return (value >= _min) && (value < _max);
        }
    }
}
