// Stand-in for Accord.NET's univariate distributions (Accord is not served here): only the members
// the parts call, handing the computation on to MathNet.Numerics.
using MathNet.Numerics.Distributions;

namespace Accord.Statistics.Distributions.Univariate
{
    public class NormalDistribution
    {
        private readonly Normal loi;

        public NormalDistribution(double mean, double stdDev)
        {
            loi = new Normal(mean, stdDev);
        }

        public double InverseDistributionFunction(double p)
        {
            return loi.InverseCumulativeDistribution(p);
        }
    }
}
