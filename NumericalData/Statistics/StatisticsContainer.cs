using System;
using System.Collections.Generic;
using GraphEntities;

namespace NumericalData.Statistics
{
    /// <summary>
    /// The statistics of one method: for each diagnostic of its answers, a tuple of the
    /// diagnostic's name, its average per dimension and its variance per dimension.
    /// </summary>
    public class StatisticsContainer
    {
        private readonly List<Tuple<string, Points, Points>> _parameters;

        internal StatisticsContainer(string methodName, List<Tuple<string, Points, Points>> parameters)
        {
            MethodName = methodName;
            _parameters = parameters;
        }

        public string MethodName { get; private set; }

        public int NumberOfParameters
        {
            get { return _parameters.Count; }
        }

        public Tuple<string, Points, Points> this[int index]
        {
            get { return _parameters[index]; }
        }

        public static string GetPropNameFromStatTuple(Tuple<string, Points, Points> statTuple)
        {
            return statTuple.Item1;
        }

        public static Points GetAvgValuesFromStatTuple(Tuple<string, Points, Points> statTuple)
        {
            return statTuple.Item2;
        }

        public static Points GetDispValuesFromStatTuple(Tuple<string, Points, Points> statTuple)
        {
            return statTuple.Item3;
        }
    }
}
