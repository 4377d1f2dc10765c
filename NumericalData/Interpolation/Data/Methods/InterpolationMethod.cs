/*
 * Builds an interpolated function from the nodes of a container.
 */
namespace NumericalData.Interpolation.Data.Methods
{
    public abstract class InterpolationMethod
    {
        public abstract InterpolatedFunction ExecuteFunction(ExpressionContainer container);
    }
}
