/*
 * Checks Stirling interpolation built from ExpressionContainer over a typed expression, over a
 * grid read from a file and over a grid shaped like a fixed-step ODE answer. It also checks the
 * status words of invalid containers and the line number in a file parsing error. Grid makes count
 * points at X = i * step, so Grid(3, 0.5, f) has X 0, 0.5 and 1.
 */
using System;
using System.IO;
using System.Linq;
using GraphEntities;
using NumericalData.Interpolation.Data;
using NumericalData.Interpolation.Data.Methods;
using Xunit;

namespace NumericalData.Tests
{
    public class InterpolationTests
    {
        private static Points Grid(int count, double step, Func<double, double> f)
        {
            return new Points(Enumerable.Range(0, count).Select(i => new Point(i * step, f(i * step))).ToList());
        }

        [Fact]
        public void TypedExpression_IsInterpolatedByStirling()
        {
            var container = new ExpressionContainer("sin(x)", "x", 0, 6.28, 101, 3);
            Assert.True(container.IsValid, container.Status);
            Assert.Equal(101, container.Grid.Count);

            InterpolatedFunction function = new StirlingMethod().ExecuteFunction(container);
            Points nodes = container.Grid.Values;
            Assert.All(nodes, node => Assert.Equal(Math.Sin(node.X), function.Invoke(node.X), 12));
            // Shifting by 0.0314, half the 0.0628 node spacing, puts each point midway between two
            // nodes.
            var between = nodes.Take(100).Select(node => node.X + 0.0314).ToList();
            Points values = function.CalculateValues(between);
            Assert.Equal(between, values.GetXValues());
            Assert.All(values, point => Assert.True(Math.Abs(Math.Sin(point.X) - point.Y) < 1e-6));
        }

        [Fact]
        public void GridFromFile_InterpolatesItsOwnPoints()
        {
            string path = Path.GetTempFileName();
            // Thirteen points of y = x^2 at X = 0, 0.5, ..., 6, separated in turn by a semicolon,
            // a space and a tab, then a blank last line; i = 3 writes 1.5;2.25.
            File.WriteAllLines(path, Enumerable.Range(0, 13).Select(i => (i % 3 == 0 ? "{0};{1}" : i % 3 == 1 ? "{0} {1}" : "{0}\t{1}")
                .Replace("{0}", (i * 0.5).ToString()).Replace("{1}", (i * i * 0.25).ToString())).Concat(new[] { "" }));
            EquidistantPointsGrid grid = EquidistantPointsGrid.ExecuteFromFile(path);
            File.Delete(path);

            var container = new ExpressionContainer("grid.csv", "none", 0, 6, grid, 3) { LoadedFromFile = true };
            Assert.True(container.IsValid, container.Status);
            var function = new StirlingFunction(container);
            Assert.All(grid.Values, point => Assert.Equal(point.Y, function.Invoke(point.X), 12));
            // 1.75 lies between the nodes 1.5 and 2; the data lie on y = x^2, so the expected
            // value is 3.0625.
            Assert.Equal(1.75 * 1.75, function.Invoke(1.75), 10);
        }

        [Fact]
        public void OdeSolutionGrid_HasValuesAtBothEnds()
        {
            // 51 points of e^x at step 0.02 over [0, 1], as a fixed-step ODE answer would give.
            var container = new ExpressionContainer("y1' = y1", "t", 0, 1, new EquidistantPointsGrid(Grid(51, 0.02, Math.Exp)), 5);
            Assert.True(container.IsValid, container.Status);

            var function = new StirlingFunction(container);
            Assert.Equal(1, function.Invoke(0), 12);
            Assert.Equal(Math.E, function.Invoke(1), 12);
            Assert.Equal(Math.Exp(0.011), function.Invoke(0.011), 12);
        }

        [Fact]
        public void InvalidInput_GivesAnInvalidContainerWithAStatus()
        {
            var unequal = Grid(30, 0.1, x => x);
            // The point at X = 0.7 moves to 0.75, breaking equal spacing.
            unequal.PointList[7] = new Point(0.75, 0.75);
            // Expected failures in order: two parse failures (an unclosed parenthesis, an unknown
            // y), 1/x infinite at x = 0, a zero-length interval, 12 nodes, a grid ending at 1.9
            // short of 2.9, and the moved point.
            var cases = new[]
            {
                new ExpressionContainer("sin(", "x", 0, 1, 101, 3),
                new ExpressionContainer("y + x", "x", 0, 1, 101, 3),
                new ExpressionContainer("1/x", "x", 0, 1, 101, 3),
                new ExpressionContainer("x", "x", 1, 1, 101, 3),
                new ExpressionContainer("x", "x", 0, 1, 12, 3),
                new ExpressionContainer("t", "t", 0, 2.9, new EquidistantPointsGrid(Grid(20, 0.1, x => x)), 5),
                new ExpressionContainer("t", "t", 0, 2.9, new EquidistantPointsGrid(unequal), 5),
            };
            Assert.All(cases, container =>
            {
                Assert.False(container.IsValid);
                Assert.False(string.IsNullOrEmpty(container.Status));
            });
            // Each status maps to the first listed keyword it contains, so the list order decides
            // a status holding two of them.
            Assert.Equal(new[] { "Parsed", "Parsed", "Finite", "Interval", "Few", "Few", "Equidistant" },
                cases.Select(c => new[] { "Parsed", "Finite", "Interval", "Few", "Equidistant" }.First(c.Status.Contains)));
        }

        [Fact]
        public void FileLineWithOneNumber_Throws()
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "0 1\n\n1\n2 3\n");
            var exc = Assert.Throws<FormatException>(() => EquidistantPointsGrid.ExecuteFromFile(path));
            File.Delete(path);
            Assert.Contains("Line 3", exc.Message);
        }
    }
}
