using System;
using System.Threading;
using System.Threading.Tasks;

namespace NumericalData
{
    /// <summary>
    /// The async contract of the library: the work runs off the calling thread, and exactly one of
    /// done, failed or canceled is called, on the SynchronizationContext current at the call, or on
    /// the worker where there was none. Cancelling the returned source ends the run through
    /// canceled.
    /// </summary>
    internal static class AsyncOperation
    {
        public static CancellationTokenSource Run<T>(Func<CancellationToken, T> work, Action<T> done,
            Action<Exception> failed, Action<OperationCanceledException> canceled)
        {
            var source = new CancellationTokenSource();
            CancellationToken token = source.Token;
            SynchronizationContext context = SynchronizationContext.Current;

            Task.Run(() =>
            {
                Action callback;
                try
                {
                    T result = work(token);
                    token.ThrowIfCancellationRequested();
                    callback = () => done(result);
                }
                catch (OperationCanceledException exc)
                {
                    callback = () => canceled(exc);
                }
                catch (Exception exc)
                {
                    callback = () => failed(exc);
                }

                if (context != null)
                    context.Post(state => callback(), null);
                else
                    callback();
            });

            return source;
        }
    }
}
