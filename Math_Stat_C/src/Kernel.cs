using System;
using Accord.Statistics.Distributions.Univariate;
using Accord.Statistics.Testing;

namespace Math_Stat_C
{//methode de calcul par kernel
   
    /// <summary>
    /// Probabilities and quantiles integrated numerically from the empirical density of the sample.
    /// </summary>
    class Kernel
    {
        private double[] tableau;
        private EmpiricalDistribution dist;
        KolmogorovSmirnovTest testk;
        private double Mean;
        private double Sigma;
        public Kernel(double[] _tableau)
        {
            tableau = _tableau;
            dist = new EmpiricalDistribution(tableau);
            // When the Kolmogorov-Smirnov test cannot be built, testk stays null and pvalue()
            // returns 0.
            try//test p_value
            {
                testk = new KolmogorovSmirnovTest(tableau, dist);
            }
            catch (Exception)
            {
            }
            Mean = Accord.Statistics.Measures.Mean(tableau);
            Sigma =Accord.Statistics.Measures.StandardDeviation(tableau);
        }
        public double leftprobability(double xcible)//calcul de la probabilité à gauche de la cible : intégration à la méthode des trapèzes
        {
            double intermed = 0;
            double resultat = 0;
            // The step count grows with the distance from the mean, 100 points per unit plus 100;
            // the step is Sigma divided by this count.
            int echantillon = 100+(int)(Math.Abs(xcible-Mean)*100);          
            // Without spread (all values equal) the whole mass sits at the mean and no step moves.
            if (Sigma == 0) return xcible >= Mean ? 1 : 0;
            // Integration starts 7 sigma below the mean; targets below that start count as
            // probability 0.
            if(Mean - 7* Sigma > xcible)
            {
                return 0;
            }
            double a1 = Mean - 7* Sigma;
            while(a1<= xcible)
            {
                double intermed1 = dist.ProbabilityDensityFunction(a1);
                resultat += (Sigma) / echantillon * (intermed + intermed1) / 2;
                intermed = intermed1;
                a1 += (Sigma) / echantillon;
            }                 
            return resultat ;
        }
        public double rightprobability(double xcible)//calcul de la probabilité à droite de la cible : intégration à la méthode des trapèzes
        {
            double intermed = 0;
            double resultat = 0;
            int echantillon = 100 + (int)(Math.Abs(xcible-Mean)*100);
            if (Sigma == 0) return xcible <= Mean ? 1 : 0;
            if (Mean + 7* Sigma < xcible)
            {
                return 0;
            }
            // Mirror of leftprobability, integrating downward from 7 sigma above the mean.
            double a1 = Mean + 7* Sigma;
            while (a1 >= xcible)
            {
                double intermed1 = dist.ProbabilityDensityFunction(a1);
                resultat += (Sigma) / echantillon * (intermed + intermed1) / 2;
                intermed = intermed1;
                a1 += -(Sigma) / echantillon;
            }        
            return resultat;
        }

        public double inverseprobability(double pcible)//calcul de la valeur correspondant à une probabilité donnée : intégration à la méthode des trapèzes
            // on utilise le pas d'intégration en ajustant son signe pour s'adapter à la taille de la probabilité cible.
        {
            double intermed = 0;
            double resultat = 0;
            // A target of 0 returns the integration start, 7 sigma below the mean.
            if (pcible == 0) return Mean - 7*Sigma;
            double a1 = Mean - 7*Sigma;
            double pas = (Sigma) / 500;
            double p1 = pcible;
            if (pcible <= 0.5)
            {
                a1 = Mean - 4*Sigma;
                pas = (Sigma) / 100; 
                p1 = pcible;
            }
            if (pcible < 0.10)
            {
                a1 = Mean - 5*Sigma;
                pas = (Sigma) / 200;
                p1 = pcible;
            }
            if (pcible < 0.01)
            {
                a1 = Mean - 6*Sigma;
                pas = (Sigma) / 300;
                p1 = pcible;
            }
            // Above 0.5 the integration runs down from the upper side toward the complement 1 -
            // pcible, which needs less integration for high targets.
            if (pcible > 0.5)
            {
                a1 = Mean + 4 *Sigma;
                pas = -(Sigma) / 100 ;
                p1 = (1 - pcible);

            }
            if (pcible > 0.9)
            {
                a1 = Mean + 5 *Sigma;
                pas = -(Sigma) / 200;
                p1 = (1 - pcible);
            }
            if (pcible > 0.99)
            {
                a1 = Mean + 6*Sigma;
                pas = -(Sigma) / 300;
                p1 = (1 - pcible);
            }
            double x =a1;
            
            // The loop stops once the accumulated area reaches the target, so x may be up to one
            // step past the exact quantile.
            do
            {
                x += pas;
                double intermed1 = dist.ProbabilityDensityFunction(x);
                resultat += Math.Abs(pas) * (intermed + intermed1) / 2;
                intermed = intermed1;
                
            } while (resultat < p1);
            return x;
        }

        public double ProbabilityDensityFunction(double x)
        {
            return dist.ProbabilityDensityFunction(x);
        }

        public double pvalue()
        {
            if(testk ==null) { return 0; }
            return testk.PValue;
        }

    }
}
