using System;
using System.Collections.Generic;
using System.Linq;
using Accord.Statistics.Distributions.Univariate;
using Accord.Statistics;
using Accord.Math;
namespace Math_Stat_C
{
    /// <summary>
    /// Builds a histogram at construction: instrument resolution first, then class width and lower
    /// bound, then counts, because each step reads fields set by the one before.
    /// </summary>
    public class Histogramme
    {
        
        private List<double> liste;
        private List<double> liste1=new List<double>();
        public double resolution = double.MaxValue;
        public double borne_mini;
        public double largeur_classe;
        public double nb_classe;
        public List<int> effectifs_par_classe = new List<int>();
        
        public Histogramme(List<double> _liste)
        {
            liste = _liste;
             liste1.AddRange(liste);
            resolution_instrument();
            largeur_de_classe();
            effectifs();
            liste = liste1;//pour assurer la libération a la fin de la procédure
        }
        private void resolution_instrument()
        {
              
            List<double> diligence = new List<double>();
            List<double> diligence1 = new List<double>();
            // One thousandth of the data range; its one significant digit fixes how many decimals
            // the step search keeps.
            double mini = (liste1.Max()-liste1.Min())/1000; //calcule la résolution de l'instrument de mesure grâce au calcul des écarts minimum de la liste
            string str = mini.ToString("G1");//donne le nombre de chiffres significatif
            // Example: a range of 2.5 gives 0.0025, formatted "0.003" (5 characters), so the floor
            // is 1e-5.
            mini =Math.Pow(10,-str.Length);//la résolution de l'instrument se doit d'être inférieur à la précision des mesures

            diligence.AddRange(liste);
            int r = 0;
            // Each pass replaces the list with the distinct rounded gaps between sorted
            // neighbours, repeated until one value is left or 50 passes have run; from the second
            // pass on, the smallest previous value is kept too.
            do
            {
                diligence.Sort();
                diligence1.Clear();
                diligence1.AddRange(diligence);
                diligence.Clear();
                if (r > 0)
                {
                    diligence.Add(diligence1[0]);
                }
                
                double enLisant = diligence1[0];
                foreach (double element in diligence1)
                {
                    if (element != enLisant)
                    {
                        double x = (Math.Round(Math.Abs(element - enLisant), str.Length));
                        if(!diligence.Contains(x))
                        {
                            diligence.Add(Math.Round(Math.Abs(element - enLisant), str.Length));
                        }
                    }
                    enLisant = element;
                }

                r++;
            } while (diligence.Count() > 1 & r<50);
            // An empty list means every measurement was equal, so no gap was found.
            if (diligence.Count == 0)
            {
                resolution = 0 ;//si pas de liste détecté
            }
            else
            {                
                resolution = diligence[0] ;
                
            }
            // The resolution is never below the floor derived from the range.
            resolution = Math.Max(resolution,mini); 
        }

        private void largeur_de_classe() //a partir de la résolution, calcule la largeur des classes et le recentrage sur les effectifs
        {                                       // la loi de probabilité reconstituée en sortie du traitement est recentrée de la après le recentrage des effectifs
            double temp = 0;
            // Square-root rule for the class count, capped at 20; the count is then recomputed by
            // the loop below.
            nb_classe = Math.Sqrt(liste1.Count);
            if (nb_classe > 20) nb_classe = 20;
            if (resolution != 0)
            {
                // Width is a whole number of resolution steps, at least one step.
                temp = Math.Round((liste1.Max() - liste1.Min()) / nb_classe / resolution);//largeur en unité de resolution de l'instrument
                if (temp > 0)
                {
                    largeur_classe =  resolution * temp;
                }
                else
                {
                    largeur_classe = resolution;
                }
            }
            else
            {
                // Without a resolution the width becomes one fifteenth of the range; for constant
                // data this is 0.
                largeur_classe = resolution= (liste1.Max() - liste1.Min()) / 15;
            }

            nb_classe = 0;
            // Starting half a step below the minimum keeps the minimum off a class boundary.
            borne_mini = liste1.Min() - resolution / 2;
            bool c = false;
            // Adds classes until one passes the maximum; if the right margin exceeds the left by
            // two steps or more, it shifts the start left by half the excess, rounded down to
            // whole steps, and counts again.
            while (true)
            {
                nb_classe++;
                temp = borne_mini + largeur_classe * nb_classe;

                if (temp > liste1.Max())
                {
                    double ecart1 = borne_mini + largeur_classe * nb_classe - liste1.Max();
                    double ecart2 = liste1.Min() - borne_mini;
                    if ((ecart1 - ecart2) >= 2 * resolution)
                    {
                        double diff = (ecart1 - ecart2) / 2; //on regarde dans quel sens on peut recentrer l'histogramme
                        diff = diff - (diff % resolution);
                        borne_mini = borne_mini - diff;
                        nb_classe = 0;

                    }
                    else
                    {
                        c = true; //plus de recentrage possible
                    }
                    if (c) break;
                }

            }
        }
        private void effectifs() // recalcule les effectifs pour chaque classe
        {
            for (int x = 1; x <= nb_classe; x++)
            {
                effectifs_par_classe.Add(0);
            }

            foreach (double element in liste1)
            {
                // Maps a value to a 1-based class index, so values inside class n round to n.
                int x = (int)Math.Round((element - borne_mini) / largeur_classe + 0.5, 0);
                effectifs_par_classe[x - 1] += 1;
            }

        }

        //on teste la normalité de la distribution avec un test de chi^2

        public bool chi2() //teste si la distribution a plus de 95% de chance de suivre une loi normale
        {      
            // Three classes or fewer are reported as normal without testing.
            if (nb_classe <= 3) return true;  
            List<double> probabilite = new List<double>();

            double[] temp = liste1.ToArray();
            double limite = borne_mini + largeur_classe;
            // The normal law uses the sample mean and standard deviation.
            NormalDistribution normal = new NormalDistribution(Accord.Statistics.Measures.Mean(temp), Accord.Statistics.Measures.StandardDeviation(temp));
                  
            foreach (int effectif in effectifs_par_classe)
            {
                probabilite.Add(normal.DistributionFunction(limite));
                limite += largeur_classe;
            }
            // Forcing the last cumulative value to 1 puts the upper tail into the last class.
            probabilite[probabilite.Count -1] = 1.0 ;  //on forçe a 1 sinon on peut perdre un bout                      

            List<double> probabilite_par_classe = new List<double>();
            probabilite_par_classe.AddRange(probabilite);
            List<int> effectifs_par_classe1 = new List<int>();
            effectifs_par_classe1.AddRange(effectifs_par_classe);
            for (int i=1;i<probabilite_par_classe.Count;i++)
            {
                probabilite_par_classe[i] = probabilite[i] - probabilite[i-1];
                
            }
            //on vérifie l'effectif de la première classe , s'il est inférieur à 1, on fusionne avec la deuxième
            bool y = false;
            int j = 0;
            // Merges the first class into the next while its expected count is below 1;
            // RemoveAt(1) relies on j staying 0.
            do
            {
                if (probabilite_par_classe[j] * liste.Count < 1)
                {
                    probabilite_par_classe[j] = probabilite_par_classe[j] + probabilite_par_classe[j + 1];
                    probabilite_par_classe.RemoveAt(1);
                    effectifs_par_classe1[j] = effectifs_par_classe1[j] + effectifs_par_classe1[j + 1];
                    effectifs_par_classe1.RemoveAt(1);

                }
                else
                {
                    y = true; 
                }

            } while (y == false);
            y = false;
            //on fait pareil avec la dernière classe
            do
            {
                j = probabilite_par_classe.Count - 1;
                if (probabilite_par_classe[j] * liste.Count < 1)
                {
                    probabilite_par_classe[j] = probabilite_par_classe[j] + probabilite_par_classe[j - 1];
                    probabilite_par_classe.RemoveAt(j - 1);
                    effectifs_par_classe1[j] = effectifs_par_classe1[j] + effectifs_par_classe1[j - 1];
                    effectifs_par_classe1.RemoveAt(j - 1);
                }
                else
                {
                    y = true;
                }

            } while (y == false);
            
            //test chi^2
            double chi2 = 0;
            for (int i = 0; i < probabilite_par_classe.Count; i++)
            {
                double x = probabilite_par_classe[i] * liste.Count;
                chi2 += Math.Pow(effectifs_par_classe1[i] - x, 2) / x;
            }
            // Degrees of freedom are the class count minus 3: one for the total and two for the
            // estimated mean and sigma; three classes or fewer left by the merges test nothing.
            if (probabilite_par_classe.Count <= 3) return true;
            ChiSquareDistribution chi = new ChiSquareDistribution(probabilite_par_classe.Count - 3);
            // Rejects normality when the upper-tail p-value is at or below 0.05.
            if (1 - chi.DistributionFunction(chi2) <= 0.05) return false;
            return true;
        }
    }
}
