using System;
using NumericalData.Systems;

namespace NumericalData.SolvationMethods
{
    /// <summary>
    /// The minimal residual method: x(k+1) = x(k) + tau(k) r(k) with r(k) = b - A x(k) and
    /// tau(k) = (A r, r) / (A r, A r), chosen anew at each step.
    /// </summary>
    public class AdaptiveExplicitSolvationMethod : TraceableIterationMethod
    {
        public override string MethodName
        {
            get { return "Adaptive Explicit Method"; }
        }

        protected override Func<Vector, Vector> PrepareStep(SLAE task)
        {
            return current =>
            {
                Vector residual = Residual(task, current);
                Vector product = task.Matrix.Multiply(residual);
                double denominator = product.Dot(product);
                // A zero residual leaves the answer as it is.
                if (denominator == 0)
                    return new Vector(current);
                return SimpleExplicitSolvationMethod.Move(current, residual, product.Dot(residual) / denominator);
            };
        }
    }
}
