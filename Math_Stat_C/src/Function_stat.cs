/*
 * Collects statistical routines: constants looked up from two static tables, standard deviations
 * with special cases for small samples, binomial rank searches, a median interval, normal density
 * and Gamma functions, Grubbs outlier removal, an Anderson–Darling normality test and a normal
 * quantile search. The nested classes do their fitting in their constructors: a noncentral F
 * distribution, two three-parameter lognormal fits, a Rayleigh fit, a fit of the absolute value of
 * a normal tested by Kolmogorov–Smirnov, and simple and pairwise linear regression. Several pieces
 * call one another: Grubb relies on STD and Pas_aberrant, both lognormal fits score candidates
 * with Anderson, the noncentral F density uses Gamma, and Corrélation_multiple builds one
 * Corrélation per column pair. Apart from the two lookup tables no static state is shared, and the
 * fitted classes keep their results in public fields that are ready once the constructor returns.
 */
using Accord.Math;
using Accord.Statistics;
using Accord.Statistics.Models.Regression.Linear;
using Accord.Statistics.Testing;
using Meta.Numerics.Statistics;
using System;
using System.Collections.Generic;
using System.Linq;


namespace Math_Stat_C
{



    public class Function_stat
    {

        /// <summary>
        /// Lookup table of 19 rows by 20 columns, read only by d2E: the row is the sample size
        /// minus 2, covering sizes 2 to 20, and the column is the number of samples minus 1.
        /// </summary>
        public static double[,] d2_Etoile = new double[,]
       {
        { 1.41421,    1.27931   , 1.23105    , 1.20621    , 1.19105    , 1.18083   , 1.17348   , 1.16794    , 1.16361   , 1.16014   , 1.15729    , 1.15490    , 1.15289    , 1.15115    , 1.14965   , 1.14833   , 1.14717   , 1.14613   , 1.14520   , 1.14437   },
        { 1.91155,    1.80538   , 1.76858    , 1.74989    , 1.73857    , 1.73099   , 1.72555   , 1.72147    , 1.71828   , 1.71573   , 1.71363    , 1.71189    , 1.71041    , 1.70914    , 1.70804   , 1.70708   , 1.70623   , 1.70547   , 1.70480   , 1.70419   },
        { 2.23887,    2.15069  , 2.12049    , 2.10522    , 2.09601    , 2.08985   , 2.08543   , 2.08212    , 2.07953   , 2.07746   , 2.07577    , 2.07436    , 2.07316    , 2.07213    , 2.07125   , 2.07047   , 2.06978   , 2.06917   , 2.06862   , 2.06813   },
        { 2.48124,    2.40484  , 2.37883    , 2.36571    , 2.35781    , 2.35253   , 2.34875   , 2.34591    , 2.34370   , 2.34192   , 2.34048    , 2.33927    , 2.33824    , 2.33737    , 2.33661   , 2.33594   , 2.33535   , 2.33483   , 2.33436   , 2.33394   },
        { 2.67253,    2.60438  , 2.58127    , 2.56964    , 2.56263    , 2.55795   , 2.55460   , 2.55208    , 2.55013   , 2.54856   , 2.54728    , 2.54621    , 2.54530    , 2.54452    , 2.54385   , 2.54326   , 2.54274   , 2.54228   , 2.54187   , 2.54149   },
        { 2.82981,    2.76779  , 2.74681    , 2.73626    , 2.72991    , 2.72567   , 2.72263   , 2.72036    , 2.71858   , 2.71717   , 2.71600    , 2.71504    , 2.71422    , 2.71351    , 2.71290   , 2.71237   , 2.71190   , 2.71148   , 2.71111   , 2.71077   },
        { 2.96288,    2.90562  , 2.88628    , 2.87656    , 2.87071    , 2.86680   , 2.86401   , 2.86192    , 2.86028   , 2.85898   , 2.85791    , 2.85702    , 2.85627    , 2.85562    , 2.85506   , 2.85457   , 2.85413   , 2.85375   , 2.85341   , 2.85310   },
        { 3.07794,    3.02446  , 3.00643    , 2.99737    , 2.99192    , 2.98829   , 2.98568   , 2.98373    , 2.98221   , 2.98100   , 2.98000    , 2.97917    , 2.97847    , 2.97787    , 2.97735   , 2.97689   , 2.97649   , 2.97613   , 2.97581   , 2.97552   },
        { 3.17905,    3.12869  , 3.11173    , 3.10321    , 3.09808    , 3.09467   , 3.09222   , 3.09039    , 3.08896   , 3.08781   , 3.08688    , 3.08610    , 3.08544    , 3.08487    , 3.08438   , 3.08395   , 3.08358   , 3.08324   , 3.08294   , 3.08267   },
        { 3.26909,    3.22134  , 3.20526    , 3.19720    , 3.19235    , 3.18911   , 3.18679   , 3.18506    , 3.18370   , 3.18262   , 3.18174    , 3.18100    , 3.18037    , 3.17984    , 3.17938   , 3.17897   , 3.17861   , 3.17829   , 3.17801   , 3.17775   },
        { 3.35016,    3.30463  , 3.28931    , 3.28163    , 3.27701    , 3.27392   , 3.27172   , 3.27006    , 3.26878   , 3.26775   , 3.26690    , 3.26620    , 3.26561    , 3.26510    , 3.26465   , 3.26427   , 3.26393   , 3.26362   , 3.26335   , 3.26311   },
        { 3.42378,    3.38017  , 3.36550    , 3.35815    , 3.35372    , 3.35077   , 3.34866   , 3.34708    , 3.34585   , 3.34486   , 3.34406    , 3.34339    , 3.34282    , 3.34233    , 3.34191   , 3.34154   , 3.34121   , 3.34092   , 3.34066   , 3.34042   },
        { 3.49116,    3.44922  , 3.43512    , 3.42805    , 3.42381    , 3.42097   , 3.41894   , 3.41742    , 3.41624   , 3.41529   , 3.41452    , 3.41387    , 3.41333    , 3.41286    , 3.41245   , 3.41210   , 3.41178   , 3.41150   , 3.41125   , 3.41103   },
        { 3.55333,    3.51287  , 3.49927    , 3.49246    , 3.48836    , 3.48563   , 3.48368   , 3.48221    , 3.48107   , 3.48016   , 3.47941    , 3.47879    , 3.47826    , 3.47781    , 3.47742   , 3.47707   , 3.47677   , 3.47650   , 3.47626   , 3.47605   },
        { 3.61071,    3.57156  , 3.55842    , 3.55183    , 3.54787    , 3.54522   , 3.54333   , 3.54192    , 3.54081   , 3.53993   , 3.53921    , 3.53861    , 3.53810    , 3.53766    , 3.53728   , 3.53695   , 3.53666   , 3.53640   , 3.53617   , 3.53596   },
        { 3.66422,    3.62625  , 3.61351    , 3.60712    , 3.60328    , 3.60072   , 3.59888   , 3.59751    , 3.59644   , 3.59559   , 3.59489    , 3.59430    , 3.59381    , 3.59339    , 3.59302   , 3.59270   , 3.59242   , 3.59216   , 3.59194   , 3.59174   },
        { 3.71424,    3.67734  , 3.66495    , 3.65875    , 3.65502    , 3.65253   , 3.65075   , 3.64941    , 3.64838   , 3.64755   , 3.64687    , 3.64630    , 3.64582    , 3.64541    , 3.64505   , 3.64474   , 3.64447   , 3.64422   , 3.64400   , 3.64380   },
        { 3.76118,    3.72524  , 3.71319    , 3.70715    , 3.70352    , 3.70109   , 3.69936   , 3.69806    , 3.69705   , 3.69625   , 3.69558    , 3.69503    , 3.69457    , 3.69417    , 3.69382   , 3.69351   , 3.69325   , 3.69301   , 3.69280   , 3.69260   },
        { 3.80537,    3.77032  , 3.75857    , 3.75268    , 3.74914    , 3.74678   , 3.74509   , 3.74382    , 3.74284   , 3.74205   , 3.74141    , 3.74087    , 3.74041    , 3.74002    , 3.73969   , 3.73939   , 3.73913   , 3.73890   , 3.73869   , 3.73850   }


       };

        /// <summary>
        /// Single-row table of 19 values used by d2E when the two-dimensional table does not apply;
        /// the index is the sample size minus 2.
        /// </summary>
        public static double[] d2 =
        {
        1.12838,    1.69257   , 2.05875    , 2.32593    , 2.53441    , 2.70436   , 2.84720   , 2.97003    , 3.07751   , 3.17287   , 3.25846    , 3.33598    , 3.40676    , 3.47193    , 3.53198   , 3.58788  , 3.64006   , 3.68896   , 3.735
        };


        /// <summary>
        /// Looks up a constant for a sample size and a number of samples. Both indices are clamped
        /// into the table bounds, so sizes below 2 read the first row or entry and sizes past the
        /// end read the last.
        /// </summary>
        public static double d2E(int tailleEch, int nbEch)
        {
            int ligne, colonne;
            // The two-dimensional table is used only when the size is at most 20 and fewer than 20
            // samples are given. Example: tailleEch 5 and nbEch 3 give row 3, column 2, which
            // holds 2.37883.
            if (tailleEch < 21 & nbEch < 20)
            {
                ligne = Math.Max(0, tailleEch - 2);
                ligne = Math.Min(ligne, d2_Etoile.GetUpperBound(0));
                // An nbEch of 0 or less falls back to column 0; with nbEch below 20 the column
                // stays within 0 to 18.
                colonne = Math.Max(0, nbEch - 1);
                colonne = Math.Min(colonne, d2_Etoile.GetUpperBound(1));
                return d2_Etoile[ligne, colonne];
            }
            // Otherwise only the sample size matters: tailleEch 5 gives index 3 and 2.32593, and
            // any size above 20 gives the last entry, 3.735.
            int index = Math.Max(0, tailleEch - 2);
            index = Math.Min(index, d2.Count() - 1);
            return d2[index];
        }

        /// <summary>
        /// Returns 0 for fewer than two values. For exactly two values the range divided by √2 is
        /// used, which equals the n − 1 standard deviation of two points: {3, 5} gives 2/1.414 ≈
        /// 1.414. For more values the sample's CorrectedStandardDeviation is returned.
        /// </summary>
        public static double STD(Meta.Numerics.Statistics.Sample S)
        {
            if (S.Count() > 2)
            {
                return S.CorrectedStandardDeviation;
            }
            if (S.Count() == 2)
            {
                return (S.Max() - S.Min()) / 1.414213562;
            }
            return 0;
        }

        /// <summary>
        /// Same branches as the Sample overload, but from three values on it returns the square
        /// root of the value produced by PopulationVariance. Anderson reaches this overload.
        /// </summary>
        public static double STD(List<double> S)
        {
            if (S.Count() > 2)
            {
                return Math.Pow(S.PopulationVariance().Value, 0.5);
            }
            if (S.Count() == 2)
            {
                return (S.Max() - S.Min()) / 1.414213562;
            }
            return 0;
        }

        /// <summary>
        /// Array version of the list overload; Grubb uses it for the first pass over the raw data.
        /// </summary>
        public static double STD(double[] S)
        {
            if (S.Count() > 2)
            {
                return Math.Pow(S.PopulationVariance().Value, 0.5);
            }
            if (S.Count() == 2)
            {
                return (Matrix.Max(S) - Matrix.Min(S)) / 1.414213562;
            }
            return 0;
        }

        /// <summary>
        /// Returns 0 below two values. For two values it returns (max − min)²/2, the n − 1 variance
        /// of two points, so {3, 5} gives 2. Otherwise it returns the sample's PopulationVariance
        /// value.
        /// </summary>
        public static double VAR(Meta.Numerics.Statistics.Sample S)
        {
            if (S.Count() > 2)
            {
                return S.PopulationVariance.Value;
            }
            if (S.Count() == 2)
            {
                return Math.Pow(S.Max() - S.Min(), 2) / 2;
            }
            return 0;
        }

        /// <summary>
        /// Recursive factorial carried as a double, so values up to 170! can be represented before
        /// the result becomes infinity; 0 and 1 both give 1. Expects number of 0 or more.
        /// </summary>
        public static double factorial(int number)
        {
            if (number == 0)
            {
                return 1;
            }
            if (number == 1)
            {
                return 1;
            }
            return number * factorial(number - 1);
        }

        /// <summary>
        /// Finds by bisection the value rang in (0, 1) at which the binomial sum over r = 0..order
        /// of C(n, r)(1 − rang)^r rang^(n − r) equals Confidence_Limit, to within 1e-6. That sum
        /// grows with rang, so an excess moves rang down and a shortfall moves it up.
        /// </summary>
        public static double Rang_Median(int sample_size, int order, double Confidence_Limit = 0.5)
        {
            double rang = 0.5;
            double pas = 0.25;
            double ecart = double.MaxValue;
            int n = sample_size;
            double precision = 1e-6;
            // Limits of 0 and 1, and an order equal to sample_size, return at once without
            // iterating.
            if (Confidence_Limit == 0)
            {
                return 0;
            }
            if (Confidence_Limit == 1)
            {
                return 1;
            }
            if (order == sample_size)
            {
                return 1;
            }
            // The step starts at 0.25 and halves after every pass, so rang can approach any point
            // of (0, 1). Example: n = 1, order = 0 and limit 0.5 give a sum equal to rang = 0.5 on
            // the first pass, and 0.5 is returned.
            do
            {
                double somme = 0;
                for (int r = 0; r <= order; r++)
                {
                    // Each term is the probability of r successes among n trials with success
                    // probability 1 − rang.
                    double terme = factorial(n) / (factorial(r) * factorial(n - r)) * Math.Pow(1 - rang, r) * Math.Pow(rang, n - r);
                    somme += terme;
                }
                ecart = Math.Abs(Confidence_Limit - somme);
                if (ecart > precision)
                {
                    if (somme > Confidence_Limit)
                    {
                        rang -= pas;
                    }
                    else
                    {
                        rang += pas;
                    }
                    pas /= 2;
                }
            } while (ecart > precision);
            // The result is formatted to six significant digits and the text is handed to
            // function_generales.PointVirgule, whose value is returned.
            rang = function_generales.PointVirgule(rang.ToString("G6"));
            return rang;
        }

        /// <summary>
        /// Evaluates the same binomial sum as Rang_Median at a fixed rang of 0.5, which reduces to
        /// the sum of C(n, k) over k = 0..order divided by 2^n. Rtest only selects the early
        /// returns for 0 and 1. Example: n = 2 and order = 0 give 0.25.
        /// </summary>
        public static double CL_Rang_Median(int sample_size, int order, double Rtest)
        {
            double rang = 0.5;
            int n = sample_size;
            if (Rtest == 0)
            {
                return 0;
            }
            if (Rtest == 1)
            {
                return 1;
            }
            double somme = 0;
            for (int k = 0; k <= order; k++)
            {
                double terme = factorial(n) / (factorial(k) * factorial(n - k)) * Math.Pow(1 - rang, k) * Math.Pow(rang, n - k);
                somme += terme;
            }
            return somme;
        }

        /// <summary>
        /// Returns a two-element interval around the median of tableau. It places order-statistic
        /// positions at (n + 1)/2 ± 1.96·√n/2 on a sorted copy and interpolates linearly between
        /// neighbouring values. Fewer than two values give {0, 0}.
        /// </summary>
        public static double[] intervalle_median(double[] tableau, double p = 0.05)
        {
            double[] intervalle = new double[2];
            if (tableau.Count() < 2)
            {
                return intervalle;
            }
            try
            {
                // Sorting a copy leaves the caller's array in its original order.
                double[] trie = new double[tableau.Count()];
                tableau.CopyTo(trie, 0);
                Vector.Sort(trie, out _);
                int n = trie.Count();
                double borne_inf = (n + 1) / 2.0 - 1.96 * (Math.Pow(n, 0.5) / 2);
                double borne_sup = (n + 1) / 2.0 + 1.96 * (Math.Pow(n, 0.5) / 2);
                // The positions are one-based ranks, so both move down by one to become array
                // indices. Example: n = 16 gives 8.5 ± 3.92, that is indices 3.58 and 11.42, so
                // the lower end is trie[3] + 0.58·(trie[4] − trie[3]).
                borne_inf--;
                borne_sup--;
                // For small n a position falls before the first or after the last element; n = 4
                // gives index −0.46. The resulting exception is caught below, and any end not yet
                // written stays 0.
                intervalle[0] = trie[(int)Math.Floor(borne_inf)] + (borne_inf - Math.Floor(borne_inf)) * (trie[(int)Math.Floor(borne_inf + 1)] - trie[(int)Math.Floor(borne_inf)]);
                intervalle[1] = trie[(int)Math.Floor(borne_sup)] + (borne_sup - Math.Floor(borne_sup)) * (trie[(int)Math.Floor(borne_sup + 1)] - trie[(int)Math.Floor(borne_sup)]);
            }
            catch (Exception)
            {
            }
            return intervalle;
        }

        /// <summary>
        /// Normal density at x with mean moy and deviation sig, using 2.51 in the normalising
        /// factor. A zero deviation returns the fixed value 100 instead of dividing by zero.
        /// </summary>
        public static double loi_normale(double x, double moy, double sig)
        {
            if (sig == 0)
            {
                return 100;
            }
            return 1 / (sig * 2.51) * Math.Exp(-0.5 * Math.Pow((x - moy) / sig, 2));
        }

        /// <summary>
        /// Same form as loi_normale with mean 0 and deviation 1.
        /// </summary>
        public static double loi_normale_Std(double x)
        {
            return (1 / 2.51) * Math.Exp(-0.5 * Math.Pow(x, 2));
        }

        /// <summary>
        /// Standard normal cumulative probability P(U ≤ u), computed by Meta.Numerics.
        /// </summary>
        public static double LoiNormalecum(double u)
        {
            return new Meta.Numerics.Statistics.Distributions.NormalDistribution().LeftProbability(u);
        }

        /// <summary>
        /// Computes Γ(x) for x &gt; 0 over four ranges. Near zero it uses a two-term series. Below
        /// 12 it uses a rational approximation on [1, 2), shifted there by the recurrence Γ(x + 1)
        /// = xΓ(x). Up to 171.624 it returns exp(LogGamma), and above that infinity. Zero and
        /// negative input throw.
        /// </summary>
        public static double Gamma(double x)
        {
            if (x <= 0)
            {
                throw new ArgumentOutOfRangeException(string.Format("Invalid input argument {0}. Argument must be positive.", x));
            }
            // Below 0.001, Γ(x) ≈ 1/(x(1 + γx)), where γ is the Euler constant.
            if (x < 0.001)
            {
                const double euler = 0.5772156649015329;
                return 1 / (x * (1 + euler * x));
            }
            if (x < 12)
            {
                double y = x;
                int decalage = 0;
                // The input is moved into [1, 2): values below 1 get one added, others are reduced
                // by floor(x) − 1. Example: x = 3.5 gives decalage 2 and y = 1.5.
                bool inferieur_a_un = y < 1;
                if (inferieur_a_un)
                {
                    y += 1;
                }
                else
                {
                    decalage = (int)Math.Floor(y) - 1;
                    y -= decalage;
                }

                double[] num_coef =
                {
                    -1.716185138865495, 24.76565080557592, -379.80425647094563, 629.3311553128184,
                    866.9662027904133, -31451.272968848367, -36144.413418691176, 66456.14382024054
                };
                double[] den_coef =
                {
                    -30.840230011973897, 315.35062697960416, -1015.1563674902192, -3107.771671572311,
                    22538.11842098015, 4755.846277527881, -134659.9598649693, -115132.25967555349
                };

                double numerateur = 0;
                double denominateur = 1;
                int i;
                double z = y - 1;
                // Both polynomials are evaluated in z = y − 1 by Horner steps. The numerator has
                // no constant term, so the ratio plus 1 gives exactly Γ(1) = 1 at z = 0.
                for (i = 0; i < 8; i++)
                {
                    numerateur = (numerateur + num_coef[i]) * z;
                    denominateur = denominateur * z + den_coef[i];
                }
                double resultat = numerateur / denominateur + 1;

                // Undoes the shift. For x < 1, y − 1 is x itself, so Γ(x) = Γ(x + 1)/x. Otherwise
                // the result is multiplied by y, y + 1, and so on: Γ(1.5)·1.5·2.5 = Γ(3.5).
                if (inferieur_a_un)
                {
                    resultat /= (y - 1);
                }
                else
                {
                    for (i = 0; i < decalage; i++)
                    {
                        resultat *= y++;
                    }
                }
                return resultat;
            }
            // Above 171.624 infinity is returned without further computation.
            if (x > 171.624)
            {
                return double.PositiveInfinity;
            }
            // From 12 upward Gamma goes through LogGamma. LogGamma calls back into Gamma only
            // below 12, so the two never recurse into each other without end.
            return Math.Exp(LogGamma(x));
        }

        /// <summary>
        /// Natural log of Γ(x) for x &gt; 0. Below 12 it is the log of |Gamma(x)|; otherwise it is
        /// Stirling's series (x − ½)ln x − x + ½ln(2π) plus a correction in powers of 1/x².
        /// </summary>
        public static double LogGamma(double x)
        {
            if (x <= 0)
            {
                throw new ArgumentOutOfRangeException(string.Format("Invalid input argument {0}. Argument must be positive.", x));
            }
            if (x < 12)
            {
                return Math.Log(Math.Abs(Gamma(x)));
            }

            double[] coef =
            {
                1.0 / 12.0, -1.0 / 360.0, 1.0 / 1260.0, -1.0 / 1680.0,
                1.0 / 1188.0, -691.0 / 360360.0, 1.0 / 156.0, -3617.0 / 122400.0
            };
            // The eight coefficients are summed by Horner's rule in 1/x² and then divided by x,
            // giving 1/(12x) − 1/(360x³) + … as the correction.
            double z = 1 / (x * x);
            double somme = coef[7];
            for (int i = 6; i >= 0; i--)
            {
                somme *= z;
                somme += coef[i];
            }
            double serie = somme / x;
            double demi_log_deux_pi = 0.9189385332046728;
            return (x - 0.5) * Math.Log(x) - x + demi_log_deux_pi + serie;
        }

        /// <summary>
        /// Draws one random value from a normal distribution, building a new Accord distribution on
        /// each call.
        /// </summary>
        public static double Gauss(double moyenne = 0, double ecartype = 1)
        {
            return new Accord.Statistics.Distributions.Univariate.NormalDistribution(moyenne, ecartype).Generate();
        }

        /// <summary>
        /// Draws one random value uniformly between min and max, with a new Accord distribution per
        /// call.
        /// </summary>
        public static double uniforme(double min = 0, double max = 1)
        {
            return new Accord.Statistics.Distributions.Univariate.UniformContinuousDistribution(min, max).Generate();
        }

        /// <summary>
        /// Convenience overload that returns the cleaned array and discards the bounds and counts.
        /// </summary>
        public static bool Grubb(double[] tableau, ref double[] Tableau_clean)
        {
            double minGrubb = double.MinValue;
            double maxGrubb = double.MaxValue;
            int nb_maxGR = 0;
            int nb_minGR = 0;
            return Grubb(tableau, ref Tableau_clean, ref minGrubb, ref maxGrubb, ref nb_maxGR, ref nb_minGR);
        }

        /// <summary>
        /// Overload that returns the bounds and counts; the cleaned array is dropped.
        /// </summary>
        public static bool Grubb(double[] tableau, ref double minGrubb, ref double maxGrubb, ref int nb_maxGR, ref int nb_minGR)
        {
            double[] Tableau_clean = new double[0];
            return Grubb(tableau, ref Tableau_clean, ref minGrubb, ref maxGrubb, ref nb_maxGR, ref nb_minGR);
        }

        /// <summary>
        /// Sample input is copied to an array before the full overload runs.
        /// </summary>
        public static bool Grubb(Meta.Numerics.Statistics.Sample tableau, ref double minGrubb, ref double maxGrubb, ref int nb_maxGR, ref int nb_minGR)
        {
            double[] Tableau_clean = new double[0];
            return Grubb(tableau.ToArray(), ref Tableau_clean, ref minGrubb, ref maxGrubb, ref nb_maxGR, ref nb_minGR);
        }

        /// <summary>
        /// Overload that returns only the acceptance bounds.
        /// </summary>
        public static bool Grubb(double[] tableau, ref double minGrubb, ref double maxGrubb)
        {
            double[] Tableau_clean = new double[0];
            int nb_maxGR = 0;
            int nb_minGR = 0;
            return Grubb(tableau, ref Tableau_clean, ref minGrubb, ref maxGrubb, ref nb_maxGR, ref nb_minGR);
        }

        /// <summary>
        /// Iterated Grubbs outlier removal. Each pass computes a critical factor from the Student t
        /// distribution, removes every value farther from the mean than that factor times the
        /// standard deviation, then recomputes mean and deviation on what remains. Returns true
        /// when anything was removed. minGrubb and maxGrubb receive the final acceptance band, and
        /// the two counts give how many removed values lay below or above the mean.
        /// </summary>
        public static bool Grubb(double[] tableau, ref double[] Tableau_clean, ref double minGrubb, ref double maxGrubb, ref int nb_maxGR, ref int nb_minGR)
        {
            double t_student;
            int n;
            bool aberrant = false;
            n = tableau.Count();
            // The counts are reset on entry, so the caller's values never carry over.
            nb_maxGR = 0;
            nb_minGR = 0;
            // With fewer than three values no test is run: the bounds become the full double range
            // and Tableau_clean is left as passed in.
            if (n < 3)
            {
                minGrubb = double.MinValue;
                maxGrubb = double.MaxValue;
                return false;
            }

            bool fin;
            // Collects distinct values, starting with the first element, and stops at three,
            // because the check below only needs to know whether there are one, two, or more.
            Meta.Numerics.Statistics.Sample valeurs_distinctes = new Meta.Numerics.Statistics.Sample() { tableau[0] };
            double ecart_type, moyenne, G_critique;
            foreach (var item in tableau)
            {
                if (!valeurs_distinctes.Contains(item))
                {
                    valeurs_distinctes.Add(item);
                }
                if (valeurs_distinctes.Count == 3)
                {
                    break;
                }
            }

            ecart_type = STD(tableau);
            moyenne = tableau.Average();
            aberrant = false;
            // Constant data, or exactly two distinct values, cannot yield an outlier. The band is
            // then set by Pas_aberrant, and as in the short case Tableau_clean is not touched.
            if (ecart_type == 0 | valeurs_distinctes.Count == 2)
            {
                Pas_aberrant(moyenne, valeurs_distinctes, ref minGrubb, ref maxGrubb);
                nb_maxGR = 0;
                nb_minGR = 0;
                return false;
            }

            // restant holds the surviving values across passes; it is built from the full list, so
            // duplicates are kept.
            Meta.Numerics.Statistics.Sample restant = new Meta.Numerics.Statistics.Sample(tableau.ToList());
            do
            {
                int taille = restant.Count;
                fin = true;
                // The quantile at 0.05/(2n) with n − 2 degrees of freedom is a two-sided 5% level
                // split across n values. Here n is the count after the previous pass.
                t_student = Math.Abs(new Accord.Statistics.Distributions.Univariate.TDistribution(n - 2).InverseDistributionFunction(0.05 / (2 * n)));
                // Grubbs' critical value (n-1)/√n · √(t²/(n-2+t²)), taille being the current count n.
                G_critique = (taille - 1) / Math.Pow(n, 0.5) * Math.Pow(Math.Pow(t_student, 2) / (n - 2 + Math.Pow(t_student, 2)), 0.5);

                // Every value is checked against the mean and deviation of the previous pass
                // before any removal, so one pass can drop several values.
                Meta.Numerics.Statistics.Sample a_retirer = new Meta.Numerics.Statistics.Sample();
                foreach (var item in restant)
                {
                    if (Math.Abs(moyenne - item) > G_critique * ecart_type)
                    {
                        a_retirer.Add(item);
                        aberrant = true;
                        fin = false;
                    }
                }
                // Values below the mean count toward nb_minGR; all others count toward nb_maxGR.
                foreach (var item in a_retirer)
                {
                    if (item < moyenne)
                    {
                        nb_minGR = nb_minGR + 1;
                    }
                    else
                    {
                        nb_maxGR = nb_maxGR + 1;
                    }
                    restant.Remove(item);
                }

                // The deviation is recomputed with STD, so a remainder of exactly two values uses
                // the range/√2 rule.
                ecart_type = STD(restant);
                moyenne = restant.Average();
                n = restant.Count;
                // The loop ends when a pass removes nothing or when fewer than three values
                // remain.
                if (n - 1 < 2)
                {
                    fin = true;
                }
            } while (!fin);

            // The band combines the critical factor of the last pass with the mean and deviation
            // after that pass's removals.
            Tableau_clean = restant.ToArray();
            maxGrubb = moyenne + G_critique * ecart_type;
            minGrubb = moyenne - G_critique * ecart_type;
            return aberrant;
        }

        /// <summary>
        /// Sets a band of ±10% around the mean, or [−1, 1] for a zero mean, then widens it to cover
        /// the smallest and largest of the given values. Example: mean 10 with values {8, 12} gives
        /// [8, 12], because 9 and 11 lie inside that range.
        /// </summary>
        private static void Pas_aberrant(double moyGR, Meta.Numerics.Statistics.Sample tab, ref double minGrubb, ref double maxGrubb)
        {
            if (moyGR == 0)
            {
                minGrubb = -1;
                maxGrubb = 1;
            }
            if (moyGR > 0)
            {
                minGrubb = 0.9 * moyGR;
                maxGrubb = 1.1 * moyGR;
            }
            // For a negative mean the 1.1 factor gives the lower end, which keeps minGrubb below
            // maxGrubb: mean −10 gives [−11, −9].
            if (moyGR < 0)
            {
                minGrubb = 1.1 * moyGR;
                maxGrubb = 0.9 * moyGR;
            }
            minGrubb = Math.Min(minGrubb, tab.Min());
            maxGrubb = Math.Max(maxGrubb, tab.Max());
        }

        /// <summary>
        /// Returns only the normality decision and discards the p-value.
        /// </summary>
        public static bool Anderson(double[] tab)
        {
            double p = 0.05;
            return Anderson(tab, ref p);
        }

        /// <summary>
        /// Sample and array inputs are copied to a list and handed to the list overload.
        /// </summary>
        public static bool Anderson(Meta.Numerics.Statistics.Sample tab, ref double p)
        {
            return Anderson(tab.ToList(), ref p);
        }

        public static bool Anderson(double[] tab, ref double p)
        {
            return Anderson(tab.ToList(), ref p);
        }

        /// <summary>
        /// Anderson–Darling test of normality, with mean and deviation estimated from the data. The
        /// sorted values are standardised and mapped through the standard normal CDF. A² is formed
        /// by pairing each value with its mirror from the other end and is then corrected for
        /// sample size. p receives an approximate p-value, and the method returns true when the
        /// corrected statistic is at most 0.752.
        /// </summary>
        public static bool Anderson(List<double> samp, ref double p)
        {
            List<double> trie = new List<double>();
            List<double> probas = new List<double>();
            // An empty list returns false without touching p.
            if (samp.Count() == 0)
            {
                return false;
            }
            trie.AddRange(samp);
            trie.Sort();

            double A2, A2_corrige;
            double moyenne = samp.Average();
            double ecart_type = STD(samp);
            Meta.Numerics.Statistics.Distributions.NormalDistribution loi = new Meta.Numerics.Statistics.Distributions.NormalDistribution();
            int dernier, i;
            foreach (var item in trie)
            {
                probas.Add(loi.LeftProbability((item - moyenne) / ecart_type));
            }

            A2 = 0;
            dernier = samp.Count - 1;
            i = 0;
            foreach (var proba in probas)
            {
                // Term i uses F of the (i+1)-th smallest value and 1 − F of the (n−i)-th, both
                // read from probas, which is in ascending order.
                A2 += (2 * (i + 1) - 1) * (Math.Log(proba) + Math.Log(1 - probas[dernier - i]));
                i++;
            }
            // A² = −n − (1/n)·Σ. The factor 1 + 0.75/n + 2.25/n² enlarges it for small samples; n
            // = 10 multiplies it by 1.0975.
            A2 = -A2 / samp.Count - samp.Count;
            A2_corrige = A2 * (1 + 0.75 / samp.Count + 2.25 / Math.Pow(samp.Count, 2));

            // Four formulas, one for each range of the corrected statistic, give the p-value. At
            // 0.5 the third gives exp(0.9177 − 2.1395 − 0.345) ≈ 0.209. At 13 or above none
            // applies, and p keeps whatever the caller passed in.
            if (A2_corrige < 0.2)
            {
                p = 1 - Math.Exp(-13.436 + 101.14 * A2_corrige - 223.73 * Math.Pow(A2_corrige, 2));
            }
            if (A2_corrige >= 0.2 & A2_corrige < 0.34)
            {
                p = 1 - Math.Exp(-8.318 + 42.796 * A2_corrige - 59.938 * Math.Pow(A2_corrige, 2));
            }
            if (A2_corrige >= 0.34 & A2_corrige < 0.6)
            {
                p = Math.Exp(0.9177 - 4.279 * A2_corrige - 1.38 * Math.Pow(A2_corrige, 2));
            }
            if (A2_corrige >= 0.6 & A2_corrige < 13)
            {
                p = Math.Exp(1.2937 - 5.709 * A2_corrige + 0.0186 * Math.Pow(A2_corrige, 2));
            }
            // The decision is taken from the statistic, not from p.
            if (A2_corrige > 0.752)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Bisection for the x at which a normal with the given mean and sigma places probability
        /// pcible between −x and x, to within 1e-4. The search starts at the mean, inside [0, mean
        /// + 10σ]. Too much probability halves the distance to the lower bound; too little moves
        /// halfway toward the upper bound.
        /// </summary>
        public static double inverseprob_loiDF(double pcible, double moyenne, double sigma)
        {
            Meta.Numerics.Statistics.Distributions.NormalDistribution loi = new Meta.Numerics.Statistics.Distributions.NormalDistribution(moyenne, sigma);
            double erreur = 1;
            double x = moyenne;
            double borne_min = 0;
            double borne_max = moyenne + 10 * sigma;
            while (!(erreur < 0.0001))
            {
                double proba = loi.LeftProbability(x) - loi.LeftProbability(-x);
                erreur = Math.Abs(proba - pcible);
                if (erreur >= 0.0001)
                {
                    if (proba - pcible > 0)
                    {
                        borne_max = x;
                        x = borne_min + (x - borne_min) / 2;
                    }
                    else
                    {
                        borne_min = x;
                        x = (borne_max - x) / 2 + x;
                    }
                }
            }
            return x;
        }

        /// <summary>
        /// Unbiased variance: the squared deviations from the mean divided by n − 1. Example: {1,
        /// 2, 3} gives (1 + 0 + 1)/2 = 1.
        /// </summary>
        public static double Variance_vect(double[] vect)
        {
            double somme = 0;
            double moyenne = vect.Average();
            foreach (var item in vect)
            {
                somme += (item - moyenne) * (item - moyenne);
            }
            return somme / (vect.Length - 1);
        }



        /// <summary>
        /// Noncentral F distribution with numerator and denominator degrees of freedom k1 and k2
        /// and noncentrality L, all fixed at construction.
        /// </summary>
        public class Loi_F_noncentered
        {
            readonly double k1, k2, L;
            public Loi_F_noncentered(double _ddl1, double _ddl2, double _lambda)
            {
                k1 = _ddl1; k2 = _ddl2; L = _lambda;
            }

            /// <summary>
            /// Computes the CDF as a Poisson-weighted sum of regularized incomplete beta values at
            /// Z = k1x/(k1x + k2). Term k is (L/2)^k/k! times the Beta(k1/2 + k, k2/2) CDF at Z,
            /// and the factor e^(−L/2) is applied once after the sum.
            /// </summary>
            public double CumulativeDistribution(double x)
            {
                // The local factorial works on doubles and returns 1 for any argument up to 1,
                // which covers k = 0.
                Func<double, double> factorial = null;
                factorial = y => y > 1 ? y * factorial(y - 1) : 1;


                if (x <= 0)
                {
                    return 0;
                }

                double Z = (k1 * x) / (k1 * x + k2);

                double somme= 0;
                double fp;
                // The series stops at the first term below 1e-12 or after 1001 terms. With L = 0
                // every term after k = 0 is zero, so only the central F term remains.
                for (int k = 0; k <= 1000; k++)
                {
                    double b1 = k1 / 2 + k;
                    double b2 = k2 / 2;

                    var beta = new Accord.Statistics.Distributions.Univariate.BetaDistribution(b1, b2);
                    double p = beta.DistributionFunction(Z);


                    double l2z = factorial(k);


                    fp = (Math.Pow((L / 2), k) / l2z) * p;
                    if (fp < 1E-12)
                    {
                        break;
                    }

                    somme += fp;
                }
                var Fuc = somme * Math.Exp(-L / 2);
                // A NaN sum is reported as probability 0.
                if (double.IsNaN(Fuc))
                {
                    Fuc = 0;
                }
                return Fuc;
            }


            /// <summary>
            /// Density as the matching Poisson mixture of central F densities. It uses Gamma for
            /// the beta function B(k1/2 + j, k2/2) and sums at most 26 terms.
            /// </summary>
            public double DensityDistribution(double x)
            {
                Func<double, double> factorial = null;
                factorial = y => y > 1 ? y * factorial(y - 1) : 1;


                if (x <= 0)
                {
                    return 0;
                }

                double TotalSum = 0;

                double bexp = Math.Exp(-L / 2);
                double k22 = k2 / 2;
                double g2 = Function_stat.Gamma(k22);
                double k11;

                for (int j = 0; j <= 25; j++)
                {
                    k11 = (k1 / 2) + j;
                    // Rs is B(k11, k22) = Γ(k11)Γ(k22)/Γ(k11 + k22). When it reaches 0 the loop
                    // stops instead of dividing by it.
                    double Rs = (Function_stat.Gamma(k11) * g2) / (Function_stat.Gamma(k11 + k22));
                    if (Rs == 0)
                    {
                        break;
                    }
                    double l1l2z = factorial(j);
                    double ss = bexp * Math.Pow((L / 2), j) / (Rs * l1l2z);
                    // The remaining factors of the j-th mixture density are (k1/k2)^(k1/2 + j),
                    // (k2/(k2 + k1x))^(j + (k1 + k2)/2) and x^(k1/2 − 1 + j).
                    ss *= Math.Pow(k1 / k2, k1 / 2 + j);
                    ss *= Math.Pow(k2 / (k2 + k1 * x), j + (k1 + k2) / 2);
                    ss *= Math.Pow(x, (k1 / 2 - 1 + j));

                    TotalSum += ss;
                }
                return TotalSum;

            }


        }

        /// <summary>
        /// Three-parameter lognormal fit. A shift dec is searched so that ln(x − dec) scores best
        /// under the Anderson test. mean and std are then the moments of the shifted logs, and
        /// dist1 is the matching normal used by the probability methods.
        /// </summary>
        public class lognormal_3P
        {
            public double mean, std;
            /// <summary>
            /// The shift fitted for this instance.
            /// </summary>
            public double dec;
            /// <summary>
            /// Anderson p-value at the chosen shift.
            /// </summary>
            public double pfit;
            private Meta.Numerics.Statistics.Sample sam = new Meta.Numerics.Statistics.Sample();
            /// <summary>
            /// Logs of the shifted input, filled by the constructor after fitting.
            /// </summary>
            public Meta.Numerics.Statistics.Sample data_sortie = new Meta.Numerics.Statistics.Sample();
            /// <summary>
            /// Becomes false when the shift search hits its step limit.
            /// </summary>
            public bool transformation_OK = true;




            /// <summary>
            /// The fit must run before the loop, because data_sortie uses the fitted dec.
            /// </summary>
            public lognormal_3P(Meta.Numerics.Statistics.Sample tab)
            {
                sam = tab;
                fitlog3();
                foreach (var item in sam)
                {
                    data_sortie.Add(Math.Log(item - dec));
                }

            }




            /// <summary>
            /// Stays the standard normal until fitlog3 replaces it with the fitted one.
            /// </summary>
            Meta.Numerics.Statistics.Distributions.NormalDistribution dist1 = new Meta.Numerics.Statistics.Distributions.NormalDistribution();
            private void fitlog3()
            {

                // The step is a thousandth of the standard deviation, and the search starts half a
                // step below the minimum, so every x − newdec is positive.
                double delta_dec = sam.StandardDeviation / 1000;
                double newdec = sam.Minimum - (delta_dec / 2);
                bool fini = false;

                List<double> data_in = sam.ToList();

                double[] data = new double[sam.Count];
                for (int i = 0; i < sam.Count; i++)
                {
                    data[i] = Math.Log(data_in[i] - newdec);
                }

                // Anderson1 holds the best p-value so far. The first pass compares the starting
                // shift with itself, so the shift always moves down at least one step.
                double Anderson1 = 0;
                Function_stat.Anderson(data, ref Anderson1);
                int nb_pas = 0;
                do
                {
                    for (int i = 0; i < sam.Count; i++)
                    {
                        data[i] = Math.Log(data_in[i] - newdec);
                    }
                    double Anderson2 = 0;
                    Function_stat.Anderson(data, ref Anderson2);
                    // While the p-value does not drop, the shift keeps moving down. At the first
                    // drop it steps back to the last tested shift that was not worse, and the
                    // search stops.
                    if (Anderson2 >= Anderson1)
                    {
                        newdec -= delta_dec;
                        Anderson1 = Anderson2;
                    }
                    else
                    {
                        newdec += delta_dec;
                        fini = true;
                    }
                    nb_pas++;
                    // After 2000 steps the search gives up, flags the fit and falls back to the
                    // starting shift; pfit still receives the last accepted p-value.
                    if (nb_pas == 2e3)
                    {
                        fini = true;
                    }
                } while (fini == false);

                if (nb_pas == 2e3)
                {
                    transformation_OK = false;
                    newdec = sam.Minimum - (delta_dec / 2);
                }
                for (int i = 0; i < sam.Count; i++)
                {
                    data[i] = Math.Log(data_in[i] - newdec);
                }

                // mean and std describe the logs at the final shift.
                mean = data.Mean();
                std = data.StandardDeviation();
                dec = newdec;
                pfit = Anderson1;

                dist1 = new Meta.Numerics.Statistics.Distributions.NormalDistribution(mean, std);
            }

            /// <summary>
            /// Maps x to ln(x − dec); values at or below dec have no finite image.
            /// </summary>
            public double transforme(double x)
            {
                return Math.Log(x - dec);

            }
            /// <summary>
            /// Inverse of transforme: exp(x) + dec.
            /// </summary>
            public double transformeinverse(double x)
            {
                return Math.Exp(x) + dec;
            }
            /// <summary>
            /// Density of the fitted normal at ln(x − dec).
            /// </summary>
            public double ProbabilityDensity(double x)
            {
                return dist1.ProbabilityDensity(transforme(x));
            }

            /// <summary>
            /// Probabilities carry over directly through the log, because it is increasing.
            /// </summary>
            public double leftProbability(double x)
            {
                return dist1.LeftProbability(transforme(x));
            }


            public double rightProbability(double x)
            {
                return dist1.RightProbability(transforme(x));
            }


}

        /// <summary>
        /// Rayleigh fit. sigma is the maximum-likelihood estimate √(Σx²/(2n)), and p_value is an
        /// Anderson–Darling based goodness of fit; the constructor sets both.
        /// </summary>
        public class Rayleight
        {
            public double sigma, p_value;
            /// <summary>
            /// Largest observation, used to bound the search in InverseLeftProbability.
            /// </summary>
            double max;

            /// <summary>
            /// Example: {1, 2, 3} gives √(14/6) ≈ 1.528.
            /// </summary>
            public Rayleight(Meta.Numerics.Statistics.Sample tab)
            {
                double somme = 0;
                foreach (var item in tab)
                {
                    somme += Math.Pow(item, 2);
                }
                somme = Math.Pow(somme / (2 * tab.Count), 0.5);
                sigma = somme;
                max = tab.Maximum;
                GoodnessOfFit(tab.ToArray());
            }
            /// <summary>
            /// Same fit for a list input.
            /// </summary>
            public Rayleight(List<double> tab)
            {
                double somme = 0;
                foreach (var item in tab)
                {
                    somme += Math.Pow(item, 2);
                }
                somme = Math.Pow(somme / (2 * tab.Count), 0.5);
                sigma = somme;
                max = tab.Max();
                GoodnessOfFit(tab.ToArray());
            }


            /// <summary>
            /// Density x·exp(−x²/(2σ²))/σ².
            /// </summary>
            public double ProbabilityDensity(double x)
            {
                return x * Math.Exp(-Math.Pow(x, 2) / (2 * Math.Pow(sigma, 2))) / Math.Pow(sigma, 2);

            }


            /// <summary>
            /// CDF 1 − exp(−x²/(2σ²)).
            /// </summary>
            public double LeftProbability(double x)
            {
                return (1 - Math.Exp(-Math.Pow(x, 2) / (2 * Math.Pow(sigma, 2))));
            }
            /// <summary>
            /// Bisection on [0, 5·max] for the x whose CDF equals the target. It ends when within
            /// 1e-4 of the target or when the interval is narrower than max/5000. A target above
            /// the CDF at 5·max returns a point near that upper end.
            /// </summary>
            public double InverseLeftProbability(double x)
            {
                double min = 0, max2 = 5 * max, error = 1, newX = 0;
                while (Math.Abs(error) >= 0.0001 && max2 - min >= max / 5000)
                {
                    newX = (max2 + min) / 2;
                    error = 1 - Math.Exp(-Math.Pow(newX, 2) / (2 * Math.Pow(sigma, 2))) - x;
                    if (error >= 0)
                    {
                        max2 = newX;
                    }
                    else
                    {
                        min = newX;
                    }
                }
                return newX;
            }

            /// <summary>
            /// Survival function, the complement of LeftProbability.
            /// </summary>
            public double rightProbability(double x)
            {
                return Math.Exp(-Math.Pow(x, 2) / (2 * Math.Pow(sigma, 2)));
            }

            /// <summary>
            /// Sorts its argument in place, which is a fresh copy made by each constructor. It then
            /// forms the Anderson–Darling statistic against the fitted CDF, scaled by 1 + 0.6/n.
            /// </summary>
            private void GoodnessOfFit(double[] tableau)
            {
                double sum = 0;
                int n = tableau.Length;
                Vector.Sort(tableau, out _);
                for (int i = 1; i <= n; i++)
                {
                    // Term i pairs the i-th smallest value with the i-th largest.
                    sum += (2 * i - 1) * (Math.Log(LeftProbability(tableau[i - 1])) + Math.Log(1 - LeftProbability(tableau[n - i])));
                }

                sum = -n - (1.0 / n) * sum;
                sum *= (1 + (.6 / n));

                // The two linear terms add up to −0.925142786·A, so p = 10^(2.003643102 −
                // 0.925142786·A)/100; A = 1 gives about 0.12. The result is clipped to [0, 1].
                p_value = Math.Pow(10, -0.109083947 * sum - 0.816058839 * sum + 2.003643102) / 100;
                p_value = Math.Min(p_value, 1);
                p_value = Math.Max(p_value, 0);
            }


        }


        /// <summary>
        /// Three-parameter lognormal fit from sample quantiles. Before c1 is capped, a1, b1 and c1
        /// are chosen so that a1 + b1·ln(x − c1) maps the median to 0 and the 5% quantile to
        /// −1.645. dist1 stays the standard normal.
        /// </summary>
        public class lognormal3
        {
            public double a1, b1, c1;

            Meta.Numerics.Statistics.Sample sam = new Meta.Numerics.Statistics.Sample();
            public Meta.Numerics.Statistics.Sample data_sortie = new Meta.Numerics.Statistics.Sample();

            public bool transformation_OK = true;

            /// <summary>
            /// The list is added to a new Sample, whereas the Sample overload keeps the caller's
            /// instance.
            /// </summary>
            public lognormal3(List<double> tab)
            {
                sam.Add(tab);
                init();
            }

            public lognormal3(Meta.Numerics.Statistics.Sample tab)
            {
                sam = tab;
                init();
            }
            private void init()
            {
                // u95 is the 5% standard normal quantile; by symmetry the 95% quantile is its
                // negative.
                double u95 = -1.644853627;

                double l50 = sam.InverseLeftProbability(.5);
                double l5 = sam.InverseLeftProbability(.05);
                double l95 = sam.InverseLeftProbability(.95);

                // b1 ties the two spreads together: (l50 − l5)/(l95 − l50) = exp(u95/b1).
                double var = Math.Log((l50 - l5) / (l95 - l50));
                b1 = u95 / var;
                a1 = -b1 * Math.Log((l50 - l5) / (1 - Math.Exp(u95 / b1)));
                // c1 places the median at 0. It is then capped at 1% of the range below the
                // minimum so that every ln(x − c1) is finite, which can move the median and 5%
                // points off their targets.
                c1 = l50 - Math.Exp(-a1 / b1);
                c1 = Math.Min(c1, sam.Minimum - (sam.Maximum - sam.Minimum) / 100);

                // When any parameter is NaN the fit is flagged and data_sortie stays empty.
                if (double.IsNaN(a1) || double.IsNaN(b1) || double.IsNaN(c1))
                {
                    transformation_OK = false;
                    return;
                }
                foreach (var item in sam)
                {
                    data_sortie.Add(a1 + b1 * Math.Log(item - c1));
                }
            }


            /// <summary>
            /// Anderson p-value of the transformed data, or 0 when the fit was flagged.
            /// </summary>
            public double fitlog3()
            {
                double Anderson = 0;
                if (transformation_OK == false)
                {
                    return 0;
                }
                Function_stat.Anderson(data_sortie, ref Anderson);
                return Anderson;

            }

            /// <summary>
            /// Never refitted, because the transform already maps the fitted median to 0 and the 5%
            /// quantile to −1.645.
            /// </summary>
            Meta.Numerics.Statistics.Distributions.NormalDistribution dist1 = new Meta.Numerics.Statistics.Distributions.NormalDistribution();
            public double transforme(double x)
            {
                return a1 + b1 * Math.Log(x - c1);
            }
            /// <summary>
            /// Inverse of transforme: exp((x − a1)/b1) + c1.
            /// </summary>
            public double transformeinverse(double x)
            {
                return Math.Exp((x - a1) / b1) + c1;
            }
            public double ProbabilityDensity(double x)
            {
                return dist1.ProbabilityDensity(transforme(x));
            }

            /// <summary>
            /// The normal CDF at transforme(x). It increases with x only while b1 &gt; 0, that is
            /// when l50 − l5 is smaller than l95 − l50.
            /// </summary>
            public double leftProbability(double x)
            {
                return dist1.LeftProbability(transforme(x));
            }


            public double rightProbability(double x)
            {
                return dist1.RightProbability(transforme(x));
            }



        }


        /// <summary>
        /// Fits a normal N(moy_form, sig_form) whose absolute value matches the sample's ratio of
        /// mean to root mean square. The sample is then compared with draws of that absolute value
        /// by a two-sample Kolmogorov–Smirnov test.
        /// </summary>
        public class loi_de_defaut_de_forme
        {
            public double moy_form, sig_form;
            public double p_value;
            readonly List<double> samp;

            public loi_de_defaut_de_forme(List<double> _samp)
            {
                samp = _samp;
                calcul_paramètres();
            }
            private void calcul_paramètres()
            {
                // An empty sample sets both parameters to 0.
                if (samp.Count == 0)
                {
                    moy_form = 0;
                    sig_form = 0;
                    return;
                }
                double[] samples = samp.ToArray();
                Array.Sort(samples);
                double dist_delta_mu = 0;
                // The dot product of the values with themselves is Σx², so dist_delta_mu is the
                // mean of the squares; sorting does not change it.
                dist_delta_mu = Matrix.Dot(samples, samples);
                dist_delta_mu /= samp.Count;
                double Kn;
                // dist_Kn = mean/RMS lies in (0, 1] for non-negative data and is mapped piecewise
                // to Kn below.
                double dist_Kn = samp.Mean() / System.Math.Pow(dist_delta_mu, 0.5);

                #region formule obtenue avec WolfRamAlpha à partir du tableau de correspondance kn_lnkn du site
                // Ratios below 0.7978 give Kn = 0 and ratios from 0.997 up give Kn = 25; the
                // pieces between are polynomials in the ratio.
                if (dist_Kn < 0.7978)
                {
                    Kn = 0;
                }
                else if (dist_Kn < 0.798)
                {
                    Kn = 1500 * dist_Kn - 1196.70000;
                }
                else if (dist_Kn < 0.8)
                {
                    Kn = -25000 * System.Math.Pow(dist_Kn, 2) + 40025 * dist_Kn - 16019.5500;
                }
                else if (dist_Kn < 0.825)
                {
                    Kn = 31851.85185 * System.Math.Pow(dist_Kn, 3) - 78188.88889 * System.Math.Pow(dist_Kn, 2) + 63992.3545 * dist_Kn - 17460.69016;
                }
                else if (dist_Kn < 0.96)
                {
                    Kn = 926.6643215 * System.Math.Pow(dist_Kn, 3) - 2406.153194 * System.Math.Pow(dist_Kn, 2) + 2094.248695 * dist_Kn - 609.4213167;
                }
                else if (dist_Kn < 0.99)
                {
                    Kn = 202222.222200 * System.Math.Pow(dist_Kn, 3) - 588352.3809 * System.Math.Pow(dist_Kn, 2) + 570657.4682 * dist_Kn - 184515.7352;
                }
                else if (dist_Kn < 0.997)
                {
                    Kn = 124571.429 * System.Math.Pow(dist_Kn, 2) - 246686.286 * dist_Kn + 122133.986;
                }
                else
                {
                    Kn = 25;
                }
                #endregion

                double y1 = 0, y2 = 0;

                // y1 = 1/√(1 + Kn²) and y2 = Kn/√(1 + Kn²) satisfy y1² + y2² = 1. So moy_form² +
                // sig_form² equals the mean square, which is the second moment of |N(moy, sig)|.
                // Kn = 0 gives moy_form 0 and sig_form equal to the RMS.
                y1 = 1 / Math.Pow(1 + Math.Pow(Kn, 2), 0.5);
                y2 = Kn / Math.Pow(1 + Math.Pow(Kn, 2), 0.5);

                moy_form = y2 * Math.Pow(dist_delta_mu, 0.5);
                sig_form = y1 * Math.Pow(dist_delta_mu, 0.5);
            }
            /// <summary>
            /// Stores and returns the Kolmogorov p-value.
            /// </summary>
            public double calcul_p()
            {

                p_value = kolmogorov();




                return p_value;
            }
            /// <summary>
            /// Compares the sample with 5000 fresh absolute normal draws, so repeated calls give
            /// slightly different p-values.
            /// </summary>
            public double kolmogorov()
            {
                double[] ddf = new Accord.Statistics.Distributions.Univariate.NormalDistribution(moy_form, sig_form).Generate(5000).Abs();
                var kolmogorov = new TwoSampleKolmogorovSmirnovTest(samp.ToArray(), ddf);
                p_value = kolmogorov.PValue;
                return p_value;
            }






        }



        /// <summary>
        /// Classe permettant de réaliser une régression linéaire entre deux echantillons X et Y
        /// </summary>
        public class Corrélation
        {

            /// <summary>
            /// Input vectors, kept for the p-value and confidence-interval calculations.
            /// </summary>
            double[] X;
            readonly double[] Y;
            /// <summary>
            /// Results are filled by the constructor. Fields not reached because of an early return
            /// or an exception stay 0.
            /// </summary>
            public double slope = 0;
            public double sigmaSlope = 0;
            public double tSlope = 0;
            public double pSlope = 0;
            public double intercept = 0;
            public double sigmaInter = 0;
            public double tInter = 0;
            public double pInter = 0;
            public double R2 = 0;
            public double R = 0;
            public double R2_ajuste = 0;
            public double S_résiduel = 0;
            /// <summary>
            /// true fits an intercept; false forces the line through the origin.
            /// </summary>
            readonly bool constante = true;

            /// <summary>
            /// Classe permettant de réaliser une régression linéaire entre deux echantillons X et Y
            /// </summary>
            /// <param name="_X">vecteur X</param>
            /// <param name="_Y">vecteur Y</param>
            public Corrélation(double[] _X, double[] _Y)
            {
                X = _X; Y = _Y;
                Calcul_coefficient();
            }

            /// <summary>
            /// Classe permettant de réaliser une régression linéaire entre deux echantillons X et Y
            /// </summary>
            /// <param name="_X">vecteur X</param>
            /// <param name="_Y">vecteur Y</param>
            /// <param name="_constante">false si la droite passe par l'origine, true dans le cas contraire</param>
            public Corrélation(double[] _X, double[] _Y, bool _constante)
            {
                X = _X; Y = _Y; constante = _constante;
                Calcul_coefficient();
            }


            /// <summary>
            /// Fits the line with Accord's ordinary least squares. It fills slope, intercept, the
            /// residual standard error and the R figures, then computes the p-values. Returns false
            /// when the fit throws.
            /// </summary>
            private bool Calcul_coefficient()
            {
                var regression = new OrdinaryLeastSquares();
                if (constante == false)
                {
                    regression.UseIntercept = false;
                }
                try
                {
                    SimpleLinearRegression model = regression.Learn(X, Y);
                    slope = model.Slope;
                    intercept = model.Intercept;
                    S_résiduel = model.GetStandardError(X, Y);
                    // GetStandardError divides by n - 2; without intercept one parameter is fitted,
                    // so the residual error is taken on n - 1 degrees of freedom.
                    if (!constante) S_résiduel *= Math.Sqrt((X.Length - 2.0) / (X.Length - 1));

                    // A slope within 1e-14 of zero sets the R figures to 0, which also keeps the
                    // sign division below from dividing by zero.
                    if (Math.Abs(slope) < 1E-14)
                    {
                        R2 = 0; R = 0;
                        R2_ajuste = 0;
                    }
                    else
                    {
                        R2 = model.CoefficientOfDetermination(X, Y, adjust: false);
                        // R takes the sign of the slope: R² of 0.81 with slope −2 gives R = −0.9.
                        R = Math.Pow(R2, 0.5) * slope / Math.Abs(slope);
                        R2_ajuste = model.CoefficientOfDetermination(X, Y, adjust: true);
                    }
                    // Calcul_p_value relies on S_résiduel computed above.
                    Calcul_p_value();
                    return true;
                }
                catch (Exception)
                {
                    // A failed fit gives no evidence of a slope.
                    pSlope = 1;
                    return false;
                }
            }






            /// <summary>
            /// Standard errors come from s²(XᵀX)⁻¹, and two-sided p-values come from the t
            /// distribution.
            /// </summary>
            private void Calcul_p_value()
            {
                // Below three points pSlope is set to 1, and the standard errors and t values stay
                // 0.
                if (X.Count() < 3)
                {
                    pSlope = 1; return;
                }
                // The design matrix has the column of ones only when constante is true; without
                // it the slope alone is fitted, with n - 1 degrees of freedom.
                int p = constante ? 1 : 0;
                // Matrix.Create yields an n×p block of ones, empty when p is 0; X is then inserted
                // as column p.
                double[,] Xmatrix = Matrix.Create(X.Count(), p, 1.0);
                Xmatrix = Xmatrix.InsertColumn(X, p);
                // Cov(β) = s²(XᵀX)⁻¹. Element [p,p] belongs to the slope and [0,0] to the
                // intercept.
                double[,] S1 = (Matrix.Inverse(Xmatrix.TransposeAndDot(Xmatrix))).Multiply(S_résiduel * S_résiduel);
                sigmaSlope = Math.Pow(S1[p, p], 0.5);
                tSlope = slope / sigmaSlope;

                // One t distribution with n − 1 − p degrees of freedom serves both the slope and
                // the intercept.
                var test = new Accord.Statistics.Distributions.Univariate.TDistribution(X.Count() - 1 - p);
                pSlope = 2 * (1 - test.DistributionFunction(Math.Abs(tSlope)));
                // Without an intercept, the intercept statistics remain 0.
                if (!constante) return;

                sigmaInter = Math.Pow(S1[0, 0], 0.5);
                tInter = intercept / sigmaInter;
                pInter = 2 * (1 - test.DistributionFunction(Math.Abs(tInter)));



            }





            /// <summary>
            /// Renvoie l'intervalle d'incertitude réaliser sur l'estimateur de la droite à un x donné
            /// </summary>
            /// <param name="X_prev">X de prévision</param>
            /// <param name="pourcent">probabilité</param>
            /// <returns></returns>
            public Accord.DoubleRange Intervalle_de_confiance(double X_prev, double pourcent)
            {
                // Starts as the range [0, 0], which is also what is returned when the computation
                // throws.
                Accord.DoubleRange incertitude = new Accord.DoubleRange(0, 0);
                try
                {
                    // As in Calcul_p_value, the column of ones only with an intercept.
                    int p = constante ? 1 : 0;
                    double[] Xtest = new double[p + 1];
                    double[,] Xmatrix = Matrix.Create(X.Length, p, 1.0);

                    // Without an intercept p is 0, so Xtest has one element and X_prev overwrites
                    // the 1.
                    Xtest[0] = 1;
                    Xtest[p] = X_prev;

                    Xmatrix = Xmatrix.InsertColumn(X, p);
                    var S1 = Matrix.Inverse(Matrix.Dot(Matrix.Transpose(Xmatrix), Xmatrix));
                    var test = new Accord.Statistics.Distributions.Univariate.TDistribution(X.Length - 1 - p);
                    var sigma = (Matrix.Inner(Matrix.Dot(Xtest, S1), Xtest));

                    // The half-width is t(n-1-p, (1+pourcent)/2)·s·√(x₀ᵀ(XᵀX)⁻¹x₀): the interval on
                    // the mean response at X_prev, not a prediction interval.
                    sigma = test.InverseDistributionFunction(0.5 + pourcent / 2) * Math.Pow(sigma * Math.Pow(S_résiduel, 2), 0.5);

                    // The interval is centred on the fitted value X_prev·slope + intercept.
                    incertitude.Max = X_prev * slope + intercept + sigma;
                    incertitude.Min = X_prev * slope + intercept - sigma;
                    return incertitude;
                }
                catch (Exception)
                {
                    return incertitude;
                }

            }

            /// <summary>
            /// Renvoie l'intervalle d'incertitude réaliser sur l'estimateur de la droite à un x donné
            /// </summary>
            /// <param name="X_prev">X de prévision</param>
            /// <returns></returns>
            public Accord.DoubleRange Intervalle_de_confiance(double X_prev)
            {
                // Defaults to a 95% level.
                return Intervalle_de_confiance(X_prev, 0.95);
            }

        }



        /// <summary>
        /// Classe permettant de réaliser une régression linéaire entre toutes les variables d'un tableau
        /// </summary>
        public class Corrélation_multiple
        {
            double[,] tableau;
            /// <summary>
            /// Square matrices indexed by column pairs, filled by Calcul.
            /// </summary>
            public double[,] R, R2, R2ajusté, p;


            /// <summary>
            /// Classe permettant de réaliser une régression linéaire entre toutes les variables d'un tableau
            /// </summary>
            /// <param name="_tableau"></param>
            public Corrélation_multiple(double[,] _tableau)
            {
                tableau = _tableau;
                Calcul();
            }

            /// <summary>
            /// Runs one Corrélation for each pair i ≤ j, including each column paired with itself,
            /// and writes its results to both [i, j] and [j, i]. With an intercept, R², R and the
            /// slope p-value do not depend on which column is the regressor, so mirroring keeps the
            /// matrices consistent.
            /// </summary>
            private void Calcul()
            {
                R = new double[tableau.Columns(), tableau.Columns()];
                R2 = new double[tableau.Columns(), tableau.Columns()];
                R2ajusté = new double[tableau.Columns(), tableau.Columns()];
                p = new double[tableau.Columns(), tableau.Columns()];

                for (int i = 1; i <= tableau.Columns(); i++)
                {
                    // Loop indices are one-based, hence the −1 on every access.
                    double[] Xi = tableau.GetColumn(i - 1);
                    for (int j = i; j <= tableau.Columns(); j++)
                    {
                        double[] Yi = tableau.GetColumn(j - 1);
                        Corrélation test = new Corrélation(Xi, Yi);

                        R[i - 1, j - 1] = test.R;
                        R[j - 1, i - 1] = test.R;

                        R2[i - 1, j - 1] = test.R2;
                        R2[j - 1, i - 1] = test.R2;

                        R2[j - 1, i - 1] = test.R2;
                        R2ajusté[i - 1, j - 1] = test.R2_ajuste;
                        R2ajusté[j - 1, i - 1] = test.R2_ajuste;

                        p[i - 1, j - 1] = test.pSlope;
                        p[j - 1, i - 1] = test.pSlope;


                    }
                }





            }




        }


    }




}
