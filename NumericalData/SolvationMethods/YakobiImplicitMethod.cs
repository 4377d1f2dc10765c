/*
 * Builds the Jacobi step that Solve repeats, checking the diagonal once before the run.
 */
using System;
using NumericalData.Systems;

namespace NumericalData.SolvationMethods
{
    /// <summary>
    /// The Jacobi method: x_i(k+1) = (b_i - sum over j != i of a_ij x_j(k)) / a_ii.
    /// </summary>
    public class YakobiImplicitMethod : TraceableIterationMethod
    {
        public override string MethodName
        {
            get { return "Yakobi Method"; }
        }

        protected override Func<Vector, Vector> PrepareStep(SLAE task)
        {
            // A zero a_ii would divide by zero, so this throws before any step runs.
            for (int i = 0; i < task.Dimention; i++)
                if (task.Matrix[i, i] == 0)
                    throw new ArithmeticException("Zero On The Diagonal In Row " + (i + 1));

            return current =>
            {
                Vector residual = Residual(task, current);
                var next = new double[current.Length];
                // x_i + r_i / a_ii equals the Jacobi formula, since r_i = b_i - a_ii x_i - the
                // other terms.
                for (int i = 0; i < next.Length; i++)
                    next[i] = current[i] + residual[i] / task.Matrix[i, i];
                return new Vector(next);
            };
        }
    }
}
