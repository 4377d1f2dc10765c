/*
 * Turns the three completion callbacks of an asynchronous run into one blocking result for tests.
 * Each callback goes through Set, which counts the call and keeps only the first value. Wait
 * blocks on that value.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace NumericalData.Tests
{
    /// <summary>
    /// Collects the callbacks of an async run: Wait returns what the first one was given.
    /// </summary>
    internal class Outcome<T>
    {
        private readonly TaskCompletionSource<object> _first = new TaskCompletionSource<object>();
        private int _calls;

        public int Calls
        {
            get { return _calls; }
        }

        public void Done(T result)
        {
            Set(result);
        }

        public void Failed(Exception exc)
        {
            Set(exc);
        }

        public void Canceled(OperationCanceledException exc)
        {
            Set(exc);
        }

        public object Wait()
        {
            Assert.True(_first.Task.Wait(TimeSpan.FromSeconds(120)), "no callback was called");
            // The short pause gives any later, unexpected callback time to raise Calls before a
            // caller checks it.
            Thread.Sleep(50);
            return _first.Task.Result;
        }

        private void Set(object value)
        {
            Interlocked.Increment(ref _calls);
            // TrySetResult ignores later values, so the first callback wins while every call is
            // still counted.
            _first.TrySetResult(value);
        }
    }
}
