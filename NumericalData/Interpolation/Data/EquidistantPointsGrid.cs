using System;
using System.Globalization;
using System.IO;
using GraphEntities;

namespace NumericalData.Interpolation.Data
{
    /// <summary>
    /// The nodes of a function: the points are held as given, and the container that takes the
    /// grid judges whether they are equidistant.
    /// </summary>
    public class EquidistantPointsGrid
    {
        public EquidistantPointsGrid(Points values)
        {
            Values = values;
        }

        public Points Values { get; private set; }

        public int Count
        {
            get { return Values.Count; }
        }

        /// <summary>
        /// A text file of one point a line, x and y separated by ';', space or tab; blank lines are
        /// skipped. A line that does not hold two numbers throws, naming the line.
        /// </summary>
        public static EquidistantPointsGrid ExecuteFromFile(string path)
        {
            var points = new Points();
            string[] lines = File.ReadAllLines(path);
            for (int i = 0; i < lines.Length; i++)
            {
                if (string.IsNullOrWhiteSpace(lines[i]))
                    continue;
                string[] fields = lines[i].Split(new[] { ';', ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                double x, y;
                if (fields.Length != 2
                    || !double.TryParse(fields[0], NumberStyles.Float, CultureInfo.CurrentCulture, out x)
                    || !double.TryParse(fields[1], NumberStyles.Float, CultureInfo.CurrentCulture, out y))
                    throw new FormatException(string.Format("Line {0} does not hold two numbers: \"{1}\"", i + 1, lines[i]));
                points.Add(new Point(x, y));
            }
            return new EquidistantPointsGrid(points);
        }
    }
}
