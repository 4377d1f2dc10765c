using System;
using NumericalData.Systems;

namespace NumericalData.SolvationMethods
{
    /// <summary>
    /// Simple iteration x(k+1) = x(k) + tau (b - A x(k)) with the fixed tau = 1 / ||A||, which lies
    /// under 2 / lambda_max and so converges for a symmetric positive definite A.
    /// </summary>
    public class SimpleExplicitSolvationMethod : TraceableIterationMethod
    {
        public override string MethodName
        {
            get { return "Simple Explicit Method"; }
        }

        protected override Func<Vector, Vector> PrepareStep(SLAE task)
        {
            double tau = 1.0 / task.Matrix.RowSumNorm();
            return current => Move(current, Residual(task, current), tau);
        }

        internal static Vector Move(Vector current, Vector direction, double tau)
        {
            var next = new Vector(current);
            for (int i = 0; i < next.Length; i++)
                next[i] += tau * direction[i];
            return next;
        }
    }
}
