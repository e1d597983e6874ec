// Part of the Accord and Meta.Numerics stand-ins (compiled into both): the Kolmogorov-Smirnov
// statistic and its asymptotic p-value, written from their definitions (MathNet has none).
using System;
using System.Linq;

namespace Accord.Statistics.Testing
{
    using Math = System.Math;

    internal static class KolmogorovSmirnov
    {
        /// <summary>D = sup |Fn(x) - F(x)| of a sample against a distribution function.</summary>
        internal static double Statistic(double[] sample, Func<double, double> cdf)
        {
            double[] x = sample.OrderBy(v => v).ToArray();
            int n = x.Length;
            double d = 0;
            for (int i = 0; i < n; i++)
            {
                double f = cdf(x[i]);
                d = Math.Max(d, Math.Max((i + 1.0) / n - f, f - (double)i / n));
            }
            return d;
        }

        /// <summary>D = sup |F1(x) - F2(x)| between the empirical distributions of two samples.</summary>
        internal static double Statistic(double[] a, double[] b)
        {
            double[] x = a.OrderBy(v => v).ToArray(), y = b.OrderBy(v => v).ToArray();
            int i = 0, j = 0;
            double d = 0;
            while (i < x.Length && j < y.Length)
            {
                double t = Math.Min(x[i], y[j]);
                while (i < x.Length && x[i] <= t) i++;
                while (j < y.Length && y[j] <= t) j++;
                d = Math.Max(d, Math.Abs((double)i / x.Length - (double)j / y.Length));
            }
            return d;
        }

        /// <summary>
        /// Asymptotic p-value P(K &gt; √n·D) of the Kolmogorov distribution, n being the sample size
        /// (n1·n2 / (n1 + n2) for two samples).
        /// </summary>
        internal static double PValue(double d, double n)
        {
            double lambda = Math.Sqrt(n) * d;
            if (lambda <= 0) return 1;
            double sum = 0;
            if (lambda < 1)
            {
                // 1 - (√(2π)/λ) Σ exp(-(2k-1)²π²/(8λ²)), which converges fast for small λ
                for (int k = 1; k <= 20; k++)
                    sum += Math.Exp(-(2 * k - 1) * (2 * k - 1) * Math.PI * Math.PI / (8 * lambda * lambda));
                return Math.Min(1, Math.Max(0, 1 - Math.Sqrt(2 * Math.PI) / lambda * sum));
            }
            // 2 Σ (-1)^(k-1) exp(-2k²λ²)
            for (int k = 1; k <= 100; k++)
                sum += (k % 2 == 1 ? 2 : -2) * Math.Exp(-2.0 * k * k * lambda * lambda);
            return Math.Min(1, Math.Max(0, sum));
        }
    }
}
