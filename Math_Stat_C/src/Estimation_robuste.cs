using Accord.Math;
using Accord.Statistics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Math_Stat_C
{
    public static class Estimation_robuste
    {
        public static double[] datas;
        public static double moyenne;
        public static double sigma;


        private static double[] tbn = new double[] { 0, 0, 0.9937, 0.9937, 0.5132, 0.8440, 0.6122, 0.8588, 0.6699, 0.8734, 0.7201, 0.8891, 0.7574 };

        /// <summary>
        /// Algo A
        /// </summary>

        public static void methodeAlgoA()
        {

            // Works on a sorted copy, so the caller's datas is left untouched; moyenne and sigma
            // are the only outputs.
            double[] temp = Vector.Copy(datas);
            Vector.Sort(temp);

            // first evaluation
            double md = Measures.Median(temp);
            double[] datas_md = Elementwise.Abs(Elementwise.Subtract(temp, md));
            // 1.483 times the median absolute deviation scales it to a normal standard deviation.
            // Example: deviations {0.1, 0.2, 0.3} give s = 0.2966.
            double s = 1.483 * Measures.Median(datas_md);
            // A zero MAD (half or more of the values identical) would make the clipping limit
            // zero, so the spread is taken from Grubb's output instead.
            if (s == 0)
            {
                double[] tab = new double[datas_md.Count()];
                Function_stat.Grubb(datas, ref tab);
                s = Measures.StandardDeviation(tab);
            }
            bool exit = false;
            double mean = 0;
            do
            {
                exit = true;
                //Evaluating limit and scrapping
                double limit = 1.5 * s;
                // Winsorising clips values to md ± 1.5·s rather than removing them, so the count n
                // stays the same on every pass.
                temp = Vector.Copy(datas);
                for (int i = 0; i < temp.Count(); i++)
                {
                    if (temp[i] > md + limit)
                    {
                        temp[i] = md + limit;
                    }
                    if (temp[i] < md - limit)
                    {
                        temp[i] = md - limit;
                    }
                }

                mean = Measures.Mean(temp);

                // Stops when the change is below 1e-12 of the value: rounding can leave the last
                // digits alternating, so exact equality may never come.
                if (Math.Abs(mean - md) > 1e-12 * Math.Abs(md))
                {

                    exit = false;
                }

                // 1.134 corrects the standard deviation of the clipped data back to a normal-scale
                // sigma.
                double mean_stat = 1.134 * Measures.StandardDeviation(temp);
                if (Math.Abs(mean_stat - s) > 1e-12 * s)
                {

                    exit = false;
                }

                md = mean;
                s = mean_stat;

            } while (!exit);
            sigma = s;
            moyenne = md;

        }

        public static void Qhampel()
        {
            // Uses the static datas and starts from Grubb's mean and standard deviation; the
            // static sigma read above is overwritten at once.
            int n = datas.Count();
            //idée d'algo Y median. method du point fixe.
            double xc = Measures.Median(datas);
            double sig = sigma;
            double[] dens = new double[n];//densité pour Huber
            Function_stat.Grubb(datas, ref dens);
            xc = Measures.Mean(dens);
            sig = Measures.StandardDeviation(dens);

            bool stop = false;
            do
            {
                List<double> dat = new List<double>();
                List<double> den = new List<double>();
                int compt = 0;
                foreach (double value in datas)
                {
                    // If sig is zero, lim is infinity away from xc (weight 0) and NaN at xc, where
                    // the value is the centre itself and takes the full weight.
                    double lim = Math.Abs((value - xc) / sig);
                    double poids = 0;

                    if (lim > 4.5) { poids = 0; }
                    // Hampel weights: 1 up to 1.5, 1.5/lim up to 3, linear to zero at 4.5, and 0
                    // beyond. Example: lim = 4 gives 0.5/4 = 0.125.
                    if (lim <= 4.5 & lim > 3) { poids = (4.5 - lim) / lim; }
                    if (lim <= 3 & lim > 1.5) { poids = 1.5 / lim; }
                    if (lim <= 1.5 || double.IsNaN(lim)) { poids = 1; }
                    dat.Add(poids * datas[compt]);
                    den.Add(poids);
                    compt++;
                }
                double mean = dat.Sum() / den.Sum();

                // Convergence tolerance scales with sig/√n. Example: sig = 2 and n = 25 give
                // 0.002; with sig = 0 the loop stops once the mean no longer moves.
                if (Math.Abs(mean - xc) <= 0.005 * sig / Math.Sqrt(n))
                {
                    stop = true;
                }
                xc = mean;
            } while (!stop);
            moyenne = xc;
        }

        /// <summary>
        /// FOD equation regression SDT corriger
        /// </summary>
        public static double sigma_CT_robuste(List<double> datas)
        {
            // Divisors for the mean moving range, indexed by the count of ranges minus one. Beyond
            // 20 ranges the constant 1.128 is used.
            double[] rn = new double[20] { 1.41421, 1.27931, 1.23105, 1.20621, 1.19105, 1.18083, 1.17348, 1.16794, 1.16361, 1.16014, 1.15729, 1.15490, 1.15289, 1.15115, 1.14965, 1.14833, 1.14717, 1.14613, 1.14520, 1.14437 };
            double sigma = 0;
            int compt = 0;
            List<double> diff = new List<double>();
            // Builds n−1 absolute successive differences, so datas needs at least two values.
            foreach (double valeur in datas)
            {
                if (compt > 0)
                {
                    diff.Add(Math.Abs(datas[compt] - datas[compt - 1]));
                }
                compt++;
            }

            List<double> diff_new = new List<double>();
            double s0 = 0;
            bool quit = false;
            do
            {
                s0 = diff.Average();
                foreach (var value in diff)
                {
                    // 3.267 times the mean range is the upper range limit; values above it are
                    // dropped on each pass until the mean stops changing.
                    if (value <= 3.267 * s0)
                    {
                        diff_new.Add(value);
                    }
                }
                if (diff_new.Average() == s0)
                {
                    quit = true;
                }
                else
                {
                    diff.Clear();
                    diff.AddRange(diff_new);
                    diff_new.Clear();

                }
            } while (!quit);

            // diff_new holds the last filtered set here, because the loop exits without clearing
            // it.
            double ss = Measures.StandardDeviation(diff_new.ToArray());

            quit = false;
            do
            {

                List<double> dat = new List<double>();
                List<double> den = new List<double>();
                int compt2 = 0;
                foreach (double value in diff_new)
                {
                    double lim = Math.Abs((value - s0) / ss);
                    double poids = 0;
                    if (lim > 4.5) { poids = 0; }
                    if (lim <= 4.5 & lim > 3) { poids = (4.5 - lim) / lim; }
                    if (lim <= 3 & lim > 1.5) { poids = 1.5 / lim; }
                    if (lim <= 1.5 || double.IsNaN(lim)) { poids = 1; }
                    dat.Add(poids * diff_new[compt2]);
                    den.Add(poids);
                    compt2++;
                }
                double mean = dat.Sum() / den.Sum();
                // Without a spread (ranges all equal, a single range or none) the Hampel loop ends
                // after one pass.
                if (ss > 0)
                {
                    if (Math.Abs(mean - s0) < 0.01 * ss / Math.Sqrt(diff_new.Count()))
                    {
                        quit = true;
                    }
                }
                else { quit = true; }

                s0 = mean;
            } while (!quit);

            // Example: 10 ranges with mean 1.2 give sigma = 1.2 / 1.16014 ≈ 1.034.
            if (diff_new.Count > 20)
            {
                sigma = s0 / 1.128;
            }
            if (diff_new.Count < 21)
            {
                sigma = s0 / rn[diff_new.Count() - 1];
            }
            return sigma;
        }



    }
}
