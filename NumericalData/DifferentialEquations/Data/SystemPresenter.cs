using System.Collections.Generic;
using System.Linq;

namespace NumericalData.DifferentialEquations.Data
{
    /// <summary>
    /// The lines that show a Cauchy problem: each equation with its start value.
    /// </summary>
    public class SystemPresenter
    {
        public SystemPresenter(CauchyProblemContainer container)
        {
            Equations = Enumerable.Range(0, container.Dimensionality)
                .Select(i => string.Format("{0}' = {1},   {0}(t0) = {2}",
                    CauchyProblemContainer.VariableName(i), container.Expressions[i], container.InitialValues[i]))
                .ToList();
        }

        public List<string> Equations { get; private set; }
    }
}
