// Stand-in for Meta.Numerics.Statistics (Meta.Numerics is not served here): a sample and the
// univariate helpers the parts call, handing the computation on to MathNet.Numerics.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Meta.Numerics.Statistics.Distributions;
using Stat = MathNet.Numerics.Statistics.Statistics;

namespace Meta.Numerics.Statistics
{
    public class Sample : ICollection<double>, IReadOnlyCollection<double>
    {
        private readonly List<double> values = new List<double>();

        public Sample()
        {
        }

        public Sample(IEnumerable<double> values)
        {
            Add(values);
        }

        public int Count => values.Count;

        public bool IsReadOnly => false;

        public void Add(double value) => values.Add(value);

        public void Add(IEnumerable<double> values) => this.values.AddRange(values);

        public bool Remove(double value) => values.Remove(value);

        public bool Contains(double value) => values.Contains(value);

        public void Clear() => values.Clear();

        public void CopyTo(double[] array, int arrayIndex) => values.CopyTo(array, arrayIndex);

        public IEnumerator<double> GetEnumerator() => values.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => values.GetEnumerator();

        public double Minimum => values.Min();

        public double Maximum => values.Max();

        /// <summary>Standard deviation of the sample itself, with n.</summary>
        public double StandardDeviation => Stat.PopulationStandardDeviation(values);

        /// <summary>Estimate of the population's standard deviation, with n - 1.</summary>
        public double CorrectedStandardDeviation => Stat.StandardDeviation(values);

        public UncertainValue PopulationMean => new UncertainValue(Stat.Mean(values));

        /// <summary>Estimate of the population's standard deviation, with n - 1.</summary>
        public UncertainValue PopulationStandardDeviation => new UncertainValue(Stat.StandardDeviation(values));

        /// <summary>Estimate of the population's variance, with n - 1.</summary>
        public UncertainValue PopulationVariance => new UncertainValue(Stat.Variance(values));

        /// <summary>The sample quantile with the given left probability.</summary>
        public double InverseLeftProbability(double p) => Stat.Quantile(values, p);
    }

    public static class Univariate
    {
        public static double Mean(this IReadOnlyCollection<double> sample) => Stat.Mean(sample);

        public static double Median(this IReadOnlyCollection<double> sample) => Stat.Median(sample);

        public static double Minimum(this IReadOnlyCollection<double> sample) => Stat.Minimum(sample);

        /// <summary>Standard deviation with n - 1.</summary>
        public static double CorrectedStandardDeviation(this IReadOnlyCollection<double> sample) => Stat.StandardDeviation(sample);

        /// <summary>Variance of the values with n as divisor.</summary>
        public static UncertainValue PopulationVariance(this IReadOnlyCollection<double> sample) => new UncertainValue(Stat.PopulationVariance(sample));

        /// <summary>Maximum-likelihood Weibull fit, with the Kolmogorov-Smirnov test against the fitted law.</summary>
        public static WeibullFitResult FitToWeibull(this IReadOnlyList<double> sample)
        {
            var loi = MathNet.Numerics.Distributions.Weibull.Estimate(sample);
            return new WeibullFitResult(loi.Scale, loi.Shape, GoodnessOfFit(sample, loi.CumulativeDistribution));
        }

        /// <summary>Maximum-likelihood Rayleigh fit, σ = √(Σx² / 2n), with the Kolmogorov-Smirnov test.</summary>
        public static RayleighFitResult FitToRayleigh(this IReadOnlyList<double> sample)
        {
            double scale = System.Math.Sqrt(sample.Sum(x => x * x) / (2.0 * sample.Count));
            return new RayleighFitResult(scale, GoodnessOfFit(sample, new RayleighDistribution(scale).LeftProbability));
        }

        private static TestResult GoodnessOfFit(IReadOnlyList<double> sample, System.Func<double, double> cdf)
        {
            double d = Accord.Statistics.Testing.KolmogorovSmirnov.Statistic(sample.ToArray(), cdf);
            return new TestResult(Accord.Statistics.Testing.KolmogorovSmirnov.PValue(d, sample.Count));
        }
    }

    public class TestResult
    {
        /// <summary>The p-value of the test.</summary>
        public double Probability { get; }

        public TestResult(double probability)
        {
            Probability = probability;
        }
    }
}
