/*
 * Holds a system of right-part expressions with its start values and interval, and compiles the
 * expressions into the function f(t, y) that the solvers call. The constructor stores its inputs,
 * then Validate runs the cheap checks before one trial evaluation of f, so parse errors and
 * non-finite values also surface as StateMessage. SystemIsValid is true exactly when that message
 * is empty.
 */
using System;
using System.Collections.Generic;
using info.lundin.math;

namespace NumericalData.DifferentialEquations.Data
{
    /// <summary>
    /// The Cauchy problem y' = f(t, y), y(t0) = y0 on [t0, stop]: the right parts are expressions in
    /// t and y1..yn. A constructor never throws for bad input: SystemIsValid is then false, and
    /// StateMessage says why, naming the equation.
    /// </summary>
    public class CauchyProblemContainer
    {
        public CauchyProblemContainer(List<string> rightParts, List<double> initialValues, double timeIntervalStart, double timeIntervalStop)
        {
            Expressions = rightParts;
            InitialValues = initialValues;
            TimeIntervalStart = timeIntervalStart;
            TimeIntervalStop = timeIntervalStop;
            StateMessage = Validate();
            SystemIsValid = StateMessage == "";
        }

        public List<string> Expressions { get; private set; }

        public List<double> InitialValues { get; private set; }

        public double TimeIntervalStart { get; private set; }

        public double TimeIntervalStop { get; private set; }

        public int Dimensionality
        {
            get { return Expressions.Count; }
        }

        public bool IsAdaptive { get; set; }

        public bool SystemIsValid { get; private set; }

        public string StateMessage { get; private set; }

        /// <summary>
        /// Returns f(t, y), evaluated with a parser of its own. An equation that does not parse or
        /// whose value is not finite throws, naming the equation.
        /// </summary>
        internal Func<double, double[], double[]> CreateRightParts()
        {
            // The parser is created once and reused by every call of the returned function, which
            // overwrites t and y1..yn before it evaluates each expression.
            var parser = new ExpressionParser();
            parser.Values.Add("t", 0.0);
            for (int i = 0; i < Dimensionality; i++)
                parser.Values.Add(VariableName(i), 0.0);

            return (t, y) =>
            {
                parser.Values["t"].SetValue(t);
                for (int i = 0; i < Dimensionality; i++)
                    parser.Values[VariableName(i)].SetValue(y[i]);

                var result = new double[Dimensionality];
                for (int i = 0; i < Dimensionality; i++)
                {
                    try
                    {
                        result[i] = parser.Parse(Expressions[i]);
                    }
                    catch (Exception exc)
                    {
                        // A parse failure is rewrapped with its equation, as in "y2' =
                        // <expression>: <parser message>", which Validate then passes on as
                        // StateMessage.
                        throw new ArgumentException(string.Format("{0}' = {1}: {2}", VariableName(i), Expressions[i], exc.Message), exc);
                    }
                    if (!double.IsFinite(result[i]))
                        throw new ArithmeticException(string.Format("{0}' = {1} Is Not Finite At t = {2}", VariableName(i), Expressions[i], t));
                }
                return result;
            };
        }

        /// <summary>
        /// Index 0 maps to y1, so variable names are 1-based while the arrays are 0-based.
        /// </summary>
        internal static string VariableName(int index)
        {
            return "y" + (index + 1);
        }

        private string Validate()
        {
            // The count check must come first, because the trial evaluation below indexes y by
            // equation and would fail on a shorter start vector. With no equations and no start
            // values every check passes, and the system counts as valid.
            if (InitialValues.Count != Expressions.Count)
                return string.Format("{0} Right Parts But {1} Start Values", Expressions.Count, InitialValues.Count);
            if (TimeIntervalStart >= TimeIntervalStop)
                return "Interval Start Must Be Less Than Interval Stop";
            for (int i = 0; i < Dimensionality; i++)
                if (string.IsNullOrWhiteSpace(Expressions[i]))
                    return string.Format("Right Part Of {0}' Is Empty", VariableName(i));
            try
            {
                // One evaluation at (t0, y0) finds unparsable expressions and values that are not
                // finite at the start. An expression may still fail later, at another t or y.
                CreateRightParts()(TimeIntervalStart, InitialValues.ToArray());
            }
            catch (Exception exc)
            {
                return exc.Message;
            }
            return "";
        }
    }
}
