/*
 * Wraps a list of chart points: the parameterless constructor starts an empty list, the other
 * keeps the given one, and Add, Count, the indexer and enumeration all act on it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GraphEntities
{
    /// <summary>
    /// An ordered list of points, enumerable so that a chart series can take it as ItemsSource.
    /// </summary>
    public class Points : IEnumerable<Point>
    {
        public Points()
            : this(new List<Point>())
        {
        }

        public Points(List<Point> points)
        {
            // The list is held, not copied, so changes made through either side show in both.
            PointList = points;
        }

        public List<Point> PointList { get; private set; }

        public int Count
        {
            get { return PointList.Count; }
        }

        public Point this[int index]
        {
            get { return PointList[index]; }
        }

        public void Add(Point point)
        {
            PointList.Add(point);
        }

        /// <summary>
        /// The x values in order, which CalculateValues can take.
        /// </summary>
        public List<double> GetXValues()
        {
            return PointList.Select(point => point.X).ToList();
        }

        public IEnumerator<Point> GetEnumerator()
        {
            return PointList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
