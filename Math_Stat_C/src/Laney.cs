using System;
using System.Collections.Generic;
using System.Linq;
using static Math_Stat_C.Function_stat;

namespace Math_Stat_C
{
    /// <summary>
    /// Laney p′ chart: per-sample limits widened by sigma_Z, the average moving range of the
    /// z-scores divided by a d2 constant.
    /// </summary>
    public class Laney //Implémente la méthode de calcul des cartes de contrôle Laney-p'
    {   public List<double> LSC_laney;
        public List<double> LIC_laney;
        public double pb;
        public List<double>p_laney;
        private List<int> population;
        private List<int> non_conforme;
        public Laney(List<int> _population,List<int> _non_conforme,double k=3,bool Int_conf=false)
        {
            population = _population;
            non_conforme = _non_conforme;
            calcule_les_limites(k, Int_conf);
        }
        public void calcule_les_limites(double k,bool Int_conf)
        {
            double pb_en_courant = non_conforme.Sum();
            double total = population.Sum();
            // A total of zero defects is raised to 0.001, so pb is never exactly 0.
            pb_en_courant = Math.Max(pb_en_courant, 0.001);//affin d'eviter une limite a 0 qui bloquerait la boucle de calcul
            if(pb_en_courant == total)//affin d'eviter une limite a 1
            {
              
                // All items defective is lowered by 0.001, so pb is never exactly 1.
                pb_en_courant = total - 0.001;
            }
            

            pb = pb_en_courant / total;

            int i = 0;
            p_laney = new List<double>();

            foreach (int pop in population)
            {
                p_laney.Add((double)non_conforme[i]/pop); //on calcule le ratio des pièces non conformes
                i++;
            }

            bool exit = false;
            // Repeats the limits with pb recomputed from in-limit samples only, until pb stops
            // changing.
            do
            {  //calcul du sigmaZ
                double moy = 0; //Yule n'utilise pas la moyenne mais c'est ce procedé qui permet d'encadrer les erreurs de proces. Pour Yule MR>>>>>sigmaw
                double val;
                double val_b;
                List<double> sigma_p = new List<double>();
                List<double> Z= new List<double>();
                List<double> MR = new List<double>();
                i = 0;
                // With Int_conf the limit width uses each sample's own proportion, while z-scores
                // still use pb.
                if(Int_conf==false)
                {
                    foreach (int pop in population)
                    {
                        val = (Math.Pow(pb * (1 - pb) / pop, 0.5)); //on parts du principe que  l'arrête du rectangle en pratique et en théorique sont identiques
                        sigma_p.Add(val);
                        Z.Add((p_laney[i] - pb) / sigma_p[i]);
                        if (i > 0)
                        {
                            MR.Add(Math.Abs(Z[i] - Z[i - 1]));
                        }
                        i++;
                    }
                }
                else
                {
                    foreach (int pop in population)
                    {
                        double p1 = (double)non_conforme[i] / pop;
                        val = (Math.Pow(p1 * (1 - p1) / pop, 0.5)); //on parts du principe que  l'arrête du rectangle en pratique et en théorique sont identiques
                        sigma_p.Add(val);
                         val_b = (Math.Pow(pb * (1 - pb) / pop, 0.5));
                        Z.Add((p_laney[i] - pb) / val_b);
                        if (i > 0)
                        {
                            MR.Add(Math.Abs(Z[i] - Z[i - 1]));
                        }
                        i++;
                    }

                }

                //determination du divisieur pour passer de MR a sigmaZ
                if (population.Count() <= 20 & population.Count() > 1)
                {
                    // Up to 20 samples use the d2* entry for that sample count; more use the
                    // constant d2.
                    moy = MR.Average() / d2_Etoile[0, population.Count() - 1];

                }
                else if (population.Count() != 1)
                {
                    moy = MR.Average() / d2[0];
                }

               
                // With one sample no moving range exists, so sigma_Z is taken as 1.
                if (population.Count() == 1) moy = 1; //si un seul échantillon, les limites empiriques n'ont pas de sens

                //calcul des limites de controle de chaque point

                i = 0;
                LSC_laney = new List<double>();
                LIC_laney = new List<double>();
                double pb_1 = 0;
                double total_1 = 0;
                foreach (int pop in population)
                {
                    LSC_laney.Add(Math.Min(1, pb + k * moy * sigma_p[i]));
                    LIC_laney.Add(Math.Max(0, pb - k * moy * sigma_p[i]));
                    // Only points strictly inside both limits feed the next pb.
                    if (p_laney[i] < LSC_laney[i] & p_laney[i] > LIC_laney[i])
                    {
                        pb_1 += non_conforme[i];
                        total_1 += population[i];
                    }
                    i++;
                }
                // Exact equality ends the loop; it relies on the in-limit set repeating. With no
                // sample strictly inside (a point at 0 never is) pb keeps its value.
                if (total_1 == 0 || pb == pb_1 / total_1)
                {
                    exit = true;
                }
                else
                {
                    pb = pb_1 / total_1;
                }


            }
            while (exit == false);
        }
    
    
    }
}
