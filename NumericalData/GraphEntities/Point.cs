namespace GraphEntities
{
    /// <summary>
    /// A point of a chart line; the chart series bind to X and Y by name.
    /// </summary>
    public class Point
    {
        public Point(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; private set; }

        public double Y { get; private set; }
    }
}
