using System.Collections.Generic;

namespace NumericalData.DifferentialEquations.Data
{
    /// <summary>
    /// A solution of a Cauchy problem: its points in the order of time.
    /// </summary>
    public class ODEAnswer
    {
        public ODEAnswer()
        {
            OdeValues = new List<ODEPoint>();
        }

        public List<ODEPoint> OdeValues { get; private set; }
    }

    /// <summary>
    /// The solution at time T: Y[i] is y(i+1).
    /// </summary>
    public class ODEPoint
    {
        public ODEPoint(double t, double[] y)
        {
            T = t;
            Y = y;
        }

        public double T { get; private set; }

        public double[] Y { get; private set; }
    }
}
