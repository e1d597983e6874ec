// Stand-in for Accord.NET's Accord.Math (Accord is not served here): the array helpers the parts
// call, with the matrix algebra handed on to MathNet.Numerics.
using System;
using System.Linq;
using MathNet.Numerics.LinearAlgebra;

namespace Accord.Math
{
    public static class Matrix
    {
        private static Matrix<double> Dense(double[,] a)
        {
            return Matrix<double>.Build.DenseOfArray(a);
        }

        public static int Rows<T>(this T[] vector)
        {
            return vector.Length;
        }

        public static int Rows<T>(this T[,] matrix)
        {
            return matrix.GetLength(0);
        }

        public static int Columns<T>(this T[,] matrix)
        {
            return matrix.GetLength(1);
        }

        public static T[,] Create<T>(int rows, int columns, T value)
        {
            var m = new T[rows, columns];
            for (int i = 0; i < rows; i++)
                for (int j = 0; j < columns; j++)
                    m[i, j] = value;
            return m;
        }

        public static T[] GetRow<T>(this T[,] m, int index)
        {
            var row = new T[m.GetLength(1)];
            for (int j = 0; j < row.Length; j++)
                row[j] = m[index, j];
            return row;
        }

        public static T[] GetColumn<T>(this T[,] m, int index)
        {
            var column = new T[m.GetLength(0)];
            for (int i = 0; i < column.Length; i++)
                column[i] = m[i, index];
            return column;
        }

        public static T[,] SetRow<T>(this T[,] m, int index, T[] row)
        {
            for (int j = 0; j < row.Length; j++)
                m[index, j] = row[j];
            return m;
        }

        public static T[,] RemoveRow<T>(this T[,] m, int index)
        {
            var r = new T[m.GetLength(0) - 1, m.GetLength(1)];
            for (int i = 0, k = 0; i < m.GetLength(0); i++)
            {
                if (i == index) continue;
                for (int j = 0; j < m.GetLength(1); j++)
                    r[k, j] = m[i, j];
                k++;
            }
            return r;
        }

        /// <summary>A copy of the matrix with the column inserted at the given index.</summary>
        public static T[,] InsertColumn<T>(this T[,] m, T[] column, int index)
        {
            int rows = m.GetLength(0), cols = m.GetLength(1);
            var r = new T[rows, cols + 1];
            for (int i = 0; i < rows; i++)
                for (int j = 0, k = 0; j <= cols; j++)
                    r[i, j] = j == index ? column[i] : m[i, k++];
            return r;
        }

        public static double[,] Multiply(this double[,] m, double x)
        {
            return Dense(m).Multiply(x).ToArray();
        }

        public static double[,] Transpose(double[,] m)
        {
            return Dense(m).Transpose().ToArray();
        }

        public static double[,] TransposeAndDot(this double[,] a, double[,] b)
        {
            return Dense(a).TransposeThisAndMultiply(Dense(b)).ToArray();
        }

        public static double[,] Dot(double[,] a, double[,] b)
        {
            return Dense(a).Multiply(Dense(b)).ToArray();
        }

        public static double[] Dot(double[] row, double[,] m)
        {
            return Dense(m).LeftMultiply(Vector<double>.Build.DenseOfArray(row)).ToArray();
        }

        public static double Dot(double[] a, double[] b)
        {
            return Inner(a, b);
        }

        public static double Inner(double[] a, double[] b)
        {
            return Vector<double>.Build.DenseOfArray(a).DotProduct(Vector<double>.Build.DenseOfArray(b));
        }

        public static double[,] Inverse(double[,] m)
        {
            return Dense(m).Inverse().ToArray();
        }

        public static double Max(double[] values)
        {
            return values.Max();
        }

        public static double Min(double[] values)
        {
            return values.Min();
        }
    }

    public static class Vector
    {
        public static T[] Copy<T>(T[] vector)
        {
            return (T[])vector.Clone();
        }

        /// <summary>Sorts in place, ascending.</summary>
        public static void Sort<T>(T[] values)
        {
            Array.Sort(values);
        }

        /// <summary>Sorts in place, ascending; keys receive the original index of each value.</summary>
        public static void Sort<T>(T[] values, out int[] keys)
        {
            keys = Enumerable.Range(0, values.Length).ToArray();
            Array.Sort(values, keys);
        }
    }

    public static class Elementwise
    {
        public static double[] Abs(this double[] values)
        {
            return values.Select(System.Math.Abs).ToArray();
        }

        public static double[] Subtract(double[] values, double x)
        {
            return values.Select(v => v - x).ToArray();
        }
    }
}
