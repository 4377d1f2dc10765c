using System.ComponentModel;
using NumericalData.DifferentialEquations.Data;

namespace NumericalData.DifferentialEquations.Methods
{
    /// <summary>
    /// Solves with a fixed step too, and adaptively: starting with the step h and choosing each
    /// next step so that the local error stays under epsilon; reports progress through the worker
    /// and returns null once it is asked to cancel.
    /// </summary>
    public interface IAdaptiveAsyncSolvable : IAsyncSolvable
    {
        ODEAnswer AsyncAdaptiveSolve(double h, BackgroundWorker worker, double epsilon);
    }
}
