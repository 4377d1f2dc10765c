using System;
using System.Diagnostics;
using System.Threading;
using NumericalData.SolvationMethods.Async;
using NumericalData.Systems;

namespace NumericalData.SolvationMethods
{
    /// <summary>
    /// An iterative solver that counts its iterations and time. A run stops when two successive
    /// iterates differ by less than the accuracy; reaching maxIterations, or a non-finite iterate,
    /// is an exception.
    /// </summary>
    public abstract class TraceableIterationMethod : IAsyncSolvable<DiagnosticsAnswer>
    {
        /// <summary>
        /// The display name, by which the method is listed.
        /// </summary>
        public abstract string MethodName { get; }

        public CancellationTokenSource AsyncSolve(SLAE task, double accuracy, bool startVectorIsZero, int maxIterations,
            Action<DiagnosticsAnswer> answerObtained, Action<Exception> failed, Action<OperationCanceledException> canceled)
        {
            return AsyncOperation.Run(token => Solve(task, accuracy, startVectorIsZero, maxIterations, token),
                answerObtained, failed, canceled);
        }

        /// <summary>
        /// Solves on the calling thread. The start vector is zero when asked, else the free terms.
        /// </summary>
        internal DiagnosticsAnswer Solve(SLAE task, double accuracy, bool startVectorIsZero, int maxIterations, CancellationToken token)
        {
            Stopwatch watch = Stopwatch.StartNew();
            Func<Vector, Vector> step = PrepareStep(task);
            Vector current = startVectorIsZero ? new Vector(new double[task.Dimention]) : new Vector(task.FreeTerms);

            for (int iteration = 1; iteration <= maxIterations; iteration++)
            {
                token.ThrowIfCancellationRequested();
                Vector next = step(current);
                if (!next.IsFinite())
                    throw new ArithmeticException(MethodName + " Diverges: Iterate Is Not Finite");

                double difference = next.DistanceTo(current);
                current = next;
                if (difference < accuracy)
                {
                    double residual = Residual(task, current).Norm();
                    return new DiagnosticsAnswer(current, iteration, watch.ElapsedMilliseconds, residual);
                }
            }

            throw new ArithmeticException(MethodName + " Did Not Converge In " + maxIterations + " Iterations");
        }

        /// <summary>
        /// Returns the step x(k) -> x(k+1) for the given system.
        /// </summary>
        protected abstract Func<Vector, Vector> PrepareStep(SLAE task);

        /// <summary>
        /// b - A x.
        /// </summary>
        protected static Vector Residual(SLAE task, Vector x)
        {
            Vector product = task.Matrix.Multiply(x);
            for (int i = 0; i < product.Length; i++)
                product[i] = task.FreeTerms[i] - product[i];
            return product;
        }
    }
}
