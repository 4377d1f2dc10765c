using System;
using System.Linq;

namespace NumericalData
{
    /// <summary>
    /// A square matrix of doubles, stored by rows.
    /// </summary>
    public class SquareMatrix
    {
        private readonly double[][] _rows;

        public SquareMatrix()
            : this(new double[0][])
        {
        }

        /// <summary>
        /// Every row must be as long as there are rows.
        /// </summary>
        public SquareMatrix(double[][] rows)
        {
            if (rows.Any(row => row.Length != rows.Length))
                throw new ArgumentException("Matrix Is Not Square");
            _rows = rows.Select(row => (double[])row.Clone()).ToArray();
        }

        public SquareMatrix(SquareMatrix other)
            : this(other._rows)
        {
        }

        public double this[int i, int j]
        {
            get { return _rows[i][j]; }
            set { _rows[i][j] = value; }
        }

        public int Dimention
        {
            get { return _rows.Length; }
        }

        internal Vector Multiply(Vector vector)
        {
            var result = new double[Dimention];
            for (int i = 0; i < Dimention; i++)
            {
                double[] row = _rows[i];
                double sum = 0;
                for (int j = 0; j < row.Length; j++)
                    sum += row[j] * vector[j];
                result[i] = sum;
            }
            return new Vector(result);
        }

        /// <summary>
        /// The largest sum of absolute values over the rows.
        /// </summary>
        internal double RowSumNorm()
        {
            return _rows.Max(row => row.Sum(Math.Abs));
        }
    }
}
