/*
 * Tests the matrix layer end to end: the kind of matrix each generator gives, each reflected
 * solver on a system with a known answer, loading a system from a text file, failure and
 * cancellation outcomes, a 1000-unknown system, and the reflected names. Solve hands a solver the
 * Done, Failed and Canceled handlers of an Outcome, waits for its result and expects exactly one
 * callback, so callers check whether that result is an answer or an exception.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using NumericalData.Reflection;
using NumericalData.SolvationMethods;
using NumericalData.SolvationMethods.Async;
using NumericalData.Systems;
using WPFSolution.CommonOperations;
using Xunit;

namespace NumericalData.Tests
{
    public class MatrixLayerTests
    {
        private const int Dim = 6;
        private const double Avg = 10;

        private static double Abs(SquareMatrix m, int i, int j)
        {
            return Math.Abs(m[i, j]);
        }

        private static bool All(Func<int, int, bool> rule)
        {
            // Checks the rule on all 36 cells of a 6 by 6 matrix.
            return Enumerable.Range(0, Dim).All(i => Enumerable.Range(0, Dim).All(j => rule(i, j)));
        }

        private static double OffDiagonalSum(Func<int, double> element, int i)
        {
            // The caller picks the element, so the same helper sums a row or a column without its
            // diagonal element.
            return Enumerable.Range(0, Dim).Where(j => j != i).Sum(element);
        }

        private static double Determinant(SquareMatrix m)
        {
            var a = Enumerable.Range(0, m.Dimention).Select(i => Enumerable.Range(0, m.Dimention).Select(j => m[i, j]).ToArray()).ToArray();
            double det = 1;
            for (int k = 0; k < a.Length; k++)
            {
                // Partial pivoting on the largest absolute value in column k; OrderByDescending is
                // stable, so on a tie the upper row wins and k stays in place.
                int pivot = Enumerable.Range(k, a.Length - k).OrderByDescending(i => Math.Abs(a[i][k])).First();
                // Each row swap flips the sign: for [[0, 1], [1, 0]] the rows swap, det becomes
                // -1, and the pivots 1 and 1 leave it at -1.
                if (pivot != k) { (a[k], a[pivot]) = (a[pivot], a[k]); det = -det; }
                det *= a[k][k];
                for (int i = k + 1; i < a.Length; i++)
                {
                    // Subtracting f times the pivot row zeroes column k below the pivot, so det
                    // ends as the product of the pivots.
                    double f = a[i][k] / a[k][k];
                    for (int j = k; j < a.Length; j++) a[i][j] -= f * a[k][j];
                }
            }
            return det;
        }

        private static SLAE SystemWithAnswer(SquareMatrix matrix, double[] answer)
        {
            // b = A x, so the exact answer is known in advance; with the identity, b equals the
            // answer.
            var b = Enumerable.Range(0, answer.Length).Select(i => Enumerable.Range(0, answer.Length).Sum(j => matrix[i, j] * answer[j])).ToArray();
            return new SLAE(matrix, new Vector(b));
        }

        private static object Solve(IAsyncSolvable<DiagnosticsAnswer> method, SLAE task, double accuracy, int maxIterations,
            bool startVectorIsZero = true)
        {
            var outcome = new Outcome<DiagnosticsAnswer>();
            method.AsyncSolve(task, accuracy, startVectorIsZero, maxIterations, outcome.Done, outcome.Failed, outcome.Canceled);
            object result = outcome.Wait();
            // Exactly one of the three handlers must run per solve.
            Assert.Equal(1, outcome.Calls);
            return result;
        }

        [Fact]
        public void Fill_EachGeneratorGivesItsKindOfMatrix()
        {
            var identity = MatrixGenerators<SquareMatrix>.IdentityMatrix(Dim);
            Assert.True(All((i, j) => identity[i, j] == (i == j ? 1 : 0)));

            var simple = MatrixGenerators<SquareMatrix>.GenerateSimpleMatrix(Dim, Avg);
            Assert.True(All((i, j) => simple[i, j] > 0 && simple[i, j] <= 2 * Avg));

            // Counts zeros over 20 matrices, 720 cells, so one unusual matrix doesn't decide the
            // share.
            var zeros = Enumerable.Range(0, 20).Select(_ => MatrixGenerators<SquareMatrix>.GenerateZeroEnterMatrix(Dim, Avg))
                .Sum(m => Enumerable.Range(0, Dim * Dim).Count(k => m[k / Dim, k % Dim] == 0));
            Assert.InRange(zeros / (20.0 * Dim * Dim), 0.2, 0.47);

            var zeroDiagonal = MatrixGenerators<SquareMatrix>.GenerateZeroEnterOnDiagonalMatrix(Dim, Avg);
            Assert.True(All((i, j) => (zeroDiagonal[i, j] == 0) == (i == j)));

            var diagonal = MatrixGenerators<SquareMatrix>.GenerateDiagonalMatrix(Dim, Avg);
            Assert.True(All((i, j) => i == j ? diagonal[i, j] > 0 : diagonal[i, j] == 0));

            var independent = MatrixGenerators<SquareMatrix>.GenerateLinearFreeMatrix(Dim, Avg);
            // A nonzero determinant means the rows are linearly independent.
            Assert.True(Math.Abs(Determinant(independent)) > 1e-9);

            var positive = MatrixGenerators<SquareMatrix>.GeneratePositiveDefinedMatrix(Dim, Avg);
            // Symmetry plus positive leading principal minors of every order k is Sylvester's
            // criterion for positive definiteness.
            Assert.True(All((i, j) => positive[i, j] == positive[j, i]));
            Assert.All(Enumerable.Range(1, Dim), k =>
            {
                var minor = new SquareMatrix(Enumerable.Range(0, k).Select(i => Enumerable.Range(0, k).Select(j => positive[i, j]).ToArray()).ToArray());
                Assert.True(Determinant(minor) > 0);
            });

            var dominate = MatrixGenerators<SquareMatrix>.GenerateDiagonalDominateMatrix(Dim, Avg);
            // A signed comparison against each element of the row, a weaker rule than the absolute
            // row sums checked next.
            Assert.True(All((i, j) => i == j || dominate[i, i] > dominate[i, j]));

            var rows = MatrixGenerators<SquareMatrix>.GenerateMatrixWithDiagonalDominance(Dim, Avg);
            Assert.All(Enumerable.Range(0, Dim), i => Assert.True(Abs(rows, i, i) > OffDiagonalSum(j => Abs(rows, i, j), i)));

            var columns = MatrixGenerators<SquareMatrix>.GenerateMatrixWithImplicitDiagonalDominance(Dim, Avg);
            // The column form: each diagonal element beats the absolute sum of the rest of its
            // column.
            Assert.All(Enumerable.Range(0, Dim), j => Assert.True(Abs(columns, j, j) > OffDiagonalSum(i => Abs(columns, i, j), j)));

            var positiveDiagonal = Enumerable.Range(0, 10).Select(_ => MatrixGenerators<SquareMatrix>.GeneratePositiveDiagonalMatrix(Dim, Avg)).ToList();
            Assert.All(positiveDiagonal, m => Assert.True(All((i, j) => i == j ? m[i, j] > 0 : Math.Abs(m[i, j]) <= 2 * Avg)));
            // Across the ten matrices some element must be negative, so a generator giving only
            // positive values fails.
            Assert.Contains(positiveDiagonal, m => Enumerable.Range(0, Dim * Dim).Any(k => m[k / Dim, k % Dim] < 0));
        }

        [Fact]
        public void Solve_EachMethodOfTheCalculatorSolvesASmallSystem()
        {
            var answer = new[] { 1.0, -2.0, 3.0, 0.5, 4.0, -1.0 };
            SLAE task = SystemWithAnswer(MatrixGenerators<SquareMatrix>.GeneratePositiveDefinedMatrix(Dim, Avg), answer);

            // Every method the reflection lists must solve the same system.
            foreach (var method in SolvationMethodsReflection.GetAsyncableTraceableIterationMethodsDictionary().Values)
            {
                var result = Assert.IsType<DiagnosticsAnswer>(Solve(method, task, 1e-10, 100000));
                Assert.All(Enumerable.Range(0, Dim), i => Assert.Equal(answer[i], result.AnswerVector[i], 6));
                Assert.True(result.ResidualNorm < 1e-6);
                Assert.True(result.IterationsCount > 0);
            }
        }

        [Fact]
        public void LoadFromFile_SystemIsReadAndSolved()
        {
            string path = Path.GetTempFileName();
            // A 3 by 3 matrix with rows split by spaces, semicolons and tabs, a blank line, then
            // the free terms; each row sums to its free term (4 + 1 + 1 = 6, 1 + 5 + 2 = 8, 0 + 1
            // + 3 = 4), so the answer is (1, 1, 1).
            File.WriteAllText(path, "4 1 1\n1;5;2\n0\t1\t3\n\n6 8 4\n");
            SquareMatrix matrix = null;
            Vector vector = null;

            FileOperations.LoadMatrixAndVectorFromFile(path, ref matrix, ref vector);
            File.Delete(path);

            Assert.Equal(3, matrix.Dimention);
            // Row 1 is 1;5;2, so element [1, 2] is 2.
            Assert.Equal(2, matrix[1, 2]);
            // Each row of this matrix is strictly diagonally dominant: 4 > 2, 5 > 3 and 3 > 1.
            var result = Assert.IsType<DiagnosticsAnswer>(Solve(new YakobiImplicitMethod(), new SLAE(matrix, vector), 1e-12, 10000));
            Assert.Equal(new[] { 1.0, 1.0, 1.0 }, Enumerable.Range(0, 3).Select(i => Math.Round(result.AnswerVector[i], 8)));
        }

        [Fact]
        public void LoadFromFile_VectorOfAnotherDimensionIsRejected()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "4 1\n1 5\n\n6 8 4\n");
            SquareMatrix matrix = null;
            Vector vector = null;

            Assert.ThrowsAny<Exception>(() => FileOperations.LoadMatrixAndVectorFromFile(path, ref matrix, ref vector));
            File.Delete(path);
            // A failed load must leave matrix null.
            Assert.Null(matrix);
            Assert.Throws<ArgumentException>(() => new SLAE(MatrixGenerators<SquareMatrix>.IdentityMatrix(3), new Vector(new double[2])));
            // The second row is 1 long against 2 rows.
            Assert.Throws<ArgumentException>(() => new SquareMatrix(new[] { new double[2], new double[1] }));
        }

        [Fact]
        public void Solve_MatrixTheMethodCannotSolveEndsInFailed()
        {
            SLAE zeroDiagonal = new SLAE(MatrixGenerators<SquareMatrix>.GenerateZeroEnterOnDiagonalMatrix(Dim, Avg), Vector.Generate(Dim, Avg));
            // With zeros on the diagonal, YakobiImplicitMethod must end in Failed with an
            // ArithmeticException.
            Assert.IsType<ArithmeticException>(Solve(new YakobiImplicitMethod(), zeroDiagonal, 1e-3, 1000));

            SLAE notDominant = new SLAE(MatrixGenerators<SquareMatrix>.GenerateSimpleMatrix(Dim, Avg), Vector.Generate(Dim, Avg));
            Assert.IsType<ArithmeticException>(Solve(new YakobiImplicitMethod(), notDominant, 1e-3, 100000));

            SLAE slow = new SLAE(MatrixGenerators<SquareMatrix>.GeneratePositiveDefinedMatrix(Dim, Avg), Vector.Generate(Dim, Avg));
            // Two iterations cannot reach 1e-12, so running out of iterations also ends in
            // ArithmeticException.
            Assert.IsType<ArithmeticException>(Solve(new SimpleExplicitSolvationMethod(), slow, 1e-12, 2));
        }

        [Fact]
        public void Cancel_EndsInCanceledOnTheCallersContext()
        {
            var context = new CountingContext();
            SynchronizationContext previous = SynchronizationContext.Current;
            // The counting context is current only while AsyncSolve is called; the test expects
            // the single outcome to be posted to the context that was current at that call, and
            // exactly once.
            SynchronizationContext.SetSynchronizationContext(context);
            var outcome = new Outcome<DiagnosticsAnswer>();
            SLAE task = new SLAE(MatrixGenerators<SquareMatrix>.GeneratePositiveDefinedMatrix(100, Avg), Vector.Generate(100, Avg));

            // Accuracy 0 and int.MaxValue iterations keep the solve running until it is canceled;
            // the 100 ms sleep lets it get going first.
            CancellationTokenSource source = new AdaptiveExplicitSolvationMethod()
                .AsyncSolve(task, 0, false, int.MaxValue, outcome.Done, outcome.Failed, outcome.Canceled);
            SynchronizationContext.SetSynchronizationContext(previous);
            Thread.Sleep(100);
            source.Cancel();

            Assert.IsAssignableFrom<OperationCanceledException>(outcome.Wait());
            Assert.Equal(1, outcome.Calls);
            Assert.Equal(1, context.Posts);
        }

        [Fact]
        public void LargeSystem_IsGeneratedAndSolvedAtTheTabsDefaults()
        {
            const int n = 1000;
            var generated = new Outcome<SquareMatrix>();
            MatrixGenerators<SquareMatrix>.AsyncMatrixGenerate(n, Avg, MatrixGenerators<SquareMatrix>.GenerateMatrixWithDiagonalDominance,
                generated.Done, generated.Failed, generated.Canceled);
            var matrix = Assert.IsType<SquareMatrix>(generated.Wait());

            Vector b = Vector.Generate(n, Avg);
            var result = Assert.IsType<DiagnosticsAnswer>(Solve(new YakobiImplicitMethod(), new SLAE(matrix, b), 1e-3, 1000, false));
            // The residual ||A x - b|| recomputed from the matrix must match ResidualNorm to 9
            // decimals.
            double residual = Math.Sqrt(Enumerable.Range(0, n).Sum(i => Math.Pow(Enumerable.Range(0, n).Sum(j => matrix[i, j] * result.AnswerVector[j]) - b[i], 2)));
            Assert.Equal(residual, result.ResidualNorm, 9);
            // With a contraction of about 1/2, a last step below the accuracy leaves an error of
            // about the accuracy, so the residual is within the accuracy times the largest row sum.
            double rowSum = Enumerable.Range(0, n).Max(i => Enumerable.Range(0, n).Sum(j => Math.Abs(matrix[i, j])));
            Assert.True(residual < 1e-3 * rowSum);
        }

        [Fact]
        public void Reflection_ListsTheThreeMethodsAndTheDiagnostics()
        {
            var methods = SolvationMethodsReflection.GetAsyncableTraceableIterationMethodsDictionary();
            Assert.Equal(new[] { "Adaptive Explicit Method", "Simple Explicit Method", "Yakobi Method" }, methods.Keys.OrderBy(k => k));

            var rows = AnswersReflection.GetNameValuesDictionary(new DiagnosticsAnswer(new Vector(new double[1]), 7, 12, 0.5));
            // Keys come in declaration order without AnswerVector, and values come as strings, so
            // 7 becomes "7".
            Assert.Equal(new[] { "IterationsCount", "ElapsedMilliseconds", "ResidualNorm" }, rows.Keys);
            Assert.Equal("7", rows["IterationsCount"]);
        }

        /// <summary>
        /// Counts posts to show the outcome arrives through the captured context; the base class
        /// then queues the callback to the thread pool, so no message loop is needed.
        /// </summary>
        private class CountingContext : SynchronizationContext
        {
            public int Posts;

            public override void Post(SendOrPostCallback d, object state)
            {
                Interlocked.Increment(ref Posts);
                base.Post(d, state);
            }
        }
    }
}
