// Stand-in for Accord.NET's univariate distributions (Accord is not served here): only the members
// the parts call, handing the computation on to MathNet.Numerics.
using System.Linq;
using MathNet.Numerics.Distributions;

namespace Accord.Statistics.Distributions.Univariate
{
    using Math = System.Math;

    public class NormalDistribution
    {
        private readonly Normal loi;

        public NormalDistribution(double mean, double stdDev)
        {
            loi = new Normal(mean, stdDev);
        }

        public double DistributionFunction(double x)
        {
            return loi.CumulativeDistribution(x);
        }

        public double InverseDistributionFunction(double p)
        {
            return loi.InverseCumulativeDistribution(p);
        }

        public double Generate()
        {
            return loi.Sample();
        }

        public double[] Generate(int samples)
        {
            return loi.Samples().Take(samples).ToArray();
        }
    }

    public class UniformContinuousDistribution
    {
        private readonly ContinuousUniform loi;

        public UniformContinuousDistribution(double a, double b)
        {
            loi = new ContinuousUniform(a, b);
        }

        public double Generate()
        {
            return loi.Sample();
        }
    }

    public class TDistribution
    {
        private readonly StudentT loi;

        public TDistribution(double degreesOfFreedom)
        {
            loi = new StudentT(0, 1, degreesOfFreedom);
        }

        public double DistributionFunction(double x)
        {
            return loi.CumulativeDistribution(x);
        }

        public double InverseDistributionFunction(double p)
        {
            return loi.InverseCumulativeDistribution(p);
        }
    }

    public class BetaDistribution
    {
        private readonly Beta loi;

        public BetaDistribution(double alpha, double beta)
        {
            loi = new Beta(alpha, beta);
        }

        public double DistributionFunction(double x)
        {
            return loi.CumulativeDistribution(x);
        }
    }

    public class ChiSquareDistribution
    {
        private readonly ChiSquared loi;

        public ChiSquareDistribution(int degreesOfFreedom)
        {
            loi = new ChiSquared(degreesOfFreedom);
        }

        public double DistributionFunction(double x)
        {
            return loi.CumulativeDistribution(x);
        }
    }

    /// <summary>
    /// Gaussian kernel density of a sample, bandwidth by Silverman's rule: h = σ (4 / 3n)^(1/5).
    /// </summary>
    public class EmpiricalDistribution
    {
        private readonly double[] samples;
        private readonly double h;

        public EmpiricalDistribution(double[] samples)
        {
            this.samples = samples;
            h = MathNet.Numerics.Statistics.Statistics.StandardDeviation(samples) * Math.Pow(4.0 / (3.0 * samples.Length), 0.2);
        }

        public double ProbabilityDensityFunction(double x)
        {
            return samples.Sum(s => Normal.PDF(s, h, x)) / samples.Length;
        }

        public double DistributionFunction(double x)
        {
            // This stub averages the Gaussian kernel distribution functions into a smooth curve.
            // Accord's EmpiricalDistribution instead gives the step fraction of samples at or
            // below x, so a Kolmogorov-Smirnov test against it sees other values.
            return samples.Sum(s => Normal.CDF(s, h, x)) / samples.Length;
        }
    }
}
