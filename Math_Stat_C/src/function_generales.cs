/*
 * Static helpers without shared state: number parsing and rounding, a display format sized from an
 * uncertainty, colour ramps, full factorial designs, combinations, LCM and GCD, and matrix
 * utilities built on Accord extension methods. tableau_combinaison feeds the values 1..total to
 * the recursive combinaisons and sizes its rows with nb_combinaison, so both must agree; PPCM
 * folds PGCD over an array.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Accord.Math;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;


namespace Math_Stat_C
{
    public class function_generales
    {

        /// <returns>0 si l'appel vient de c#</returns>
        public static int CheckProcessThread()
        {                        
            // Returns a count of running processes with this name, not a flag.
            return Process.GetProcessesByName("Ellipse II").Length ;
        }

       
        public static double PointVirgule(string a)
        {
            // Empty text, a lone sign or null give double.MaxValue; the null test can come last
            // because string equality accepts null.
            if ((a == "") | (a == "+") | (a == "-")|(a==null)) { return double.MaxValue; }
            double b = 0;
            // Commas become dots, so "3,14" and "3.14" both parse to 3.14 under the invariant
            // culture.
            if (double.TryParse(a.Replace(",", "."), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out b))
                return b;
            else
                return double.MaxValue ;//pour eviter les confusion avec 0


        }

        public static double arrondiSup(double vValeur, int byNbDec = 0)
        {
            // Negating, flooring and negating again rounds up. Example: 1.231 with 2 decimals
            // gives 1.24.
            return -Math.Floor(-vValeur * Math.Pow(10, byNbDec)) / Math.Pow(10, byNbDec);
        }

        public static double arrondiInf(double vValeur, int byNbDec = 0)
        {
            // Flooring rounds down, negative values too. Example: −1.231 gives −1.24.
            return Math.Floor(vValeur * Math.Pow(10, byNbDec)) / Math.Pow(10, byNbDec);
        }

        /// <summary>
        /// assi ! compare un triplé valeur incertitude pour retourner le format cohérent à l'incertitude! 
        /// </summary>
        public static string format_adapté(double valeur, double sigma)
        {
            // A zero sigma becomes 1e-8, which gives ten decimals; otherwise the count is
            // floor(−log10(sigma) + 2), and none when that is below 1. Example: sigma 0.5 gives
            // "0.00", sigma 100 gives "0.".
            if (sigma == 0) { sigma = 0.00000001; }

            double puissance = -Math.Log10(sigma);
                string format = "0.";
                // arrondi superieur 0.0001523 -> puissance =-3.8
                // -(-3.8)=3.8 -> E(3.8)+1->nb_chiffre 5;
                for (double i = 1; i <= (puissance + 2); i++)
                {
                    format = format + "0";
               
            }
            return format;





        }

        public static double radians(double value)
        {
            return Math.PI * (value) / 180;
        }

        public static double[][] Convert_tab(double[,] _tab)
        {

            double[][] result = new double[_tab.Rows()][];
            for (int i = 1; i <= _tab.Rows(); i++)
            {
                double[] datasi = _tab.GetRow((i - 1));
                result[(i - 1)] = datasi;
            }
            return result;
        }
        public static int[,] plan_complet(int nb_variables, List<int> maillage)
        {           
            // Rows are the product of all level counts; levels are numbered from 1, and the first
            // variable changes slowest.
            int nb_essais = 1;
            foreach (int value in maillage)
            {
                nb_essais = nb_essais * value;
            }
            int[,] x = new int[nb_essais, maillage.Count()];           
            for (int i = 1; i <= nb_variables; i++)
            {
                int j = 1;
                long nbr = 1;
                // nbr, the product of the later variables' level counts, is how many consecutive
                // rows share one level of variable i.
                for (int k = i + 1; k <= nb_variables; k++)
                {
                    nbr = nbr * maillage[k - 1];
                }
                int m = 0;
                // The cycle of levels, each written nbr times, repeats nb_essais/(nbr·levels)
                // times. Example with levels {2, 3}: column 1 is 1,1,1,2,2,2 and column 2 is
                // 1,2,3,1,2,3.
                do
                {
                    int L = 1;
                    do
                    {


                        for (int N = 1; N <= nbr; N++)
                        {                                                       
                            x[j - 1, i - 1] = L;
                            j++;
                        }
                        L++;
                    } while (L != maillage[(i - 1)] + 1);
                    m++;
                } while (m != (nb_essais / (nbr * maillage[(i - 1)]))) ;
            }
            return x;


        }

        public static void couleuralpha(double alpha, ref short R, ref short G, ref short B)
        {   
            // Blends toward white: alpha 1 keeps the colour and 0 gives white. The cast truncates,
            // so R 0 at alpha 0.5 gives 127.
            R = (short)(alpha * R + (1 - alpha) * 255);
            G = (short)(alpha * G + (1 - alpha) * 255);
            B = (short)(alpha * B + (1 - alpha) * 255);
        }

        public static void couleurgraduée(double Mini, double maxi, double valeur, ref short R, ref short G, ref short B)
        {
            couleurgraduée(Mini, maxi, valeur, 0.4, ref R, ref G, ref B);
        }

  

        public static void couleurgraduée(double Mini, double maxi, double valeur, double alpha, ref short R, ref short G, ref short B)
        {
            // Quarter points of the range. The ramp goes from (0,105,255) at Mini through cyan,
            // green and yellow to (255,105,0) at maxi, with one channel moving in each quarter.
            double D1 = Mini + (maxi - Mini) / 4;
            double D2 = Mini + (maxi - Mini) / 2;
            double D3 = Mini + 3 * (maxi - Mini) / 4;

           
            if (valeur < D1)
            {
                R = 0;
                G = Convert.ToInt16(150 * (valeur - Mini) / (D1 - Mini) + 105);
                B = 255;
            }
            if (valeur < D2 & valeur >= D1)
            {
                R = 0;
                G = 255;
                B = Convert.ToInt16(255 * (D2 - valeur) / (D2 - D1));
            }
            if (valeur < D3 & valeur >= D2)
            {
                // Example: Mini 0, maxi 100, valeur 60 gives R = 255·10/25 = 102, so (102, 255,
                // 0), which alpha 0.4 turns into (194, 255, 153).
                R = Convert.ToInt16(255 * (valeur - D2) / (D3 - D2));
                G = 255;
                B = 0;
            }
            if (valeur >= D3)
            {
                R = 255;
                G = Convert.ToInt16(150 * (maxi - valeur) / (maxi - D3) + 105);
                B = 0;
            }

            //utilisation du alpha qui rajoute du blanc suivant le % de alpha
            if (alpha > 0)
            {
                // Convert.ToInt16 rounds here, where couleuralpha truncates, and an alpha of 0 or
                // below skips the blend instead of giving white.
                R = Convert.ToInt16(alpha * R + (1 - alpha) * 255);
                G = Convert.ToInt16(alpha * G + (1 - alpha) * 255);
                B = Convert.ToInt16(alpha * B + (1 - alpha) * 255);
            }

        }



        public static int PPCM(int[] tableau)
        {
            int a, b;
            // lcm(a, b) = a·b / gcd(a, b), folded from the left: {4, 6, 10} gives 12, then 60. An
            // empty array fails on tableau[0].
            Int32 ppmc = tableau[0];
            a = tableau[0];
            for (int i = 1; i < tableau.Length; i++)
            {
                b = tableau[i];
                ppmc = Convert.ToInt32((a * b) / PGCD(a, b));
                if (i != tableau.Length)
                {
                    a = ppmc;
                }
            }
            return ppmc;
        }
        public static long PGCD(long n1, long n2)
        {

            // Euclid's algorithm: PGCD(12, 10) goes to PGCD(10, 2), then PGCD(2, 0), giving 2.
            if (n2 == 0)
                return n1;
            else
                return PGCD(n2, n1 % n2);
        }



        /// <summary>
        /// Picks, in order, each p-element set from the first r values of t. L holds the k values
        /// fixed so far; a finished set is appended as p entries to the flat Tab, which grows by
        /// one set while pos counts the sets.
        /// </summary>
        private static void combinaisons(int n, int p, ref int[] Tab, ref int pos, int k, int[] L, int[] t, int r)
        {
            int a, b, c;
            int[] u = new int[n];

            if (r < (p - k))
            {
                return;
            }
            if (k == p)
            {
                Array.Resize(ref Tab, (pos + 1) * k);

                for (a = 0; a <= (p - 1); a++)
                {
                    Tab[pos * k + a] = L[a];
                }
                pos = pos + 1;

                return;
            }
            for (a = 0; a <= (r - 1); a++)
            {
                // Only the values after t[a] pass down, so no value repeats and each set appears
                // once. Branches with too few values left end at the r < p − k test.
                L[k] = t[a];
                c = 0;
                for (b = (a + 1); b <= (r - 1); b++)
                {
                    u[c] = t[b];
                    c = c + 1;
                }
                combinaisons(n, p, ref Tab, ref pos, (k + 1), L, u, c);
            }
        }

        public static double nb_combinaison(int n, int k)
        {
            try
            {
                // Each step multiplies by (n−i)/(i+1), so every partial result is C(n, i+1), a
                // whole number: C(5, 3) goes 5, 10, 10.
                if ((k == n) | (k == 0)) { return 1; }
                double result = n;
                for (int i = 1; i <= (k - 1); i++)
                {
                    result = (result * (n - i)) / (i + 1);
                }
                return result;
            }
            catch
            {
                return double.MaxValue;
            }

        }

        public static int[,] tableau_combinaison(int total,int choisi)
        {
            int[] Tab = new int[1];
            int[] L= new int[choisi];
            // Choices are labelled 1..total; total 4 with choisi 2 gives the rows (1,2), (1,3),
            // (1,4), (2,3), (2,4), (3,4).
            int[] T=new int[total];//initialisation de tableau      
            for (int i = 0; i <= (total - 1); i++)// i<= n-1
            {
                T[i] = (i) + 1;
            }

            int pos = 0; //initialisation de la position dans la liste retournée

            combinaisons(total, choisi, ref Tab, ref pos, 0, L, T, total);

            int[,] retourn = new int[(int)nb_combinaison(total, choisi), choisi];
            for (int i = 0; i < retourn.Rows(); i++)
            {
                for (int j = 0; j < choisi; j++)
                {
                    retourn[i, j] = Tab[(i * choisi) + j];
                }
            }
            return retourn;
        }

        public static object DeepClone(object obj)
        {
            object objResult = null;
            // Makes a deep copy by serialising to memory and reading it back. Every type in the
            // graph must be serialisable, or Serialize throws. The rewind below is needed because
            // reading starts at the current position.
            using (MemoryStream ms = new MemoryStream())
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize(ms, obj);

                ms.Position = 0;
                objResult = bf.Deserialize(ms);
            }
            return objResult;
        }

        public static double[,] Divide(double[,] matrix, double x, bool inPlace = false)
        {
            int rows = matrix.GetLength(0);
            int cols = matrix.GetLength(1);

            // With inPlace the input is overwritten and returned; otherwise it stays unchanged.
            // Dividing by 0 yields infinities or NaN, not an exception.
            var r = inPlace ? matrix : new double[rows, cols];
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    r[i, j] = matrix[i, j] / x;
                }
            }

            return r;
        }



        public static double[,] tri_tableau_croissant(double[,] tableau,int numéro_colonne)
        {
            double[,] rt = new double[tableau.Rows(), tableau.Columns()];
            int rowMove = 0;
            // Selection sort on one column: each pass moves the row holding the smallest value to
            // the next output row and drops it from tableau. Strict < keeps ties in input order,
            // and an empty array fails on tabfinal[0].
            do
            {
                double[] tabfinal = tableau.GetColumn(numéro_colonne);
                double evalue = tabfinal[0];
                int index = 0;
                for (int i = 1; i < tabfinal.Rows(); i++)
                {
                    if (tabfinal[i] < evalue)
                    {
                        evalue = tabfinal[i];
                        index = i;
                    }
                }
                rt.SetRow(rowMove, tableau.GetRow(index));
                tableau = tableau.RemoveRow(index);
                rowMove++;
            } while (tableau.Rows() > 1);
            // A single row has already been moved by the first pass.
            if (tableau.Rows() > 0) rt.SetRow(rowMove, tableau.GetRow(0));
            return rt;
        }
    }


}
