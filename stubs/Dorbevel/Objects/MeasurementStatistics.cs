// Stand-in for the maker's library (Dorbevel): statistics of one measurement channel.
namespace Dorbevel.Logger.Objects
{
    /// <summary>
    /// Count, maximum and sum of the values of one channel; the mean is computed from them.
    /// </summary>
    public class MeasurementStatistics
    {
        public MeasurementStatistics(ushort index, string identifier)
        {
            Index = index;
            Identifier = identifier;
        }

        public ushort Index { get; private set; }

        public string Identifier { get; private set; }

        public ulong CountOfMeasurements { get; set; }

        public double MaxMeasurement { get; set; }

        public double SumOfMeasurements { get; set; }

        /// <summary>
        /// Sum / count, 0 when nothing was counted.
        /// </summary>
        public double ArithmeticMean
        {
            get { return CountOfMeasurements == 0 ? 0 : SumOfMeasurements / CountOfMeasurements; }
        }
    }
}
