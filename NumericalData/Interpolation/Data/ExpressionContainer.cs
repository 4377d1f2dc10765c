using System;
using System.Linq;
using GraphEntities;
using info.lundin.math;

namespace NumericalData.Interpolation.Data
{
    /// <summary>
    /// A function on an interval, as a typed expression sampled on equidistant nodes or as a grid
    /// taken as it is, with the order of the method that interpolates it. A constructor never
    /// throws for bad input: the container is then invalid, with its reason in Status.
    /// </summary>
    public class ExpressionContainer
    {
        /// <summary>
        /// Samples the expression at pointsCount equidistant nodes from start to stop inclusive.
        /// </summary>
        public ExpressionContainer(string expression, string variableName, double intervalStart, double intervalStop,
            int pointsCount, int methodOrder)
            : this(expression, variableName, intervalStart, intervalStop, methodOrder)
        {
            Grid = new EquidistantPointsGrid(new Points());
            if (Validate(pointsCount))
                Status = Sample(pointsCount);
        }

        /// <summary>
        /// Takes the grid as it is; the expression is not parsed and is only a label.
        /// </summary>
        public ExpressionContainer(string expression, string variableName, double intervalStart, double intervalStop,
            EquidistantPointsGrid grid, int methodOrder)
            : this(expression, variableName, intervalStart, intervalStop, methodOrder)
        {
            Grid = grid;
            if (Validate(grid.Count))
                Status = CheckEquidistant();
        }

        private ExpressionContainer(string expression, string variableName, double intervalStart, double intervalStop, int methodOrder)
        {
            Expression = expression;
            VariableName = variableName;
            IntervalStart = intervalStart;
            IntervalStop = intervalStop;
            MethodOrder = methodOrder;
        }

        private const string ValidStatus = "Expression Is Valid";

        public string Expression { get; private set; }

        public string VariableName { get; private set; }

        public double IntervalStart { get; private set; }

        public double IntervalStop { get; private set; }

        public EquidistantPointsGrid Grid { get; private set; }

        public int MethodOrder { get; private set; }

        public bool LoadedFromFile { get; set; }

        public bool IsValid
        {
            get { return Status == ValidStatus; }
        }

        public string Status { get; private set; }

        /// <summary>
        /// The interval must be increasing, and the method needs 2 * order + 1 nodes on which a
        /// drawing still has nodes left once it drops 2 * order at each end.
        /// </summary>
        private bool Validate(int pointsCount)
        {
            if (IntervalStart >= IntervalStop)
                Status = "Interval Start Must Be Less Than Interval Stop";
            else if (pointsCount < 4 * MethodOrder + 1 || pointsCount < 2)
                Status = string.Format("Too Few Points: Order {0} Needs At Least {1}", MethodOrder, Math.Max(4 * MethodOrder + 1, 2));
            else
                Status = ValidStatus;
            return IsValid;
        }

        private string Sample(int pointsCount)
        {
            var parser = new ExpressionParser();
            parser.Values.Add(VariableName, IntervalStart);
            double step = (IntervalStop - IntervalStart) / (pointsCount - 1);
            for (int i = 0; i < pointsCount; i++)
            {
                double x = i == pointsCount - 1 ? IntervalStop : IntervalStart + i * step;
                parser.Values[VariableName].SetValue(x);
                double y;
                try
                {
                    y = parser.Parse(Expression);
                }
                catch (Exception exc)
                {
                    return "Expression Can't Be Parsed: " + exc.Message;
                }
                if (!double.IsFinite(y))
                    return string.Format("Expression Is Not Finite At {0} = {1}", VariableName, x);
                Grid.Values.Add(new Point(x, y));
            }
            return ValidStatus;
        }

        private string CheckEquidistant()
        {
            var points = Grid.Values.PointList;
            double step = (points[points.Count - 1].X - points[0].X) / (points.Count - 1);
            bool equidistant = step > 0 && Enumerable.Range(1, points.Count - 1)
                .All(i => Math.Abs(points[i].X - points[i - 1].X - step) <= 1e-6 * step);
            return equidistant ? ValidStatus : "Grid Nodes Are Not Equidistant";
        }
    }
}
