using System;
using System.Threading;
using NumericalData.Systems;

namespace NumericalData.SolvationMethods.Async
{
    /// <summary>
    /// A solver that runs off the calling thread and calls exactly one of the callbacks, on the
    /// SynchronizationContext current at the call, or on the worker where there was none.
    /// </summary>
    public interface IAsyncSolvable<T>
    {
        CancellationTokenSource AsyncSolve(SLAE task, double accuracy, bool startVectorIsZero, int maxIterations,
            Action<T> answerObtained, Action<Exception> failed, Action<OperationCanceledException> canceled);
    }
}
