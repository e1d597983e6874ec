// Stand-in for Accord.NET's simple linear regression (Accord is not served here): the fit is
// handed on to MathNet.Numerics, the errors and R² are written from their definitions.
using System.Linq;
using MathNet.Numerics;

namespace Accord.Statistics.Models.Regression.Linear
{
    using Math = System.Math;

    public class OrdinaryLeastSquares
    {
        public bool UseIntercept { get; set; } = true;

        public SimpleLinearRegression Learn(double[] x, double[] y)
        {
            if (UseIntercept)
            {
                var line = Fit.Line(x, y);
                return new SimpleLinearRegression { Intercept = line.Item1, Slope = line.Item2 };
            }
            return new SimpleLinearRegression { Slope = Fit.LineThroughOrigin(x, y) };
        }
    }

    public class SimpleLinearRegression
    {
        public double Slope { get; set; }
        public double Intercept { get; set; }

        private double SommeCarresResidus(double[] x, double[] y)
        {
            return x.Select((xi, i) => Math.Pow(y[i] - (Slope * xi + Intercept), 2)).Sum();
        }

        /// <summary>Residual standard error, √(SSE / (n - 2)).</summary>
        public double GetStandardError(double[] x, double[] y)
        {
            return Math.Sqrt(SommeCarresResidus(x, y) / (x.Length - 2));
        }

        /// <summary>R² = 1 - SSE/SST; adjusted: 1 - (1 - R²)(n - 1)/(n - 2).</summary>
        public double CoefficientOfDetermination(double[] x, double[] y, bool adjust = false)
        {
            double mean = y.Average();
            double r2 = 1 - SommeCarresResidus(x, y) / y.Sum(v => (v - mean) * (v - mean));
            if (!adjust) return r2;
            int n = x.Length;
            return 1 - (1 - r2) * (n - 1) / (n - 2);
        }
    }
}
