using Accord.Math;
namespace Math_Stat_C
{
    public class matrice
    {
        /// <summary>
        /// Scales the array in place: mat1 is the same array as mat, so the caller's array is
        /// modified and returned.
        /// </summary>
        public static double[] produit_mat_scal(double[] mat, double scal)//fait le produit d'une matrice par un scalaire
        {
            double[] mat1 = mat;
            for (int i = 0; i <= Matrix.Rows(mat) - 1; i++)
            {
                mat1[i] = mat[i] * scal;
            }


            return mat1;
        }
    }
}
