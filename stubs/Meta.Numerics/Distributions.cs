// Stand-in for Meta.Numerics.Statistics.Distributions (Meta.Numerics is not served here): the
// distributions and fit results the parts call, handing the computation on to MathNet.Numerics.
using System;
using MathNet.Numerics.Distributions;

namespace Meta.Numerics.Statistics.Distributions
{
    public abstract class ContinuousDistribution
    {
        private readonly IContinuousDistribution loi;
        private readonly Func<double, double> inverse;

        protected ContinuousDistribution(IContinuousDistribution loi, Func<double, double> inverse)
        {
            this.loi = loi;
            this.inverse = inverse;
        }

        public double LeftProbability(double x) => loi.CumulativeDistribution(x);

        /// <summary>
        /// This stub takes 1 minus the left probability, so far in the right tail it rounds to 0.
        /// Meta.Numerics computes the right tail directly and keeps its precision there.
        /// </summary>
        public double RightProbability(double x) => 1.0 - loi.CumulativeDistribution(x);

        public double ProbabilityDensity(double x) => loi.Density(x);

        public double InverseLeftProbability(double p) => inverse(p);
    }

    public class NormalDistribution : ContinuousDistribution
    {
        public NormalDistribution() : this(0, 1)
        {
        }

        public NormalDistribution(double mu, double sigma) : this(new Normal(mu, sigma))
        {
        }

        private NormalDistribution(Normal loi) : base(loi, loi.InverseCumulativeDistribution)
        {
        }
    }

    public class ChiSquaredDistribution : ContinuousDistribution
    {
        public ChiSquaredDistribution(int nu) : this(new ChiSquared(nu))
        {
        }

        private ChiSquaredDistribution(ChiSquared loi) : base(loi, loi.InverseCumulativeDistribution)
        {
        }
    }

    public class StudentDistribution : ContinuousDistribution
    {
        public StudentDistribution(double nu) : this(new StudentT(0, 1, nu))
        {
        }

        private StudentDistribution(StudentT loi) : base(loi, loi.InverseCumulativeDistribution)
        {
        }
    }

    /// <summary>Weibull law, built from (scale, shape) in that order; x = scale · (−ln(1 − p))^(1/shape).</summary>
    public class WeibullDistribution : ContinuousDistribution
    {
        public WeibullDistribution(double scale, double shape)
            : base(new Weibull(shape, scale), p => scale * Math.Pow(-Math.Log(1.0 - p), 1.0 / shape))
        {
        }
    }

    public class RayleighDistribution : ContinuousDistribution
    {
        public RayleighDistribution(double scale) : this(new Rayleigh(scale))
        {
        }

        private RayleighDistribution(Rayleigh loi) : base(loi, loi.InverseCumulativeDistribution)
        {
        }
    }

    public class WeibullFitResult
    {
        public UncertainValue Scale { get; }
        public UncertainValue Shape { get; }
        public TestResult GoodnessOfFit { get; }

        public WeibullFitResult(double scale, double shape, TestResult goodnessOfFit)
        {
            Scale = new UncertainValue(scale);
            Shape = new UncertainValue(shape);
            GoodnessOfFit = goodnessOfFit;
        }
    }

    public class RayleighFitResult
    {
        public UncertainValue Scale { get; }
        public TestResult GoodnessOfFit { get; }

        public RayleighFitResult(double scale, TestResult goodnessOfFit)
        {
            Scale = new UncertainValue(scale);
            GoodnessOfFit = goodnessOfFit;
        }
    }
}
