// Stand-in for Accord.NET's Accord.Statistics.Measures (Accord is not served here), handing on to
// MathNet.Numerics.
using Stat = MathNet.Numerics.Statistics.Statistics;

namespace Accord.Statistics
{
    public static class Measures
    {
        public static double Mean(this double[] values)
        {
            return Stat.Mean(values);
        }

        public static double Median(this double[] values)
        {
            return Stat.Median(values);
        }

        /// <summary>Sample standard deviation, with n - 1.</summary>
        public static double StandardDeviation(this double[] values)
        {
            return Stat.StandardDeviation(values);
        }
    }
}
