/*
 * Gathers, for every solver, the mean and variance of each numeric diagnostic over random positive
 * definite systems of each dimension in a range. GetStatistics runs under AsyncOperation.Run with
 * a cancellation token, solves each generated system with every method and keeps the readings per
 * dimension. Summarize then turns each method and diagnostic pair into two point series keyed by
 * dimension.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using GraphEntities;
using NumericalData.Reflection;
using NumericalData.SolvationMethods;
using NumericalData.Systems;

namespace NumericalData.Statistics
{
    public static class SystemsSolvationsStatistics
    {
        /// <summary>
        /// For each dimension from minDimention to maxDimention inclusive, iterationsPerDimention
        /// times: a new random positive definite system, solved by every method in turn. Before
        /// each system progress(dimention, iteration, context) is called on the worker. done gets
        /// one container per method, in the order given; the async contract is that of AsyncSolve.
        /// </summary>
        public static CancellationTokenSource AsyncGetStatisticsForFunctions(int minDimention, int maxDimention,
            int iterationsPerDimention, double accuracy, int maxIterations, bool startVectorIsZero,
            Action<int, int, object> progress, object context, TraceableIterationMethod[] methods,
            Action<StatisticsContainer[]> done, Action<Exception> failed, Action<OperationCanceledException> canceled)
        {
            return AsyncOperation.Run(token => GetStatistics(minDimention, maxDimention, iterationsPerDimention, accuracy,
                maxIterations, startVectorIsZero, progress, context, methods, token), done, failed, canceled);
        }

        private static StatisticsContainer[] GetStatistics(int minDimention, int maxDimention, int iterationsPerDimention,
            double accuracy, int maxIterations, bool startVectorIsZero, Action<int, int, object> progress, object context,
            TraceableIterationMethod[] methods, CancellationToken token)
        {
            // The order of this array fixes the index d used in runs, in values and in each
            // container's tuples.
            PropertyInfo[] diagnostics = AnswersReflection.GetValueProperties(typeof(DiagnosticsAnswer))
                .Where(property => AnswersReflection.IsNumber(property.PropertyType)).ToArray();
            // values[method][diagnostic] holds, per dimension, the values of all its runs.
            var values = methods.Select(method => diagnostics.Select(diagnostic => new List<double[]>()).ToArray()).ToArray();

            // The upper bound is inclusive; with minDimention above maxDimention no system is
            // solved and every series comes out empty.
            for (int dimention = minDimention; dimention <= maxDimention; dimention++)
            {
                // Fresh arrays per dimension, one slot per iteration; with zero iterations they
                // are empty and Average in Summarize throws InvalidOperationException.
                var runs = methods.Select(method => diagnostics.Select(diagnostic => new double[iterationsPerDimention]).ToArray()).ToArray();
                for (int iteration = 0; iteration < iterationsPerDimention; iteration++)
                {
                    token.ThrowIfCancellationRequested();
                    // The iteration is reported from 1, so the first system of dimension 3 reports
                    // (3, 1, context).
                    progress(dimention, iteration + 1, context);

                    // All methods solve this same system, so their readings compare on one input;
                    // the 10 gives free terms in [0, 20].
                    var task = new SLAE(MatrixGenerators<SquareMatrix>.GeneratePositiveDefinedMatrix(dimention, 10),
                                        Vector.Generate(dimention, 10));
                    for (int m = 0; m < methods.Length; m++)
                    {
                        DiagnosticsAnswer answer = methods[m].Solve(task, accuracy, startVectorIsZero, maxIterations, token);
                        for (int d = 0; d < diagnostics.Length; d++)
                            runs[m][d][iteration] = Convert.ToDouble(diagnostics[d].GetValue(answer));
                    }
                }
                // Appended once per dimension in ascending order, so values[m][d][i] belongs to
                // dimension minDimention + i, which Summarize relies on.
                for (int m = 0; m < methods.Length; m++)
                    for (int d = 0; d < diagnostics.Length; d++)
                        values[m][d].Add(runs[m][d]);
            }

            return methods.Select((method, m) => new StatisticsContainer(method.MethodName,
                diagnostics.Select((diagnostic, d) => Summarize(diagnostic.Name, minDimention, values[m][d])).ToList())).ToArray();
        }

        /// <summary>
        /// The mean and the variance of the runs at each dimension, with X the dimension.
        /// </summary>
        private static Tuple<string, Points, Points> Summarize(string name, int minDimention, List<double[]> runsPerDimention)
        {
            var averages = new Points();
            var variances = new Points();
            for (int i = 0; i < runsPerDimention.Count; i++)
            {
                double average = runsPerDimention[i].Average();
                averages.Add(new Point(minDimention + i, average));
                // Population variance, dividing by the run count: runs {1, 3} at index 0 with
                // minDimention 4 give the points (4, 2) and (4, 1).
                variances.Add(new Point(minDimention + i, runsPerDimention[i].Average(value => (value - average) * (value - average))));
            }
            return Tuple.Create(name, averages, variances);
        }
    }
}
