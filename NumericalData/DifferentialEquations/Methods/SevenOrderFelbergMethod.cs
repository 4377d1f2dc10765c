/*
 * Integrates the Cauchy problem held by the container with a 13-stage Runge-Kutta pair, either in
 * fixed steps or with a step size adapted to an error bound. Both solvers compile f once, seed the
 * answer with the start point, and call Step repeatedly. Before each step they check the worker
 * for cancellation, and after each accepted step they report progress. Step evaluates all stages
 * from the shared coefficient tables and returns a new state vector with an error estimate, which
 * only the adaptive solver uses to accept or reject a step and to size the next one.
 */
using System;
using System.ComponentModel;
using System.Linq;
using NumericalData.DifferentialEquations.Data;

namespace NumericalData.DifferentialEquations.Methods
{
    /// <summary>
    /// The Runge-Kutta-Fehlberg 7(8) pair: 13 stages give a solution of the 8th order and, from
    /// their difference with the 7th order one, an estimate of the local error.
    /// </summary>
    public class SevenOrderFelbergMethod : IAsyncSolvable, IAdaptiveAsyncSolvable
    {
        /// <summary>
        /// Stage s evaluates f at t + C[s] * h; stage 11 sits at the start of the step and stage 12
        /// at its end.
        /// </summary>
        private static readonly double[] C =
        {
            0, 2.0 / 27, 1.0 / 9, 1.0 / 6, 5.0 / 12, 1.0 / 2, 5.0 / 6, 1.0 / 6, 2.0 / 3, 1.0 / 3, 1, 0, 1
        };

        /// <summary>
        /// Row s holds s coefficients, one for each earlier stage, which is exactly the range that
        /// Step reads.
        /// </summary>
        private static readonly double[][] A =
        {
            new double[0],
            new[] { 2.0 / 27 },
            new[] { 1.0 / 36, 1.0 / 12 },
            new[] { 1.0 / 24, 0, 1.0 / 8 },
            new[] { 5.0 / 12, 0, -25.0 / 16, 25.0 / 16 },
            new[] { 1.0 / 20, 0, 0, 1.0 / 4, 1.0 / 5 },
            new[] { -25.0 / 108, 0, 0, 125.0 / 108, -65.0 / 27, 125.0 / 54 },
            new[] { 31.0 / 300, 0, 0, 0, 61.0 / 225, -2.0 / 9, 13.0 / 900 },
            new[] { 2.0, 0, 0, -53.0 / 6, 704.0 / 45, -107.0 / 9, 67.0 / 90, 3 },
            new[] { -91.0 / 108, 0, 0, 23.0 / 108, -976.0 / 135, 311.0 / 54, -19.0 / 60, 17.0 / 6, -1.0 / 12 },
            new[] { 2383.0 / 4100, 0, 0, -341.0 / 164, 4496.0 / 1025, -301.0 / 82, 2133.0 / 4100, 45.0 / 82, 45.0 / 164, 18.0 / 41 },
            new[] { 3.0 / 205, 0, 0, 0, 0, -6.0 / 41, -3.0 / 205, -3.0 / 41, 3.0 / 41, 6.0 / 41, 0 },
            new[] { -1777.0 / 4100, 0, 0, -341.0 / 164, 4496.0 / 1025, -289.0 / 82, 2193.0 / 4100, 51.0 / 82, 33.0 / 164, 12.0 / 41, 0, 1 }
        };

        /// <summary>
        /// The weights of the 8th order solution.
        /// </summary>
        private static readonly double[] B =
        {
            0, 0, 0, 0, 0, 34.0 / 105, 9.0 / 35, 9.0 / 35, 9.0 / 280, 9.0 / 280, 0, 41.0 / 840, 41.0 / 840
        };

        private readonly CauchyProblemContainer _container;

        public SevenOrderFelbergMethod(CauchyProblemContainer container)
        {
            _container = container;
        }

        /// <summary>
        /// Fixed steps h from the start, the last one ending at the stop.
        /// </summary>
        public ODEAnswer AsyncSolve(double h, BackgroundWorker worker)
        {
            Func<double, double[], double[]> f = _container.CreateRightParts();
            double start = _container.TimeIntervalStart;
            double stop = _container.TimeIntervalStop;
            // The 1e-9 keeps a quotient that exceeds a whole number only by rounding from adding a
            // tiny extra step. Example: on the interval [0, 1] with h = 0.3 the quotient is 3.33,
            // so there are 4 steps, the last of length 0.1.
            int steps = (int)Math.Ceiling((stop - start) / h - 1e-9);

            ODEAnswer answer = StartAnswer();
            double[] y = _container.InitialValues.ToArray();
            for (int i = 1; i <= steps; i++)
            {
                if (worker.CancellationPending)
                    return null;
                double t = start + (i - 1) * h;
                // Times are computed from start rather than summed, so rounding does not build up,
                // and the last point lands exactly on stop.
                double next = i == steps ? stop : start + i * h;
                double error;
                y = Step(f, t, y, next - t, out error);
                answer.OdeValues.Add(new ODEPoint(next, y));
                ReportProgress(worker, next, h);
            }
            return answer;
        }

        /// <summary>
        /// Starts with the step h; a step whose error estimate exceeds epsilon is taken again,
        /// and every next step is scaled by 0.9 * (epsilon / error)^(1/8), within [0.2, 5].
        /// </summary>
        public ODEAnswer AsyncAdaptiveSolve(double h, BackgroundWorker worker, double epsilon)
        {
            Func<double, double[], double[]> f = _container.CreateRightParts();
            double t = _container.TimeIntervalStart;
            double stop = _container.TimeIntervalStop;

            ODEAnswer answer = StartAnswer();
            double[] y = _container.InitialValues.ToArray();
            while (t < stop)
            {
                if (worker.CancellationPending)
                    return null;
                bool last = t + h >= stop;
                double step = last ? stop - t : h;
                // Once the step falls below the resolution of t, the loop could not advance, so it
                // throws instead of spinning.
                if (t + step == t)
                    throw new ArithmeticException("Step Vanished At t = " + t);

                double error;
                double[] next = Step(f, t, y, step, out error);
                // A rejected step keeps t and y as they were, and the loop retries with the
                // smaller h set below.
                if (error <= epsilon)
                {
                    // Setting t to stop exactly, and not to t + step, ends the loop without a
                    // leftover sliver from rounding.
                    t = last ? stop : t + step;
                    y = next;
                    answer.OdeValues.Add(new ODEPoint(t, y));
                    ReportProgress(worker, t, step);
                }
                // Example: with epsilon 1e-6 and error 1e-4 the factor is 0.9 * 0.01^(1/8), about
                // 0.51, so the next step is about half as long. A zero error takes the largest
                // factor, 5.
                h = step * (error == 0 ? 5 : Math.Max(0.2, Math.Min(5, 0.9 * Math.Pow(epsilon / error, 1.0 / 8))));
            }
            return answer;
        }

        private ODEAnswer StartAnswer()
        {
            var answer = new ODEAnswer();
            answer.OdeValues.Add(new ODEPoint(_container.TimeIntervalStart, _container.InitialValues.ToArray()));
            return answer;
        }

        /// <summary>
        /// The percentage of the interval done, with the current step in UserState.
        /// </summary>
        private void ReportProgress(BackgroundWorker worker, double t, double step)
        {
            if (worker.WorkerReportsProgress)
            {
                // The cast truncates, so 99.9 percent reports as 99; the final step, at t = stop,
                // reports 100.
                double done = (t - _container.TimeIntervalStart) / (_container.TimeIntervalStop - _container.TimeIntervalStart);
                worker.ReportProgress((int)(100 * done), step);
            }
        }

        /// <summary>
        /// One step of the 8th order solution; error is the largest component of the estimate
        /// 41/840 (k1 + k11 - k12 - k13) h of its local error.
        /// </summary>
        private static double[] Step(Func<double, double[], double[]> f, double t, double[] y, double h, out double error)
        {
            var k = new double[C.Length][];
            for (int stage = 0; stage < C.Length; stage++)
            {
                // Each stage starts from a copy of y, so the caller's state and the points already
                // stored in the answer are never changed.
                var argument = (double[])y.Clone();
                for (int j = 0; j < stage; j++)
                    for (int i = 0; i < y.Length; i++)
                        argument[i] += h * A[stage][j] * k[j][i];
                k[stage] = f(t + C[stage] * h, argument);
            }

            var result = (double[])y.Clone();
            error = 0;
            for (int i = 0; i < y.Length; i++)
            {
                // B is zero for stages 0 to 4 and for stage 10; those stages enter the result only
                // through the later stages they feed.
                for (int stage = 0; stage < C.Length; stage++)
                    result[i] += h * B[stage] * k[stage][i];
                error = Math.Max(error, Math.Abs(41.0 / 840 * (k[0][i] + k[10][i] - k[11][i] - k[12][i]) * h));
            }
            return result;
        }
    }
}
