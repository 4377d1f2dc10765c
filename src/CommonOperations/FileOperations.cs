/*
 * Reads a square matrix and a matching vector from a text file into the library's SquareMatrix and
 * Vector types. LoadMatrixAndVectorFromFile opens the file and lets ReadMatrixFromFile consume the
 * matrix rows. It then skips one line and lets ReadVectorFromFile read a single line. Both readers
 * split fields on space, tab or semicolon and share ParseStringToDouble and its number style.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using NumericalData;

namespace WPFSolution.CommonOperations
{
    public class FileOperations
    {
        /// <summary>
        /// Accepts a decimal point, an exponent, a leading sign and parentheses, so "(2)" reads as
        /// -2. Surrounding spaces and group separators are rejected, and the decimal separator
        /// follows the current culture.
        /// </summary>
        private static NumberStyles DoubleStyle = NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent | NumberStyles.AllowLeadingSign | NumberStyles.AllowParentheses;

        /// <summary>
        /// matr and vec are assigned only after both parts parse and the lengths match, so any
        /// exception leaves the caller's objects unchanged.
        /// </summary>
        public static void LoadMatrixAndVectorFromFile(string path, ref SquareMatrix matr, ref Vector vec)
        {
            using (var reader = File.OpenText(path))
            {
                var separators = new string[] { " ", "\t", ";" };
                int matrDim = 0;
                int vecDim = 0;

                double[][] matrStorage = ReadMatrixFromFile(reader, separators , out matrDim);
                // The line between the matrix and the vector is discarded whatever it holds.
                reader.ReadLine();
                double[] vectorStorate = ReadVectorFromFile(reader, separators, out vecDim);
                if (vecDim != matrDim)
                    throw new Exception("Objects Have Different Dimentions");

                matr = new SquareMatrix(matrStorage);
                vec = new Vector(vectorStorate);
            }
        }

        private static double[][] ReadMatrixFromFile(TextReader stream, string[] separators, out int dimention)
        {
            var line = stream.ReadLine();
            // StringSplitOptions.None keeps empty fields, so "1  2" with two spaces gives "1", ""
            // and "2", and the empty field makes double.Parse throw. The first row's field count,
            // e.g. 3 for "1;2;3", fixes the dimension and the number of rows that follow.
            var strElements = line.Split(separators, StringSplitOptions.None);
            dimention = strElements.Length;
            var matrixElementsList = new List<double[]>(dimention);
            var rawElements = new List<double>(dimention);

            foreach (var strElement in strElements)
                rawElements.Add(ParseStringToDouble(strElement));

            matrixElementsList.Add(rawElements.ToArray());

            for (int index = 1; index < dimention; index++)
            {
                strElements = stream.ReadLine().Split(separators, StringSplitOptions.None);
                if (strElements.Length != dimention)
                    throw new Exception("Objects Have Different Dimentions");
                rawElements = new List<double>(dimention);
                foreach (var strElement in strElements)
                    rawElements.Add(ParseStringToDouble(strElement));
                matrixElementsList.Add(rawElements.ToArray());
            }

            return matrixElementsList.ToArray();
        }

        private static double[] ReadVectorFromFile(TextReader stream, string[] separators, out int dimention)
        {
            var line = stream.ReadLine();
            var strElements = line.Split(separators, StringSplitOptions.None);
            dimention = strElements.Length;
            var vectorElementsList = new List<double>(dimention);

            foreach (var strElement in strElements)
                vectorElementsList.Add(ParseStringToDouble(strElement));

            return vectorElementsList.ToArray();
        }

        private static double ParseStringToDouble(string input)
        {
            return double.Parse(input, DoubleStyle);
        }
    }
}
