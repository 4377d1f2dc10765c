/*
 * Holds its own copy of the elements, so later changes to the caller's array don't reach it, and
 * writes through the indexer change only that copy. Norm, DistanceTo and Dot are Euclidean.
 */
using System;
using System.Linq;

namespace NumericalData
{
    /// <summary>
    /// A column vector of doubles.
    /// </summary>
    public class Vector
    {
        private readonly double[] _elements;

        public Vector()
            : this(new double[0])
        {
        }

        public Vector(double[] elements)
        {
            // Array.Clone of a double array copies the values, so the copy constructor also gives
            // an independent vector.
            _elements = (double[])elements.Clone();
        }

        public Vector(Vector other)
            : this(other._elements)
        {
        }

        public double this[int index]
        {
            get { return _elements[index]; }
            set { _elements[index] = value; }
        }

        public int Length
        {
            get { return _elements.Length; }
        }

        /// <summary>
        /// A vector of random elements in [0, 2 * average].
        /// </summary>
        public static Vector Generate(int dimention, double average)
        {
            var elements = new double[dimention];
            for (int i = 0; i < dimention; i++)
                elements[i] = RandomValues.NonNegative(average);
            return new Vector(elements);
        }

        internal double Norm()
        {
            return Math.Sqrt(Dot(this));
        }

        internal double DistanceTo(Vector other)
        {
            double sum = 0;
            // Runs over this vector's length, so other must be at least as long; (0, 0) to (3, 4)
            // gives 5.
            for (int i = 0; i < Length; i++)
                sum += (_elements[i] - other[i]) * (_elements[i] - other[i]);
            return Math.Sqrt(sum);
        }

        internal double Dot(Vector other)
        {
            double sum = 0;
            for (int i = 0; i < Length; i++)
                sum += _elements[i] * other[i];
            return sum;
        }

        internal bool IsFinite()
        {
            // True for an empty vector; false when any element is NaN or infinite.
            return _elements.All(double.IsFinite);
        }
    }
}
