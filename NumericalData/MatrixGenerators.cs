using System;
using System.Linq;
using System.Threading;

namespace NumericalData
{
    /// <summary>
    /// Fills square matrices of a given kind. Elements are random in [0, 2 * average] unless a
    /// method says otherwise.
    /// </summary>
    public static class MatrixGenerators<T> where T : SquareMatrix
    {
        public static T IdentityMatrix(int dimention)
        {
            return Create(dimention, (i, j) => i == j ? 1.0 : 0.0);
        }

        public static T GenerateSimpleMatrix(int dimention, double averageElementValue)
        {
            return Create(dimention, (i, j) => RandomValues.NonNegative(averageElementValue));
        }

        /// <summary>
        /// About a third of the elements are zero.
        /// </summary>
        public static T GenerateZeroEnterMatrix(int dimention, double averageElementValue)
        {
            return Create(dimention, (i, j) => RandomValues.OneIn(3) ? 0.0 : RandomValues.NonNegative(averageElementValue));
        }

        public static T GenerateZeroEnterOnDiagonalMatrix(int dimention, double averageElementValue)
        {
            return Create(dimention, (i, j) => i == j ? 0.0 : RandomValues.NonNegative(averageElementValue));
        }

        public static T GenerateDiagonalMatrix(int dimention, double averageElementValue)
        {
            return Create(dimention, (i, j) => i == j ? RandomValues.NonNegative(averageElementValue) : 0.0);
        }

        /// <summary>
        /// The product of a random unit lower triangular matrix and a random upper triangular
        /// matrix with a non-zero diagonal, so its determinant is the product of that diagonal.
        /// </summary>
        public static T GenerateLinearFreeMatrix(int dimention, double averageElementValue)
        {
            double[][] lower = CreateRows(dimention, (i, j) => i == j ? 1.0 : i > j ? RandomValues.NonNegative(averageElementValue) : 0.0);
            double[][] upper = CreateRows(dimention, (i, j) => i <= j ? RandomValues.NonNegative(averageElementValue) : 0.0);
            return Create(dimention, (i, j) => Enumerable.Range(0, dimention).Sum(k => lower[i][k] * upper[k][j]));
        }

        /// <summary>
        /// Symmetric, with a positive diagonal above twice the sum of each row's other elements,
        /// hence positive definite.
        /// </summary>
        public static T GeneratePositiveDefinedMatrix(int dimention, double averageElementValue)
        {
            double[][] rows = CreateRows(dimention, (i, j) => i == j ? 0.0 : RandomValues.NonNegative(averageElementValue));
            for (int i = 0; i < dimention; i++)
                for (int j = 0; j < i; j++)
                    rows[i][j] = rows[j][i];
            SetDominantDiagonal(rows, averageElementValue, (i, j) => rows[i][j]);
            return Wrap(rows);
        }

        /// <summary>
        /// Each diagonal element is the largest of its row.
        /// </summary>
        public static T GenerateDiagonalDominateMatrix(int dimention, double averageElementValue)
        {
            double[][] rows = CreateRows(dimention, (i, j) => RandomValues.NonNegative(averageElementValue));
            for (int i = 0; i < dimention; i++)
                rows[i][i] = rows[i].Max() + RandomValues.NonNegative(averageElementValue);
            return Wrap(rows);
        }

        /// <summary>
        /// Strict row dominance: |a_ii| is greater than twice the sum of |a_ij| over j != i.
        /// </summary>
        public static T GenerateMatrixWithDiagonalDominance(int dimention, double averageElementValue)
        {
            double[][] rows = CreateRows(dimention, (i, j) => i == j ? 0.0 : RandomValues.NonNegative(averageElementValue));
            SetDominantDiagonal(rows, averageElementValue, (i, j) => rows[i][j]);
            return Wrap(rows);
        }

        /// <summary>
        /// Strict column dominance: |a_jj| is greater than twice the sum of |a_ij| over i != j.
        /// </summary>
        public static T GenerateMatrixWithImplicitDiagonalDominance(int dimention, double averageElementValue)
        {
            double[][] rows = CreateRows(dimention, (i, j) => i == j ? 0.0 : RandomValues.NonNegative(averageElementValue));
            SetDominantDiagonal(rows, averageElementValue, (i, j) => rows[j][i]);
            return Wrap(rows);
        }

        /// <summary>
        /// A positive diagonal; the other elements are of either sign in [-2 * average, 2 * average].
        /// </summary>
        public static T GeneratePositiveDiagonalMatrix(int dimention, double averageElementValue)
        {
            return Create(dimention, (i, j) => i == j ? RandomValues.NonNegative(averageElementValue) : RandomValues.Signed(averageElementValue));
        }

        /// <summary>
        /// Runs the generator off the calling thread. Exactly one callback is called, on the
        /// SynchronizationContext current at this call, or on the worker where there was none.
        /// </summary>
        public static CancellationTokenSource AsyncMatrixGenerate(int dimention, double averageElementValue,
            Func<int, double, T> generator, Action<T> onGenerated, Action<Exception> onException,
            Action<OperationCanceledException> onCanceled)
        {
            return AsyncOperation.Run(token => generator(dimention, averageElementValue), onGenerated, onException, onCanceled);
        }

        /// <summary>
        /// Sets each a_ii to twice the sum of |element(i, j)| over j != i plus a positive random
        /// value, so the Jacobi contraction stays about 1/2 at every dimension.
        /// </summary>
        private static void SetDominantDiagonal(double[][] rows, double averageElementValue, Func<int, int, double> element)
        {
            for (int i = 0; i < rows.Length; i++)
                rows[i][i] = 2 * Enumerable.Range(0, rows.Length).Where(j => j != i).Sum(j => Math.Abs(element(i, j)))
                             + RandomValues.NonNegative(averageElementValue);
        }

        private static double[][] CreateRows(int dimention, Func<int, int, double> element)
        {
            var rows = new double[dimention][];
            for (int i = 0; i < dimention; i++)
            {
                rows[i] = new double[dimention];
                for (int j = 0; j < dimention; j++)
                    rows[i][j] = element(i, j);
            }
            return rows;
        }

        private static T Create(int dimention, Func<int, int, double> element)
        {
            return Wrap(CreateRows(dimention, element));
        }

        private static T Wrap(double[][] rows)
        {
            return (T)Activator.CreateInstance(typeof(T), new object[] { rows });
        }
    }
}
