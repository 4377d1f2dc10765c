/*
 * Builds a StirlingFunction, which reads the container's grid and order when constructed.
 */
namespace NumericalData.Interpolation.Data.Methods
{
    public class StirlingMethod : InterpolationMethod
    {
        public override InterpolatedFunction ExecuteFunction(ExpressionContainer container)
        {
            return new StirlingFunction(container);
        }
    }
}
