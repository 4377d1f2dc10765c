/*
 * Finds every concrete TraceableIterationMethod in the library's assembly by reflection, creates
 * one with its parameterless constructor, and keys it by its display name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NumericalData.SolvationMethods;
using NumericalData.SolvationMethods.Async;
using NumericalData.Systems;

namespace NumericalData.Reflection
{
    public static class SolvationMethodsReflection
    {
        /// <summary>
        /// A new instance of every non-abstract TraceableIterationMethod of this library, keyed by
        /// its display name.
        /// </summary>
        public static Dictionary<string, IAsyncSolvable<DiagnosticsAnswer>> GetAsyncableTraceableIterationMethodsDictionary()
        {
            // Activator needs a public parameterless constructor on each type, and two types with
            // the same MethodName make ToDictionary throw.
            return typeof(TraceableIterationMethod).Assembly.GetTypes()
                .Where(type => !type.IsAbstract && typeof(TraceableIterationMethod).IsAssignableFrom(type))
                .Select(type => (TraceableIterationMethod)Activator.CreateInstance(type))
                .ToDictionary(method => method.MethodName, method => (IAsyncSolvable<DiagnosticsAnswer>)method);
        }
    }
}
