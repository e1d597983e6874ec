// Stand-in for Accord.NET's Kolmogorov-Smirnov tests (Accord is not served here).
using Accord.Statistics.Distributions.Univariate;

namespace Accord.Statistics.Testing
{
    /// <summary>One-sample test of a sample against a distribution.</summary>
    public class KolmogorovSmirnovTest
    {
        public double Statistic { get; }
        public double PValue { get; }

        public KolmogorovSmirnovTest(double[] sample, EmpiricalDistribution hypothesizedDistribution)
        {
            Statistic = KolmogorovSmirnov.Statistic(sample, hypothesizedDistribution.DistributionFunction);
            // This is the asymptotic p-value, where Accord uses the finite-n Kolmogorov
            // distribution, so small samples can differ.
            PValue = KolmogorovSmirnov.PValue(Statistic, sample.Length);
        }
    }

    public class TwoSampleKolmogorovSmirnovTest
    {
        public double Statistic { get; }
        public double PValue { get; }

        public TwoSampleKolmogorovSmirnovTest(double[] sample1, double[] sample2)
        {
            Statistic = KolmogorovSmirnov.Statistic(sample1, sample2);
            PValue = KolmogorovSmirnov.PValue(Statistic, (double)sample1.Length * sample2.Length / (sample1.Length + sample2.Length));
        }
    }
}
