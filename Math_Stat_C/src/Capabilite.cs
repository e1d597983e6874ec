/*
 * Computes process-capability figures for one sample of measurements. It fits the distribution
 * chosen by type_distrib, takes its 0.135 %, 50 % and 99.865 % quantiles, and combines them with
 * the specification limits into Pp, Ppk and their lower confidence bounds. The constructors run a
 * fixed sequence: mean and long-term standard deviation, then calcul_param (fit, p_value and
 * quantiles), then calcul_capa, then optional Henry-plot points and out-of-tolerance
 * probabilities. parametre_loi is shared state: each fit writes its slots, and every later step
 * reads them by position. tableau_trace_courbe runs afterwards to fill CX/CY with a scaled density
 * curve.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meta.Numerics.Statistics;
using Meta.Numerics.Statistics.Distributions;

namespace Math_Stat_C
{
    public class Capabilite
    {
        #region Evènements et structure internes

        /// <summary>
        /// Event data that pairs a distribution type with a column index.
        /// </summary>
        public class DistribEventArgs : EventArgs
        {
            public type_distrib typeDistrib;
            public int colonne;
        }

        /// <summary>
        /// One dated batch of measurements, with parallel string arrays for part numbers and
        /// settings.
        /// </summary>
        public struct mes_pieces
        {
            public DateTime dat;
            public Sample x;
            public string[] num_pièces;
            public string[] Reg;
        }

        /// <summary>
        /// The values are explicit and not contiguous. Enum.GetValues in GetDistribAllowed returns
        /// them sorted by value, so Noyaux (6) comes before DefForme (7) in that list.
        /// </summary>
        public enum type_distrib
        {
            Normale = 1,
            Weibull2 = 2,
            Weibull3 = 3,
            DefForme = 7,
            log3 = 8,
            Rayleigh = 9,
            Noyaux = 6,
        };

        /// <summary>
        /// cible means both limits apply, Max only LSS and Min only LSI. No switch in this class
        /// has a branch for rien, so with rien the indices and probabilities keep their previous
        /// values (zero on a new instance), apart from minPpk, which calcul_capa still derives.
        /// </summary>
        public enum TCote
        {
            cible = 1,
            Max = 2,
            Min = 3,
            rien = 0
        }

        /// <summary>
        /// Input bundle for the first constructor. Of its fields, only Tableau, LSS, LSI,
        /// type_de_cote and type_de_distrib are read in this class.
        /// </summary>
        public struct Hist_A_donner
        {
            public List<mes_pieces> ech;
            public Sample Tableau;
            public string Nom;
            public double LSS, LSI, cible, IMax, sigma_CT;
            public int ddl_Sigma_CT;
            public TCote type_de_cote;
            public string Titre;
            public bool pas_de_perte, pas_de_cible, pas_autre_transformation;

            public type_distrib type_de_distrib;
        };
        #endregion

        /// <summary>
        /// Mean of the data as passed in, taken before any Weibull2 substitution. courbe_noyaux,
        /// courbe_log3 and courbe_forme read it.
        /// </summary>
        public double moyenne;
        /// <summary>
        /// Slot meaning depends on the fit. Normale: mean, sd. Weibull2/3: scale, shape, and for
        /// Weibull3 the location shift in slot 2. log3: a1, b1, c1. DefForme: moy_form, sig_form.
        /// Rayleigh: scale. Unused slots among 0–4 are set to double.MaxValue; slot 5 is never
        /// written.
        /// </summary>
        public double[] parametre_loi = new double[6];
        public double sigma_CT; // écart type à court terme
        public double sigma_LT; // écart-type à long terme
        /// <summary>
        /// Pp and minPp are computed only for a cible cote; Ppk and minPpk are computed for all
        /// three bounded cotes.
        /// </summary>
        public double Pp, minPp, Ppk, minPpk, Ppm;
        /// <summary>
        /// Fitted quantiles at the probabilities of ±3 standard deviations of a normal law, plus
        /// the median. Several Henry routines later overwrite Q50 with their own median.
        /// </summary>
        public double Q99865, Q0013499, Q50;
        /// <summary>
        /// Counts, not fractions, of data points above LSS and below LSI, accumulated by add_Henry.
        /// </summary>
        public double p_H_Max_ech, p_H_Min_ech;
        /// <summary>
        /// p_H_Max and p_H_Min are the model probabilities beyond LSS and LSI; p_value is the
        /// goodness-of-fit probability of the last fit.
        /// </summary>
        public double p_H_Max, p_H_Min, p_value;
        /// <summary>
        /// Extents of the theoretical and observed axes of the Henry plot.
        /// </summary>
        public double ZtheoMax, ZtheoMin, ZrealMax, ZrealMin;
        Kernel noyaux;
        Function_stat.lognormal3 ln3P;

        /// <summary>
        /// Both limits default to double.MaxValue, which the third constructor leaves unchanged.
        /// </summary>
        private double LSS = double.MaxValue, LSI = double.MaxValue;
        /// <summary>
        /// Curve points written by tableau_trace_courbe; each curve routine clears both lists
        /// first.
        /// </summary>
        public List<double> CX = new List<double>();
        public List<double> CY = new List<double>();

        public type_distrib typeDistrib;
        private List<double> tab = new List<double>();
        /// <summary>
        /// Each entry is {observed value, theoretical quantile}. The list stays null until a Henry
        /// routine runs.
        /// </summary>
        public List<double[]> henry;

        /// <summary>
        /// Works on a fresh list built from the Sample, so sorting or replacing tab here does not
        /// reach the caller's data.
        /// </summary>
        public Capabilite(Hist_A_donner don, bool with_henry = false, bool with_HTol = true, bool with_Q = true)
        {

            //tab et transformation des données
            tab = don.Tableau.ToList();

            //LSS et LSI
            LSS = don.LSS;
            LSI = don.LSI;

            //Calcul moyenne et écart-type
            moyenne = Meta.Numerics.Statistics.Univariate.Mean(tab);
            sigma_LT = Meta.Numerics.Statistics.Univariate.CorrectedStandardDeviation(tab);

            typeDistrib = don.type_de_distrib;
            // calcul_capa reads Q99865, Q0013499 and Q50, so the fit and quantiles must come
            // first. With with_Q false, those quantiles keep their previous values (zero on a new
            // instance).
            calcul_param(with_Q);
            // Degrees of freedom for the confidence bounds, n−1. One value gives 0, which is
            // replaced by 2, so calcul_capa still computes indices. Two values give 1, which
            // calcul_capa treats as too few, setting every index to zero.
            int dldfcapa = tab.Count - 1;
            if (dldfcapa == 0)
                dldfcapa = 2;
            calcul_capa(don.LSS, don.LSI, don.type_de_cote, dldfcapa);


            // Runs after calcul_capa. The Henry routines sort tab in place and, for Weibull3,
            // Noyaux, DefForme, log3 and Rayleigh, overwrite Q50, so the indices above use the
            // fit's own median.
            if (with_henry)
            {
                calcul_henry(don.type_de_distrib);
            }
            if (with_HTol)
            {
                calcul_Htol(don.type_de_distrib, don.type_de_cote);
            }
        }

        /// <summary>
        /// tab is the caller's list itself. The in-place sort done by the Henry routines therefore
        /// reorders the caller's data, while the Weibull2 substitution builds a new list and leaves
        /// it intact.
        /// </summary>
        public Capabilite(List<double> _tab, type_distrib type_de_distrib, double _LSS, double _LSI, TCote type_de_cote , bool with_henry = false, bool with_HTol = true, bool with_Q = true)
        {
            //récupérations des données
            tab = _tab;
            LSS = _LSS;
            LSI = _LSI;

            //calcul moyenne écart-type
            moyenne = Meta.Numerics.Statistics.Univariate.Mean(tab);
            sigma_LT = Meta.Numerics.Statistics.Univariate.CorrectedStandardDeviation(tab);

            typeDistrib = type_de_distrib;
            calcul_param(with_Q);
            int dldfcapa = tab.Count - 1;
            if (dldfcapa == 0)
                dldfcapa = 2;
            calcul_capa(LSS, LSI, type_de_cote, dldfcapa);


            if (with_henry)
            {
                calcul_henry(type_de_distrib);
            }

            if (with_HTol)
            {
                calcul_Htol(type_de_distrib, type_de_cote);
            }
        }

        /// <summary>
        /// Fits the distribution only: no limits are stored, and no indices, Henry points or
        /// out-of-tolerance probabilities are computed.
        /// </summary>
        public Capabilite(List<double> _tab, type_distrib type_de_distrib, bool with_Q = true)
        {
            tab = _tab;

            moyenne = Meta.Numerics.Statistics.Univariate.Mean(tab);
            sigma_LT = Meta.Numerics.Statistics.Univariate.CorrectedStandardDeviation(tab);

            typeDistrib = type_de_distrib;
            calcul_param(with_Q);
        }

        /// <summary>
        /// Example for cible, with a normal fit of mean 7 and sd 0.5 and limits LSS 10 and LSI 4.
        /// Q99865 is 8.5, Q0013499 is 5.5 and Q50 is 7, so Pp = 6/3 = 2 and Ppk = min(3/1.5, 3/1.5)
        /// = 2. Ppk takes each limit against its own tail quantile, so a skewed fit yields unequal
        /// arms.
        /// </summary>
        private void calcul_capa(double LSS, double LSI, Capabilite.TCote type_de_cote, int ddl)
        {
            //Calcul des indice de capabilité
            if (ddl > 1)
            {
                switch (type_de_cote)
                {
                    case TCote.cible:
                        Pp = (LSS - LSI) / (Q99865 - Q0013499);
                        // Lower 5 % quantile of a chi-square law with ddl degrees of freedom. It
                        // is below ddl, so ddl/chi2 > 1 and minPp falls below Pp.
                        double chi2 = new Meta.Numerics.Statistics.Distributions.ChiSquaredDistribution(ddl).InverseLeftProbability(0.05);
                        minPp = Pp / Math.Pow(ddl / chi2, 0.5);
                        Ppk = Math.Min((LSS - Q50) / (Q99865 - Q50), (Q50 - LSI) / (Q50 - Q0013499));
                        break;
                    case TCote.Max:
                        Ppk = (LSS - Q50) / (Q99865 - Q50);
                        break;
                    case TCote.Min:
                        Ppk = (Q50 - LSI) / (Q50 - Q0013499);
                        break;
                }

                Meta.Numerics.Statistics.Distributions.NormalDistribution normal = new Meta.Numerics.Statistics.Distributions.NormalDistribution();
                // Approximate lower 95 % bound, Ppk − z0.95·sqrt(1/(9(ddl+1)) + Ppk²/(2·ddl)).
                // With Ppk 2 and ddl 49: sqrt(0.00222 + 0.0408) ≈ 0.207, times 1.645 gives ≈
                // 0.341, so minPpk ≈ 1.66.
                minPpk = Ppk - normal.InverseLeftProbability(0.95) * Math.Pow(1.0 / (9 * (ddl + 1)) + Ppk * Ppk / (2 * ddl), 0.5);
            }
            else
            {
                Pp = 0;
                Ppk = 0;
                minPp = 0;
                minPpk = 0;

            }
        }

        /// <summary>
        /// Dispatches to the fit routine for typeDistrib. Each routine sets p_value and
        /// parametre_loi, which the quantile step then reads.
        /// </summary>
        private void calcul_param(bool withQ)
        {

            switch (typeDistrib)
            {
                case type_distrib.Normale:
                    parametres_normale(tab);
                    break;
                case type_distrib.Weibull2:
                    Sample sample1 = new Sample();
                    // The Weibull2 fit needs strictly positive data. Non-positive values are
                    // replaced by 0.001 times the median of the original data, so {0, 2, 4}
                    // becomes {0.002, 2, 4}. tab is then replaced for every later step, while
                    // moyenne and sigma_LT keep the original values. A median at or below zero
                    // gives a substitute that is itself not positive.
                    if (Meta.Numerics.Statistics.Univariate.Minimum(tab) <= 0)
                    {
                        double perturbation = 0.001 * (Meta.Numerics.Statistics.Univariate.Median(tab) - 0.0);

                        foreach (double d in tab)
                        {
                            if (d <= 0)
                            {
                                sample1.Add(perturbation);
                            }
                            else
                            {
                                sample1.Add(d);
                            }
                        }
                        tab = sample1.ToList();
                    }
                    parametres_Weibull2(tab);
                    break;
                case type_distrib.Weibull3:
                    parametres_loi_Weibull3(tab);
                    break;
                case type_distrib.Noyaux:
                    parametres_noyaux();
                    break;
                case type_distrib.DefForme:
                    paramètres_forme(tab);
                    break;
                case type_distrib.log3:
                    parametres_log3(tab);
                    break;
                case type_distrib.Rayleigh:
                    Parametres_rayleight();
                    break;
            }
            if(withQ) calcul_les_Q();
        }

        /// <summary>
        /// CalculQuartileSansSigma returns the double.MaxValue sentinel for Normale, so the normal
        /// quantiles are built here directly as mean ± 3 sd.
        /// </summary>
        private void calcul_les_Q()
        {
            if (typeDistrib != type_distrib.Normale)
            {
                Q99865 = CalculQuartileSansSigma(0.998650102, typeDistrib, tab);
                Q0013499 = CalculQuartileSansSigma(0.001349898, typeDistrib, tab);
                Q50 = CalculQuartileSansSigma(0.5, typeDistrib, tab);
            }
            else
            {
                Q99865 = parametre_loi[0] + 3 * parametre_loi[1];
                Q0013499 = parametre_loi[0] - 3 * parametre_loi[1];
                Q50 = parametre_loi[0];
            }
        }
        

        /// <summary>
        /// Maps a value to the normal scale as a + b·ln(x − c); for example a=0, b=1, c=2 and x=2+e
        /// give 1. A value at or below the threshold c returns the double.MaxValue sentinel, which
        /// calculs_HT_log3 tests.
        /// </summary>
        private double transforme_LN_N(double x, double a, double b, double c)
        {
            if (x - c <= 0)
            {
                return double.MaxValue;
            }
            else
            {
                return (a + b * Math.Log(x - c));
            }
        }

        /// <summary>
        /// Inverse of transforme_LN_N, exp((z − a)/b) + c; for example z=1, a=0, b=1, c=2 gives
        /// e+2.
        /// </summary>
        private double transforme_N_LN(double x, double a, double b, double c)
        {
            return (Math.Exp((x - a) / b) + c);
        }

        /// <summary>
        /// Returns the localized names of the distribution types usable for the sample. A null
        /// sample, or one with fewer than two values, keeps all of them. A negative minimum drops
        /// the three types that need non-negative data; a minimum of exactly 0 keeps them. log3 is
        /// dropped when the three-parameter lognormal transformation fails. Callers receive
        /// translated text, not enum values.
        /// </summary>
        public static List<String> GetDistribAllowed(Sample sample)
        {
            List<type_distrib> res = Enum.GetValues(typeof(type_distrib)).Cast<type_distrib>().ToList();
            if (sample != null && sample.Count >= 2)
            {
                if (sample.Minimum < 0)
                {
                    res.Remove(type_distrib.Rayleigh);
                    res.Remove(type_distrib.Weibull2);
                    res.Remove(type_distrib.DefForme);
                }
                Function_stat.lognormal3 test = new Function_stat.lognormal3(sample);
                if(!test.transformation_OK)
                {
                    res.Remove(type_distrib.log3);
                }
            }

            List<string> resString = new List<string>();
            foreach (type_distrib distrib in res)
            {
                resString.Add(GestionLangues.GestionLangues.getString(distrib.ToString()));
            }

            return resString;
        }

        /// <summary>
        /// Anderson writes the normality p-value through the ref argument.
        /// </summary>
        private void parametres_normale(List<double> tab)
        {
            Function_stat.Anderson(tab, ref p_value);
            parametre_loi[0] = Meta.Numerics.Statistics.Univariate.Mean(tab);
            parametre_loi[1] = Meta.Numerics.Statistics.Univariate.CorrectedStandardDeviation(tab);
            parametre_loi[2] = double.MaxValue;
            parametre_loi[3] = double.MaxValue;
            parametre_loi[4] = double.MaxValue;
        }

        /// <summary>
        /// Slot 0 holds the scale and slot 1 the shape, the order in which the WeibullDistribution
        /// constructor calls below take them.
        /// </summary>
        private void parametres_Weibull2(List<double> tab)
        {
            Meta.Numerics.Statistics.Distributions.WeibullFitResult resFit = Meta.Numerics.Statistics.Univariate.FitToWeibull(tab);
            p_value = resFit.GoodnessOfFit.Probability;
            parametre_loi[1] = resFit.Shape.Value;
            parametre_loi[0] = resFit.Scale.Value;
            parametre_loi[2] = double.MaxValue;
            parametre_loi[3] = double.MaxValue;
            parametre_loi[4] = double.MaxValue;
        }

        /// <summary>
        /// Finds the Weibull3 location by a stepwise search. It starts at min − 2·sd, shifts the
        /// data by the current location, fits a two-parameter Weibull, and raises the location by
        /// sd/1000. The search stops when the p-value falls or the location reaches the minimum.
        /// With min 5 and sd 1 it starts at 3 and may run up to about 2000 fits.
        /// </summary>
        private void parametres_loi_Weibull3(List<double> tab)
        {
            double pold = double.MaxValue, pnew;
            List<double> decalees = new List<double>();
            double mini = tab.Min();
            double eITC = Meta.Numerics.Statistics.Univariate.CorrectedStandardDeviation(tab);
            parametre_loi[2] = mini - 2 * eITC;
            parametre_loi[3] = double.MaxValue;
            parametre_loi[4] = double.MaxValue;

            // When the smallest value is exactly 0, the search starts just below zero, at −0.001
            // times the median, rather than at min − 2·sd.
            if (mini == 0)
            {
                parametre_loi[2] = -0.001 * Meta.Numerics.Statistics.Univariate.Median(tab);
            }

            double increment = eITC / 1000.0;
            pnew = 0.0;
            do
            {
                decalees.Clear();
                foreach (double d in tab)
                {
                    decalees.Add(d - parametre_loi[2]);
                }
                Meta.Numerics.Statistics.Distributions.WeibullFitResult resFit = Meta.Numerics.Statistics.Univariate.FitToWeibull(decalees.ToList());
                parametre_loi[1] = resFit.Shape.Value;
                parametre_loi[0] = resFit.Scale.Value;
                p_value = resFit.GoodnessOfFit.Probability;
                // pold is the gain in p-value over the previous fit; the loop stops once it turns
                // negative or the shift reaches the minimum.
                pold = resFit.GoodnessOfFit.Probability - pnew;
                pnew = resFit.GoodnessOfFit.Probability;
                //On incrémente le paramètre à chaque fois. Tant que la p-value augmente, on continue.
                parametre_loi[2] = parametre_loi[2] + increment;
            }//Tant que la p-value augmente ET que le paramètre de décalage est inférieur à la valeur min de l'intervalle
            while ((pold >= 0) & (parametre_loi[2] < mini));
                // After the loop, the scale, shape and p-value are those of the final fit.
                // Subtracting the increment undoes the step added after that fit, so the stored
                // shift matches them.
                p_value = pnew;
                //On a dépassé l'indice de p-value maximale, on retourne à l'étape d'avant, d'où le -increment.
                parametre_loi[2] = parametre_loi[2] - increment;
        }

        /// <summary>
        /// A kernel estimate of the current data. It has no parametric slots, so the quantiles and
        /// curve read the noyaux field instead.
        /// </summary>
        private void parametres_noyaux()
        {
            noyaux = new Kernel(tab.ToArray());
            p_value = noyaux.pvalue();
            parametre_loi[0] = double.MaxValue;
            parametre_loi[1] = double.MaxValue;
            parametre_loi[2] = double.MaxValue;
            parametre_loi[3] = double.MaxValue;
            parametre_loi[4] = double.MaxValue;
        }

        /// <summary>
        /// When the lognormal transformation fails, the normal fit fills the slots and replaces the
        /// p_value returned by fitlog3. ln3P is kept either way for courbe_log3.
        /// </summary>
        private void parametres_log3(List<double> tab)
        {

            ln3P = new Function_stat.lognormal3(tab);
            p_value = ln3P.fitlog3();
            if (!ln3P.transformation_OK)
            {
                parametres_normale(tab);
            }
            else
            {
                parametre_loi[0] = ln3P.a1;
                parametre_loi[1] = ln3P.b1;
                parametre_loi[2] = ln3P.c1;
                parametre_loi[3] = double.MaxValue;
                parametre_loi[4] = double.MaxValue;
            }
        }

        /// <summary>
        /// Fits the form-defect law, whose density the curve routine draws as f(x) + f(−x) for a
        /// normal law with the stored mean and sd.
        /// </summary>
        private void paramètres_forme(List<double> tab)
        {
            Function_stat.loi_de_defaut_de_forme lforme = new Function_stat.loi_de_defaut_de_forme(tab);
            p_value = lforme.calcul_p();
            parametre_loi[0] = lforme.moy_form;
            parametre_loi[1] = lforme.sig_form;
            parametre_loi[2] = double.MaxValue;
            parametre_loi[3] = double.MaxValue;
            parametre_loi[4] = double.MaxValue;
        }

        /// <summary>
        /// Rayleigh has a single scale parameter, stored in slot 0.
        /// </summary>
        private void Parametres_rayleight()
        {
            Meta.Numerics.Statistics.Distributions.RayleighFitResult rFit = Meta.Numerics.Statistics.Univariate.FitToRayleigh(tab);
            p_value = rFit.GoodnessOfFit.Probability;
            parametre_loi[0] = rFit.Scale.Value;
            parametre_loi[1] = double.MaxValue;
            parametre_loi[2] = double.MaxValue;
            parametre_loi[3] = double.MaxValue;
            parametre_loi[4] = double.MaxValue;
        }

        /// <summary>
        /// Quantile of the fitted model at probability percent. Weibull3 adds the location shift,
        /// and log3 maps a standard normal quantile back through the stored a, b, c. Normale and
        /// unknown types return the double.MaxValue sentinel. The Noyaux case needs the noyaux
        /// field set by parametres_noyaux.
        /// </summary>
        private double CalculQuartileSansSigma(double percent, type_distrib typeDistrib, List<double> tab)
        {
            switch (typeDistrib)
            {
                case type_distrib.Weibull2:
                    Meta.Numerics.Statistics.Distributions.WeibullDistribution wb = new Meta.Numerics.Statistics.Distributions.WeibullDistribution(parametre_loi[0], parametre_loi[1]);
                    return wb.InverseLeftProbability(percent);                    
                case type_distrib.Weibull3:
                    Meta.Numerics.Statistics.Distributions.WeibullDistribution wb3 = new Meta.Numerics.Statistics.Distributions.WeibullDistribution(parametre_loi[0], parametre_loi[1]);
                    return wb3.InverseLeftProbability(percent) + parametre_loi[2];
                case type_distrib.Noyaux:
                    return noyaux.inverseprobability(percent);
                case type_distrib.DefForme:
                    return Function_stat.inverseprob_loiDF(percent, parametre_loi[0], parametre_loi[1]);
                case type_distrib.log3:
                    NormalDistribution dN_log3 = new Meta.Numerics.Statistics.Distributions.NormalDistribution();
                    return transforme_N_LN(dN_log3.InverseLeftProbability(percent), parametre_loi[0], parametre_loi[1], parametre_loi[2]);
                case type_distrib.Rayleigh:
                    RayleighDistribution ray = new RayleighDistribution(parametre_loi[0]);
                    return ray.InverseLeftProbability(percent);
                case type_distrib.Normale:
                    return double.MaxValue;
                default:
                    return double.MaxValue;
            }
        }
    
        /// <summary>
        /// Fills henry and the Z extents for the chosen type; every branch sorts tab in place
        /// first.
        /// </summary>
        private void calcul_henry(type_distrib type_de_distrib)
        {
            switch (type_de_distrib)
            {
                case type_distrib.Normale:
                    calculs_loi_normale();
                    break;
                case type_distrib.Weibull2:
                    calculs_loi_Weibull2();
                    break;
                case type_distrib.Weibull3:
                    calculs_loi_Weibull3();
                    break;
                case type_distrib.Noyaux:
                    calculs_noyaux();
                    break;
                case type_distrib.DefForme:
                    calculs_forme();
                    break;
                case type_distrib.log3:
                    calculs_log3();
                    break;
                case type_distrib.Rayleigh:
                    calculs_rayleight();
                    break;
            }
        }

        /// <summary>
        /// Compares the observed value, not the theoretical quantile, with the limits. With LSS 10,
        /// a point at 10.2 adds one to p_H_Max_ech.
        /// </summary>
        private void add_Henry(double xx, double fx)
        {
            henry.Add(new double[2] { xx, fx });
            if (xx > LSS)
                p_H_Max_ech++;
            if (xx < LSI)
                p_H_Min_ech++;
        }

        #region écrit dans le tableau les données du diagramme de henry

        /// <summary>
        /// Plotting positions are (i + 0.5)/n on sorted data; for n=4 they are 0.125, 0.375, 0.625
        /// and 0.875. Each one is turned into a quantile of a normal law built from the data's own
        /// mean and sd.
        /// </summary>
        private void calculs_loi_normale()
        {
            double sigma = Meta.Numerics.Statistics.Univariate.CorrectedStandardDeviation(tab);
            // When all values are equal the sd is 0; replacing it with 100 gives the normal law a
            // positive width so it can be built.
            if (sigma == 0) { sigma = 100; }
            Meta.Numerics.Statistics.Distributions.NormalDistribution n = new Meta.Numerics.Statistics.Distributions.NormalDistribution(Meta.Numerics.Statistics.Univariate.Mean(tab), sigma);
            int i = 0;
            double F = 0.0;
            tab.Sort();
            henry = new List<double[]>();
            p_H_Max_ech = 0;
            p_H_Min_ech = 0;
            //Echelle de l'axe reel
            Sample z_reel = new Sample();
            Sample z_theo = new Sample();
            foreach (double d in tab)
            {
                F = (i + 0.5) / tab.Count;
                F = n.InverseLeftProbability(F);
                z_theo.Add(F);
                z_reel.Add(d);
                add_Henry(d, F);
                i++;
            }
            ZtheoMax = z_theo.Max();
            ZtheoMin = z_theo.Min();
            ZrealMax = z_reel.Max();
            ZrealMin = z_reel.Min();
        }

        /// <summary>
        /// Same plotting positions as the normal case, mapped through the fitted two-parameter
        /// Weibull.
        /// </summary>
        private void calculs_loi_Weibull2()
        {
            int i = 0;
            double F = 0.0;
            tab.Sort();
            Meta.Numerics.Statistics.Distributions.WeibullDistribution wb = new Meta.Numerics.Statistics.Distributions.WeibullDistribution(parametre_loi[0], parametre_loi[1]);
            i = 0;
            henry = new List<double[]>();
            p_H_Max_ech = 0.0;
            p_H_Min_ech = 0.0;
            Sample z_reel = new Sample();
            Sample z_theo = new Sample();
            foreach (double D in tab)
            {
                F = (i + 0.5) / tab.Count;
                F = wb.InverseLeftProbability(F);
                z_theo.Add(F);
                z_reel.Add(D);
                add_Henry(D, F);
                i++;
            }
            ZtheoMax = z_theo.Max();
            ZtheoMin = z_theo.Min();
            ZrealMax = z_reel.Max();
            ZrealMin = z_reel.Min();
        }

        /// <summary>
        /// Adds the location shift to each Weibull quantile so that the theoretical axis matches
        /// the unshifted data.
        /// </summary>
        private void calculs_loi_Weibull3()
        {
            double D;
            tab.Sort();
            int i;
            Meta.Numerics.Statistics.Distributions.WeibullDistribution wb = new Meta.Numerics.Statistics.Distributions.WeibullDistribution(parametre_loi[0], parametre_loi[1]);
            i = 0;
            henry = new List<double[]>();
            p_H_Max_ech = 0;
            p_H_Min_ech = 0;
            Sample z_reel = new Sample();
            Sample z_theo = new Sample();
            foreach (double x in tab)
            {
                D = (i + 0.5) / tab.Count;
                D = wb.InverseLeftProbability(D) + parametre_loi[2];
                z_theo.Add(D);
                z_reel.Add(x);
                add_Henry(x, D);
                i++;
            }
            // Replaces the median from calcul_les_Q with the shifted Weibull median.
            Q50 = wb.InverseLeftProbability(0.5) + parametre_loi[2];
            ZtheoMax = z_theo.Max();
            ZtheoMin = z_theo.Min();
            ZrealMax = z_reel.Max();
            ZrealMin = z_reel.Min();
        }

        /// <summary>
        /// Builds its own Kernel from tab before sorting. This local kernel, not the noyaux field,
        /// supplies the quantiles and Q50 here.
        /// </summary>
        private void calculs_noyaux()
        {
            double D = 0.0;

            Kernel noyaux = new Kernel(tab.ToArray());
            tab.Sort();
            int i = 0;
            henry = new List<double[]>();
            p_H_Max_ech = 0;
            p_H_Min_ech = 0;
            Sample z_reel = new Sample();
            Sample z_theo = new Sample();
            foreach (double x in tab)
            {
                D = (i + 0.5) / tab.Count;
                z_reel.Add(x);
                // From 150 values on the kernel quantile is skipped; z_theo then holds the data,
                // but the stored Henry point still uses the raw position (i+0.5)/n.
                if (tab.Count < 150)
                {
                    D = noyaux.inverseprobability(D);
                    z_theo.Add(D);
                }
                else
                {
                    z_theo.Add(x);
                }
                add_Henry(x, D);
                i++;
            }
            Q50 = noyaux.inverseprobability(0.5);
            ZtheoMax = z_theo.Max();
            ZtheoMin = z_theo.Min();
            ZrealMax = z_reel.Max();
            ZrealMin = z_reel.Min();
        }

        /// <summary>
        /// Quantiles come from Function_stat.inverseprob_loiDF, with the fitted mean and sd in
        /// slots 0 and 1.
        /// </summary>
        private void calculs_forme()
        {
            tab.Sort();
            int i = 0;
            double F = 0.0;
            henry = new List<double[]>();
            p_H_Max_ech = 0;
            p_H_Min_ech = 0;
            Sample z_reel = new Sample();
            Sample z_theo = new Sample();
            foreach (double D in tab)
            {
                F = (i + 0.5) / tab.Count;
                F = Function_stat.inverseprob_loiDF(F, parametre_loi[0], parametre_loi[1]);
                z_theo.Add(F);
                z_reel.Add(D);
                add_Henry(D, F);
                i++;
            }
            Q50 = Function_stat.inverseprob_loiDF(0.5, parametre_loi[0], parametre_loi[1]);
            ZtheoMax = z_theo.Max();
            ZtheoMin = z_theo.Min();
            ZrealMax = z_reel.Max();
            ZrealMin = z_reel.Min();
        }

        /// <summary>
        /// Each standard normal quantile is mapped back to the data scale with the fitted a, b, c.
        /// </summary>
        private void calculs_log3()
        {
            tab.Sort();
            int i = 0;
            double F = 0;
            NormalDistribution n = new NormalDistribution();
            i = 0;
            henry = new List<double[]>();
            p_H_Max_ech = 0.0;
            p_H_Min_ech = 0.0;
            Sample z_reel = new Sample();
            Sample z_theo = new Sample();
            foreach (double d in tab)
            {
                F = (i + 0.5) / tab.Count;
                F = transforme_N_LN(n.InverseLeftProbability(F), parametre_loi[0], parametre_loi[1], parametre_loi[2]);
                z_theo.Add(F);
                z_reel.Add(d);
                add_Henry(d, F);
                i++;
            }
            Q50 = transforme_N_LN(n.InverseLeftProbability(0.5), parametre_loi[0], parametre_loi[1], parametre_loi[2]);
            ZtheoMax = z_theo.Max();
            ZtheoMin = z_theo.Min();
            ZrealMax = z_reel.Max();
            ZrealMin = z_reel.Min();
        }

        /// <summary>
        /// Quantiles come from the Rayleigh law with the scale in slot 0; Q50 is reset to its
        /// median.
        /// </summary>
        private void calculs_rayleight()
        {
            int i;
            double D;
            tab.Sort();
            RayleighDistribution ray = new RayleighDistribution(parametre_loi[0]);
            i = 0;
            henry = new List<double[]>();
            p_H_Max_ech = 0;
            p_H_Min_ech = 0;
            Sample z_reel = new Sample();
            Sample z_theo = new Sample();
            foreach (double x in tab)
            {
                D = (i + 0.5) / tab.Count;
                D = ray.InverseLeftProbability(D);
                z_theo.Add(D);
                z_reel.Add(x);
                add_Henry(x, D);
                i++;
            }
            ZtheoMax = z_theo.Max();
            ZtheoMin = z_theo.Min();
            ZrealMax = z_reel.Max();
            ZrealMin = z_reel.Min();
            Q50 = ray.InverseLeftProbability(0.5);
        }

        #endregion écrit dans le tableau les données du diagramme de henry

        /// <summary>
        /// Sets p_H_Max and p_H_Min from the fitted model and the stored LSS and LSI.
        /// </summary>
        private void calcul_Htol(type_distrib type_de_distrib, Capabilite.TCote cote)
        {
            switch (type_de_distrib)
            {
                case type_distrib.Normale:
                    calculs_HT_loi_normale(cote);
                    break;
                case type_distrib.Weibull2:
                    calculs_HT_loi_Weibull2(cote);
                    break;
                case type_distrib.Weibull3:
                    calculs_HT_loi_Weibull3(cote);
                    break;
                case type_distrib.Noyaux:
                    calculs_HT_noyaux(cote);
                    break;
                case type_distrib.DefForme:
                    calculs_HT_forme(cote);
                    break;
                case type_distrib.log3:
                    calculs_HT_log3(cote);
                    break;
                case type_distrib.Rayleigh:
                    calculs_HT_rayleight(cote);
                    break;
            }
        }

        #region calculs des %HT

        /// <summary>
        /// With a non-positive sd, no normal law is built and both probabilities keep their
        /// previous values. Example: mean 7, sd 0.5 and LSS 8.5 give a right tail beyond 3 sd of
        /// about 0.00135.
        /// </summary>
        private void calculs_HT_loi_normale(Capabilite.TCote cote)
        {
            double moy, et;
            if (parametre_loi[1] > 0)
            {
                moy = parametre_loi[0];
                et = parametre_loi[1];
                Meta.Numerics.Statistics.Distributions.NormalDistribution loi_normale = new Meta.Numerics.Statistics.Distributions.NormalDistribution(moy, et);
                switch (cote)
                {
                    case Capabilite.TCote.cible:
                        p_H_Max = loi_normale.RightProbability(LSS);
                        p_H_Min = loi_normale.LeftProbability(LSI);
                        break;
                    case Capabilite.TCote.Max:
                        p_H_Max = loi_normale.RightProbability(LSS);
                        p_H_Min = 0;
                        break;
                    case Capabilite.TCote.Min:
                        p_H_Min = loi_normale.LeftProbability(LSI);
                        p_H_Max = 0;
                        break;
                }
            }
        }

        /// <summary>
        /// Limits are compared directly with the two-parameter Weibull, which has no shift.
        /// </summary>
        private void calculs_HT_loi_Weibull2(Capabilite.TCote cote)
        {
            double lambda, beta;
            Meta.Numerics.Statistics.Distributions.WeibullDistribution wb;
            lambda = parametre_loi[0];
            beta = parametre_loi[1];
            wb = new Meta.Numerics.Statistics.Distributions.WeibullDistribution(lambda, beta);
            switch (cote)
            {
                case Capabilite.TCote.cible:
                    p_H_Max = wb.RightProbability(LSS);
                    p_H_Min = wb.LeftProbability(LSI);
                    break;
                case Capabilite.TCote.Max:
                    p_H_Max = wb.RightProbability(LSS);
                    p_H_Min = 0;
                    break;
                case Capabilite.TCote.Min:
                    p_H_Min = wb.LeftProbability(LSI);
                    p_H_Max = 0;
                    break;
            }
        }

        /// <summary>
        /// Subtracting the location moves each limit onto the scale of the unshifted Weibull. In
        /// the Max and Min branches only one side is written, and the other keeps its previous
        /// value.
        /// </summary>
        private void calculs_HT_loi_Weibull3(Capabilite.TCote cote)
        {
            double lambda, beta;
            Meta.Numerics.Statistics.Distributions.WeibullDistribution wb;
            lambda = parametre_loi[0];
            beta = parametre_loi[1];
            wb = new Meta.Numerics.Statistics.Distributions.WeibullDistribution(lambda, beta);
            switch (cote)
            {
                case Capabilite.TCote.cible:
                    p_H_Max = wb.RightProbability(LSS - parametre_loi[2]);
                    p_H_Min = wb.LeftProbability(LSI - parametre_loi[2]);
                    break;
                case Capabilite.TCote.Max:
                    p_H_Max = wb.RightProbability(LSS - parametre_loi[2]);
                    break;
                case Capabilite.TCote.Min:
                    p_H_Min = wb.LeftProbability(LSI - parametre_loi[2]);
                    break;
            }
        }

        /// <summary>
        /// Rebuilds a Kernel from tab, which by now may have been sorted by a Henry routine.
        /// </summary>
        private void calculs_HT_noyaux(Capabilite.TCote cote)
        {
            Kernel noyaux = new Kernel(tab.ToArray());
            switch (cote)
            {
                case Capabilite.TCote.cible:
                    p_H_Max = noyaux.rightprobability(LSS);
                    p_H_Min = noyaux.leftprobability(LSI);
                    break;
                case Capabilite.TCote.Max:
                    p_H_Max = noyaux.rightprobability(LSS);
                    p_H_Min = 0;
                    break;
                case Capabilite.TCote.Min:
                    p_H_Min = noyaux.leftprobability(LSI);
                    p_H_Max = 0;
                    break;
            }
        }

        /// <summary>
        /// Treats the law as the absolute value of a normal variable. RightProbability(LSS) +
        /// LeftProbability(−LSS) is P(|X| &gt; LSS). For a positive LSI, LeftProbability(LSI) −
        /// LeftProbability(−LSI) is P(|X| &lt; LSI).
        /// </summary>
        private void calculs_HT_forme(Capabilite.TCote cote)
        {
            double moy, et;

            moy = parametre_loi[0];
            et = parametre_loi[1];
            NormalDistribution loi_normale = new NormalDistribution(moy, et);
            switch (cote)
            {
                case Capabilite.TCote.cible:
                    p_H_Max = loi_normale.RightProbability(LSS) + loi_normale.LeftProbability(-LSS);
                    p_H_Min = loi_normale.LeftProbability(LSI) - loi_normale.LeftProbability(-LSI);
                    break;
                case Capabilite.TCote.Max:
                    p_H_Max = loi_normale.RightProbability(LSS) + loi_normale.LeftProbability(-LSS);
                    p_H_Min = 0;
                    break;
                case Capabilite.TCote.Min:
                    p_H_Min = loi_normale.LeftProbability(LSI) - loi_normale.LeftProbability(-LSI);
                    p_H_Max = 0;
                    break;
            }
        }

        /// <summary>
        /// Works on the normal scale: each limit is transformed with the fitted a, b, c and
        /// compared with a standard normal law. In the cible branch, a limit at or below the
        /// threshold gives the sentinel, which is mapped to 0.
        /// </summary>
        private void calculs_HT_log3(Capabilite.TCote cote)
        {
            NormalDistribution loi_normale = new NormalDistribution();
            switch (cote)
            {
                case Capabilite.TCote.cible:
                    double res = transforme_LN_N(LSS, parametre_loi[0], parametre_loi[1], parametre_loi[2]);
                    if (res != double.MaxValue)
                        p_H_Max = loi_normale.RightProbability(res);
                    else
                        p_H_Max = 0;
                    res = transforme_LN_N(LSI, parametre_loi[0], parametre_loi[1], parametre_loi[2]);
                    if (res != double.MaxValue)
                        p_H_Min = loi_normale.LeftProbability(res);
                    else
                        p_H_Min = 0;
                    break;
                case Capabilite.TCote.Max:
                    // Here the sentinel goes straight to RightProbability, whose value at
                    // double.MaxValue is zero.
                    p_H_Max = loi_normale.RightProbability(transforme_LN_N(LSS, parametre_loi[0], parametre_loi[1], parametre_loi[2]));
                    p_H_Min = 0;
                    break;
                case Capabilite.TCote.Min:
                    // A limit at or below the threshold gives zero probability, as for a target cote.
                    res = transforme_LN_N(LSI, parametre_loi[0], parametre_loi[1], parametre_loi[2]);
                    p_H_Min = res != double.MaxValue ? loi_normale.LeftProbability(res) : 0;
                    p_H_Max = 0;
                    break;
            }
        }

        /// <summary>
        /// Limits are compared directly with the Rayleigh law of the slot 0 scale.
        /// </summary>
        private void calculs_HT_rayleight(Capabilite.TCote cote)
        {
            RayleighDistribution ray = new RayleighDistribution(parametre_loi[0]);
            switch (cote)
            {
                case Capabilite.TCote.cible:
                    p_H_Max = ray.RightProbability(LSS);
                    p_H_Min = ray.LeftProbability(LSI);
                    break;
                case Capabilite.TCote.Max:
                    p_H_Max = ray.RightProbability(LSS);
                    p_H_Min = 0;
                    break;
                case Capabilite.TCote.Min:
                    p_H_Min = ray.LeftProbability(LSI);
                    p_H_Max = 0;
                    break;
            }
        }

        #endregion calculs des %HT

        /// <summary>
        /// For every type except log3, coeft multiplies the density so that the curve can be drawn
        /// at another scale. courbe_log3 instead reads it as an interval width around the mean. The
        /// fit must already exist: Noyaux needs the noyaux field and log3 needs ln3P.
        /// </summary>
        public void tableau_trace_courbe(double coeft)
        {
            switch (typeDistrib)
            {
                case type_distrib.Normale:
                    courbe_normale(coeft);
                    break;
                case type_distrib.Weibull2:
                    courbe_weibull2(coeft);
                    break;
                case type_distrib.Weibull3:
                    courbe_weibull3(coeft);
                    break;
                case type_distrib.Noyaux:
                    courbe_noyaux(coeft);
                    break;
                case type_distrib.log3:
                    courbe_log3(coeft);
                    break;
                case type_distrib.DefForme:
                    courbe_forme(coeft);
                    break;
                case type_distrib.Rayleigh:
                    courbe_rayleigh(coeft);
                    break;
            }
        }

        /// <summary>
        /// Samples mean − 3 sd to mean + 3 sd in steps of sd/10, which gives about 61 points.
        /// Nothing is drawn when the sd is not positive.
        /// </summary>
        private void courbe_normale(double coeft)
        {
            CX.Clear(); CY.Clear();
            if (parametre_loi[1] > 0)
            {
                double yy = Function_stat.loi_normale(parametre_loi[0], parametre_loi[0], parametre_loi[1]);
                //premier parametre la moyenne
                //deuxième paramètre ecart-type

                for (double xx = parametre_loi[0] - 3 * parametre_loi[1]; xx <= parametre_loi[0] + 3 * parametre_loi[1]; xx += parametre_loi[1] / 10.0)
                {
                    yy = Function_stat.loi_normale(xx, parametre_loi[0], parametre_loi[1]);
                    yy *= coeft;
                    CX.Add(xx);
                    CY.Add(yy);
                }
            }
        }

        private void courbe_weibull2(double coeft)
        {
            CX.Clear(); CY.Clear();
            double xinf;
            double moy = Meta.Numerics.Statistics.Univariate.Mean(tab);
            WeibullDistribution wb = new WeibullDistribution(parametre_loi[0], parametre_loi[1]);
            // Starts at the 0.1 % quantile q only when moy > 1.1·(moy − q), which reduces to q >
            // moy/11, and otherwise starts at 0. With moy = 11 the curve starts at q if q > 1.
            if (moy > 1.1 * (moy - wb.InverseLeftProbability(0.001)))
                xinf = wb.InverseLeftProbability(0.001);
            else
                xinf = 0;
            double xsup = wb.InverseLeftProbability(0.999);
            for (double xx = xinf; xx <= xsup; xx += (xsup - xinf) / 120.0)
            {


                double yy = wb.ProbabilityDensity(xx);
                yy *= coeft;
                // Densities at or near zero can be infinite when the shape is below 1; such points
                // are left out.
                if (!Double.IsInfinity(yy))
                {
                    CX.Add(xx);
                    CY.Add(yy);
                }
            }
        }

        /// <summary>
        /// Draws the shifted Weibull density up to its 99.9 % point.
        /// </summary>
        private void courbe_weibull3(double coeft)
        {
            CX.Clear(); CY.Clear();
            double xinf;
            double eIT = Meta.Numerics.Statistics.Univariate.CorrectedStandardDeviation(tab);
            WeibullDistribution wb = new WeibullDistribution(parametre_loi[0], parametre_loi[1]);
            xinf = wb.InverseLeftProbability(0.999) + parametre_loi[2];
            // Walks left from the 99.9 % point in steps of 1 % of the data sd until the cumulative
            // probability is at most 0.0001. That point becomes the start of the 120-step range.
            while (wb.LeftProbability(xinf - parametre_loi[2]) > 0.0001)
            {
                xinf -= 0.01 * eIT;
            }
            double xsup = wb.InverseLeftProbability(0.999) + parametre_loi[2];
            for (double xx = xinf; xx <= xsup; xx += (xsup - xinf) / 120.0)
            {


                double yy = wb.ProbabilityDensity(xx - parametre_loi[2]);
                yy *= coeft;
                CX.Add(xx);
                CY.Add(yy);
            }

        }

        /// <summary>
        /// Samples the kernel density over mean ± 4 sd in steps of sd/40, which gives about 321
        /// points.
        /// </summary>
        private void courbe_noyaux(double coeft)
        {
            CX.Clear(); CY.Clear();
            double min, max;
            min = moyenne - 4 * sigma_LT;
            max = moyenne + 4 * sigma_LT;
            for (double xx = min; xx <= max; xx += sigma_LT / 40.0)
            {
                double yy = noyaux.ProbabilityDensityFunction(xx);
                yy *= coeft;
                CX.Add(xx);
                CY.Add(yy);
            }
        }

        /// <summary>
        /// With coeft as a width w, ddd is the expected count in [moyenne − w/2, moyenne + w/2];
        /// for n=50 and outer tails of 0.4 each it is 0.2·50 = 10. Dividing ddd by the fitted
        /// density at moyenne gives the scale factor.
        /// </summary>
        private void courbe_log3(double coeft)
        {
            CX.Clear(); CY.Clear();
            NormalDistribution n = new NormalDistribution();
            double CD, CG;
            CD = 0.999;
            CG = 0.001;
            double yy, xx, xmin, xmax;
            double a = ln3P.leftProbability(moyenne - coeft / 2);
            double b = ln3P.rightProbability(moyenne + coeft / 2);
            double ddd = (1 - b - a) * tab.Count;            
            coeft = n.ProbabilityDensity(transforme_LN_N(moyenne, ln3P.a1, ln3P.b1, ln3P.c1));
            coeft = ln3P.ProbabilityDensity(moyenne);
            coeft = ddd / coeft;
            // Sweeps the standard normal scale between its 0.1 % and 99.9 % quantiles in 120
            // steps. Each x is mapped back to the data scale by ln3P.transformeinverse, while y
            // stays the normal density times the factor.
            xmin = n.InverseLeftProbability(CG);
            xmax = n.InverseLeftProbability(CD);
            for (xx = xmin; xx <= xmax; xx += (xmax - xmin) / 120.0)
            {
                yy = n.ProbabilityDensity(xx);
                yy *= coeft;
                CX.Add(ln3P.transformeinverse(xx));
                CY.Add(yy);
            }
        }


        private void courbe_forme(double coeft)
        {
            CX.Clear(); CY.Clear();
            NormalDistribution n = new NormalDistribution(parametre_loi[0], parametre_loi[1]);
            double xinf;
            // Same start rule as courbe_weibull2, but it compares moyenne with the fitted mean
            // minus the 0.1 % quantile of the underlying normal law.
            if (moyenne > 1.1 * (parametre_loi[0] - n.InverseLeftProbability(0.001)))
                xinf = n.InverseLeftProbability(0.001);
            else
                xinf = 0;
            double xsup = n.InverseLeftProbability(0.999);
            double yy, xx;
            for (xx = xinf; xx <= xsup; xx += (xsup - xinf) / 120.0)
            {
                // Adds the mirror term to give the density of the absolute value of the fitted
                // normal variable.
                yy = n.ProbabilityDensity(xx) + n.ProbabilityDensity(-xx);
                yy *= coeft;
                CX.Add(xx);
                CY.Add(yy);
            }
        }

        private void courbe_rayleigh(double coeft)
        {
            CX.Clear(); CY.Clear();
            RayleighDistribution ray = new RayleighDistribution(parametre_loi[0]);
            double min, max;
            min = 0;
            max = ray.InverseLeftProbability(0.999);
            // A zero 99.9 % quantile occurs when the scale is zero. The data maximum is then used
            // so that the sweep from 0 still has a range.
            if (max == 0)
            {
                max = tab.Max();
            }

            for (double xx = min; xx <= max; xx += (max - min) / 120.0)
            {
                double yy = ray.ProbabilityDensity(xx);
                yy *= coeft;
                CX.Add(xx);
                CY.Add(yy);
            }
        }
    }
}
