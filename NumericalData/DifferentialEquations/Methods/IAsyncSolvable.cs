using System.ComponentModel;
using NumericalData.DifferentialEquations.Data;

namespace NumericalData.DifferentialEquations.Methods
{
    /// <summary>
    /// Solves with the fixed step h, reporting progress through the worker, and returns null once
    /// the worker is asked to cancel.
    /// </summary>
    public interface IAsyncSolvable
    {
        ODEAnswer AsyncSolve(double h, BackgroundWorker worker);
    }
}
