using System;
using System.Collections.Generic;
using System.Linq;
using GraphEntities;

namespace NumericalData.Interpolation.Data.Methods
{
    /// <summary>
    /// Stirling's central-difference formula with MethodOrder pairs of central differences, on the
    /// 2 * order + 1 nodes centred on the node nearest x. Near the ends of the grid the centre moves
    /// inward so that all those nodes lie on the grid.
    /// </summary>
    public class StirlingFunction : InterpolatedFunction
    {
        private readonly List<Point> _nodes;
        private readonly int _order;
        private readonly double _start;
        private readonly double _step;

        public StirlingFunction(ExpressionContainer container)
        {
            _nodes = container.Grid.Values.PointList;
            _order = container.MethodOrder;
            _start = _nodes[0].X;
            _step = (_nodes[_nodes.Count - 1].X - _start) / (_nodes.Count - 1);
        }

        /// <summary>
        /// P(t) = y0 + sum over k = 1..m of
        ///   t (t^2 - 1)...(t^2 - (k-1)^2) / (2k-1)! * (D^(2k-1) y(-k) + D^(2k-1) y(-k+1)) / 2
        /// + t^2 (t^2 - 1)...(t^2 - (k-1)^2) / (2k)! * D^(2k) y(-k),
        /// with t = (x - x0) / h and D the forward difference.
        /// </summary>
        public override double Invoke(double x)
        {
            int m = _order;
            int centre = (int)Math.Round((x - _start) / _step);
            centre = Math.Max(m, Math.Min(_nodes.Count - 1 - m, centre));
            double t = (x - _nodes[centre].X) / _step;

            // differences[i] holds D^level y(i - m) once the loop has reached that level.
            double[] differences = _nodes.GetRange(centre - m, 2 * m + 1).Select(point => point.Y).ToArray();
            double result = differences[m];
            double product = t;
            double factorial = 1;
            for (int k = 1; k <= m; k++)
            {
                TakeDifferences(differences, 2 * m + 1 - (2 * k - 1));
                factorial *= 2 * k - 1;
                result += product / factorial * (differences[m - k] + differences[m - k + 1]) / 2;

                TakeDifferences(differences, 2 * m + 1 - 2 * k);
                factorial *= 2 * k;
                result += product * t / factorial * differences[m - k];

                product *= t * t - k * k;
            }
            return result;
        }

        /// <summary>
        /// Replaces the first length values by the next level of forward differences.
        /// </summary>
        private static void TakeDifferences(double[] values, int length)
        {
            for (int i = 0; i < length; i++)
                values[i] = values[i + 1] - values[i];
        }
    }
}
