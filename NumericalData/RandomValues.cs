using System;

namespace NumericalData
{
    /// <summary>
    /// Random matrix and vector elements around a given average.
    /// </summary>
    internal static class RandomValues
    {
        /// <summary>
        /// A value in (0, 2 * average]: never zero, so it can stand on a diagonal.
        /// </summary>
        public static double NonNegative(double average)
        {
            return (1.0 - Random.Shared.NextDouble()) * 2 * average;
        }

        /// <summary>
        /// A value of either sign in [-2 * average, 2 * average].
        /// </summary>
        public static double Signed(double average)
        {
            return (2 * Random.Shared.NextDouble() - 1) * 2 * average;
        }

        public static bool OneIn(int count)
        {
            return Random.Shared.Next(count) == 0;
        }
    }
}
