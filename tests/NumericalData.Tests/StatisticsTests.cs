/*
 * Tests the asynchronous statistics run over two iteration methods. Run starts the run with fixed
 * arguments, waits for the callback, requires that exactly one callback fired, and returns its
 * value. The tests then check three things: the averaged diagnostics, cancellation through the
 * returned token source, and a run that ends in an ArithmeticException.
 */
using System;
using System.Linq;
using System.Threading;
using NumericalData.SolvationMethods;
using NumericalData.Statistics;
using Xunit;

namespace NumericalData.Tests
{
    public class StatisticsTests
    {
        private static object Run(int maxDimention, int maxIterations, Action<int, int, object> progress, Action<CancellationTokenSource> started = null)
        {
            var outcome = new Outcome<StatisticsContainer[]>();
            // With 3 as the first argument and maxDimention 5, the first test expects X values 3,
            // 4 and 5, one point per dimension.
            CancellationTokenSource source = SystemsSolvationsStatistics.AsyncGetStatisticsForFunctions(3, maxDimention, 2, 1e-3, maxIterations, false,
                progress, "context", new TraceableIterationMethod[] { new YakobiImplicitMethod(), new AdaptiveExplicitSolvationMethod() },
                outcome.Done, outcome.Failed, outcome.Canceled);
            started?.Invoke(source);
            object result = outcome.Wait();
            // Each run must end in exactly one of the done, failed or canceled callbacks.
            Assert.Equal(1, outcome.Calls);
            return result;
        }

        [Fact]
        public void Statistics_AveragesEveryDiagnosticOverTheDimensions()
        {
            int calls = 0;
            var stats = Assert.IsType<StatisticsContainer[]>(Run(5, 10000, (dim, iteration, context) =>
            {
                Assert.Equal("context", context);
                Interlocked.Increment(ref calls);
            }));

            // The test expects six progress reports: three dimensions (3 to 5) times two methods.
            Assert.Equal(6, calls);
            Assert.Equal(new[] { "Yakobi Method", "Adaptive Explicit Method" }, stats.Select(s => s.MethodName));
            foreach (StatisticsContainer container in stats)
            {
                Assert.Equal(3, container.NumberOfParameters);
                for (int k = 0; k < container.NumberOfParameters; k++)
                {
                    // Average and dispersion series share the same X values, the dimensions.
                    Assert.Equal(new double[] { 3, 4, 5 }, StatisticsContainer.GetAvgValuesFromStatTuple(container[k]).GetXValues());
                    Assert.Equal(new double[] { 3, 4, 5 }, StatisticsContainer.GetDispValuesFromStatTuple(container[k]).GetXValues());
                    Assert.All(StatisticsContainer.GetDispValuesFromStatTuple(container[k]), point => Assert.True(point.Y >= 0));
                }
                Assert.Equal("IterationsCount", StatisticsContainer.GetPropNameFromStatTuple(container[0]));
                Assert.All(StatisticsContainer.GetAvgValuesFromStatTuple(container[0]), point => Assert.True(point.Y >= 1));
            }
        }

        [Fact]
        public void Statistics_CancelEndsInCanceledAndAFailingMethodInFailed()
        {
            var ready = new ManualResetEventSlim();
            CancellationTokenSource source = null;
            object canceled = Run(100, 10000, (dim, iteration, context) =>
            {
                // Progress can arrive before Run has stored the token source, so waiting on ready
                // keeps source from being null at Cancel.
                ready.Wait();
                // Cancelling at dimension 4 of a run going up to 100 leaves work undone, so the
                // single callback must be the canceled one.
                if (dim == 4) source.Cancel();
            }, started => { source = started; ready.Set(); });
            Assert.IsAssignableFrom<OperationCanceledException>(canceled);

            // With only one iteration allowed, the run is expected to fail with an
            // ArithmeticException instead of returning statistics.
            Assert.IsType<ArithmeticException>(Run(5, 1, (dim, iteration, context) => { }));
        }
    }
}
