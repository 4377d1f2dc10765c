/*
 * Checks SevenOrderFelbergMethod against known solutions: y' = y from 1 gives e^t, and y1' = y2,
 * y2' = -y1 from (0, 1) gives sin and cos. The tests cover fixed and adaptive steps, cancellation,
 * rejection of bad problems and the SystemPresenter text. Problem builds each container over [0,
 * stop], and Worker builds the BackgroundWorker the solvers take, optionally collecting progress
 * states.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using NumericalData.DifferentialEquations.Data;
using NumericalData.DifferentialEquations.Methods;
using Xunit;

namespace NumericalData.Tests
{
    public class DifferentialEquationsTests
    {
        private static CauchyProblemContainer Problem(double stop, params string[] rightParts)
        {
            // One equation starts at 1 (the exponent), two at (0, 1) (sin and cos).
            var values = rightParts.Length == 1 ? new List<double> { 1 } : new List<double> { 0, 1 };
            return new CauchyProblemContainer(rightParts.ToList(), values, 0, stop);
        }

        private static BackgroundWorker Worker(List<object> reports = null)
        {
            // Both flags are needed: BackgroundWorker.ReportProgress and CancelAsync throw
            // InvalidOperationException when their flag is off.
            var worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            // The worker is never started with RunWorkerAsync, so ReportProgress raises this event
            // at once on the calling thread, and the list is complete when the solve returns.
            if (reports != null)
                worker.ProgressChanged += (sender, e) => reports.Add(e.UserState);
            return worker;
        }

        [Fact]
        public void FixedStep_ExponentReachesE()
        {
            CauchyProblemContainer problem = Problem(1, "y1");
            Assert.True(problem.SystemIsValid, problem.StateMessage);

            ODEAnswer answer = new SevenOrderFelbergMethod(problem).AsyncSolve(0.02, Worker());

            // Step 0.02 over [0, 1] makes 50 steps, hence 51 points counting t = 0.
            Assert.Equal(51, answer.OdeValues.Count);
            // Compared exactly, so the last step must land on stop rather than on a sum of rounded
            // steps.
            Assert.Equal(1, answer.OdeValues.Last().T);
            Assert.True(Math.Abs(answer.OdeValues.Last().Y[0] - Math.E) < 1e-9);
        }

        [Fact]
        public void FixedStep_SystemFollowsSinAndCos()
        {
            ODEAnswer answer = new SevenOrderFelbergMethod(Problem(3, "y2", "-y1")).AsyncSolve(0.05, Worker());

            // Every point, the start included, must follow sin t and cos t to within 1e-9.
            Assert.All(answer.OdeValues, point =>
            {
                Assert.True(Math.Abs(point.Y[0] - Math.Sin(point.T)) < 1e-9);
                Assert.True(Math.Abs(point.Y[1] - Math.Cos(point.T)) < 1e-9);
            });
        }

        [Fact]
        public void AdaptiveStep_StaysWithinEpsilonAndReportsItsStep()
        {
            var reports = new List<object>();
            ODEAnswer answer = new SevenOrderFelbergMethod(Problem(6, "y2", "-y1")).AsyncAdaptiveSolve(0.001, Worker(reports), 1e-6);

            Assert.Equal(6, answer.OdeValues.Last().T);
            Assert.All(answer.OdeValues, point => Assert.True(Math.Abs(point.Y[0] - Math.Sin(point.T)) < 1e-6));
            var steps = answer.OdeValues.Skip(1).Select((point, i) => point.T - answer.OdeValues[i].T).ToList();
            // The largest step must exceed ten times the smallest, which a fixed step cannot pass.
            Assert.True(steps.Max() > 10 * steps.Min());
            // One progress report per step, that is, per point after the start, each carrying a
            // double.
            Assert.Equal(answer.OdeValues.Count - 1, reports.Count);
            Assert.All(reports, state => Assert.IsType<double>(state));
        }

        [Fact]
        public void Cancel_GivesNull()
        {
            BackgroundWorker worker = Worker();
            worker.CancelAsync();
            var method = new SevenOrderFelbergMethod(Problem(1, "y1"));

            Assert.Null(method.AsyncSolve(0.02, worker));
            Assert.Null(method.AsyncAdaptiveSolve(0.02, worker, 1e-6));
        }

        [Fact]
        public void InvalidProblems_AreRejectedWithAMessage()
        {
            // An empty second right part, an unclosed parenthesis, a zero-length interval, an
            // unknown variable z, and two start values for one equation.
            var invalid = new[]
            {
                Problem(1, "y2", ""),
                Problem(1, "sin(", "y1"),
                Problem(0, "y1"),
                Problem(1, "z", "y1"),
                new CauchyProblemContainer(new List<string> { "y1" }, new List<double> { 1, 2 }, 0, 1),
            };
            Assert.All(invalid, problem =>
            {
                Assert.False(problem.SystemIsValid);
                Assert.False(string.IsNullOrEmpty(problem.StateMessage));
            });
            Assert.Contains("y2'", invalid[0].StateMessage);
            Assert.Contains("y1'", invalid[1].StateMessage);

            // This problem reaches the solver, which must throw ArithmeticException naming y1',
            // since 1/(1 - t) is infinite at t = 1, a node for step 0.5.
            var exc = Assert.Throws<ArithmeticException>(() => new SevenOrderFelbergMethod(Problem(2, "1/(1-t)")).AsyncSolve(0.5, Worker()));
            Assert.Contains("y1'", exc.Message);
        }

        [Fact]
        public void Presenter_ShowsEachEquationWithItsStartValue()
        {
            var lines = new SystemPresenter(Problem(1, "y2", "-y1")).Equations;
            Assert.Equal(2, lines.Count);
            Assert.Contains("y2' = -y1", lines[1]);
            Assert.Contains("y2(t0) = 1", lines[1]);
        }
    }
}
