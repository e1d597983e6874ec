using Accord.Math;
namespace Math_Stat_C
{
    public class matrice
    {
        /// <summary>
        /// Scales the array in place: the caller's array is modified and returned.
        /// </summary>
        public static double[] produit_mat_scal(double[] mat, double scal)//fait le produit d'une matrice par un scalaire
        {
            for (int i = 0; i <= Matrix.Rows(mat) - 1; i++)
            {
                mat[i] = mat[i] * scal;
            }


            return mat;
        }
    }
}
