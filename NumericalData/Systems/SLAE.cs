/*
 * Pairs a square matrix with its free terms, and the constructor rejects them unless their lengths
 * match.
 */
using System;

namespace NumericalData.Systems
{
    /// <summary>
    /// A system of linear algebraic equations A x = b.
    /// </summary>
    public class SLAE
    {
        public SLAE(SquareMatrix matrix, Vector freeTerms)
        {
            // A 3 by 3 matrix with a 2-element vector throws ArgumentException.
            if (matrix.Dimention != freeTerms.Length)
                throw new ArgumentException("Objects Have Different Dimentions");
            Matrix = matrix;
            FreeTerms = freeTerms;
        }

        public SquareMatrix Matrix { get; private set; }

        public Vector FreeTerms { get; private set; }

        public int Dimention
        {
            get { return Matrix.Dimention; }
        }
    }
}
