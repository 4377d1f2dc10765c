namespace NumericalData.Systems
{
    /// <summary>
    /// The answer of an iterative solver with its diagnostics. Every numeric property is a
    /// diagnostic: the answer panel lists them and the statistics chart them.
    /// </summary>
    public class DiagnosticsAnswer
    {
        public DiagnosticsAnswer(Vector answerVector, int iterationsCount, long elapsedMilliseconds, double residualNorm)
        {
            AnswerVector = answerVector;
            IterationsCount = iterationsCount;
            ElapsedMilliseconds = elapsedMilliseconds;
            ResidualNorm = residualNorm;
        }

        public Vector AnswerVector { get; private set; }

        public int IterationsCount { get; private set; }

        public long ElapsedMilliseconds { get; private set; }

        /// <summary>
        /// ||A x - b|| for the answer x.
        /// </summary>
        public double ResidualNorm { get; private set; }
    }
}
