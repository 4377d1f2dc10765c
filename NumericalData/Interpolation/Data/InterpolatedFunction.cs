using System.Collections.Generic;
using System.Linq;
using GraphEntities;

namespace NumericalData.Interpolation.Data
{
    /// <summary>
    /// A function built by an interpolation method from the nodes of a container.
    /// </summary>
    public abstract class InterpolatedFunction
    {
        public abstract double Invoke(double x);

        /// <summary>
        /// The points (x, value) for the given x values, in their order.
        /// </summary>
        public Points CalculateValues(IEnumerable<double> xValues)
        {
            return new Points(xValues.Select(x => new Point(x, Invoke(x))).ToList());
        }
    }
}
