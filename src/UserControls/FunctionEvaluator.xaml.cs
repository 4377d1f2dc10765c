/*
 * Turns typed expressions, or grids loaded from files, into ExpressionContainer objects over the
 * interval, point count and order held in dependency properties, and keeps a history of the valid
 * ones. Each history entry lives twice under one string key made from the container's GetHashCode:
 * once in the _history dictionary and once as a ListBoxItem in historyContainer whose Tag holds
 * that key, so the two must be updated together. Enter in the text box, the build button, a
 * history double-click and a grid load all go through Historiate, which registers or reselects an
 * entry and bolds it, and then through LoadExpressionInfo, which shows it and makes it current.
 * The build button raises ExpressionEvaluated with CurrentExpression, and HistoryUpdated is raised
 * only when an existing entry is reselected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

using NumericalData.Interpolation.Data;
using mu = info.lundin.math;


namespace WPFSolution.UserControls
{
    /// <summary>
    /// Interaction logic for FunctionEvaluator.xaml
    /// </summary>
    public partial class FunctionEvaluator : UserControl
    {
        /// <summary>
        /// ExpressionEvaluated is raised by the build button; HistoryUpdated is raised when an
        /// expression already in history is chosen again.
        /// </summary>
        public delegate void ExpressionEvaluatedDelegate(ExpressionContainer container);
        public delegate void HistoryElementUpdatedGelegate(ExpressionContainer updated);

        #region Properties
        public static readonly DependencyProperty IntervalStartProperty =
            DependencyProperty.Register("IntervalStart", typeof(double), typeof(FunctionEvaluator), 
                                        new PropertyMetadata(0.0));

        public static readonly DependencyProperty IntervalStopProperty =
            DependencyProperty.Register("IntervalStop", typeof(double), typeof(FunctionEvaluator), 
                                        new PropertyMetadata(0.0));

        public static readonly DependencyProperty PointsNumberProperty =
            DependencyProperty.Register("PointsNumber", typeof(int), typeof(FunctionEvaluator), 
                                        new PropertyMetadata(0));
        public static readonly DependencyProperty CurrentExpressionProperty =
            DependencyProperty.Register("CurrentExpression", typeof(ExpressionContainer), typeof(FunctionEvaluator),
                                        new PropertyMetadata(null));
        public static readonly DependencyProperty InterpolationOrderProperty =
            DependencyProperty.Register("InterpolationOrder", typeof(int), typeof(FunctionEvaluator),
                                        new PropertyMetadata(0));


        public double IntervalStart 
        {
            set { SetValue(IntervalStartProperty, value); }
            get { return (double)GetValue(IntervalStartProperty); }
        }

        public double IntervalStop
        {
            set { SetValue(IntervalStopProperty, value); }
            get { return (double)GetValue(IntervalStopProperty); }
        }

        public int PointsNumber
        {
            set { SetValue(PointsNumberProperty, value); }
            get { return (int)GetValue(PointsNumberProperty); }
        }

        /// <summary>
        /// The setter is private, so only this control changes which expression is current;
        /// LoadExpressionInfo and Historiate both assign it.
        /// </summary>
        public ExpressionContainer CurrentExpression
        {
            private set { SetValue(CurrentExpressionProperty, value); }
            get { return (ExpressionContainer)GetValue(CurrentExpressionProperty); }
        }

        public int InterpolationOrder
        {
            set { SetValue(InterpolationOrderProperty,value); }
            get { return (int)GetValue(InterpolationOrderProperty); }
        }


        #endregion

        #region Fields
        /// <summary>
        /// The keys are the GetHashCode strings that also tag the history list items; only
        /// containers that were valid when added are stored here.
        /// </summary>
        Dictionary<string, ExpressionContainer> _history = new Dictionary<string, ExpressionContainer>();
        #endregion

        #region Constructors
        public FunctionEvaluator()
        {
            InitializeComponent();
        }
        #endregion

        #region Events
        public event ExpressionEvaluatedDelegate ExpressionEvaluated;
        public event HistoryElementUpdatedGelegate HistoryUpdated;
        #endregion

        #region Private methods

        /// <summary>
        /// Invalid containers are ignored entirely, leaving history, highlighting and
        /// CurrentExpression unchanged.
        /// </summary>
        private void Historiate(ExpressionContainer exp)
        {
            if (exp.IsValid)
            {
                // Two containers whose GetHashCode gives the same number share one entry, so a
                // repeated expression reselects the old entry instead of adding a new one.
                ExpressionContainer existsInHistory = FindInHistory(exp.GetHashCode().ToString());

                // The old current item is unbolded first, so at most one item is bold after this
                // call.
                UnmarkPreviousExpression(CurrentExpression);

                if (existsInHistory == null)
                {
                    CreateNewHistoryItem(exp);
                    // A new item is already bold from CreateNewHistoryItem, so only reused entries
                    // need MarkExpression.
                    CurrentExpression = exp;
                }
                else
                {
                    MarkExpression(existsInHistory);
                    CurrentExpression = existsInHistory;
                    if (HistoryUpdated != null)
                        HistoryUpdated(existsInHistory);
                }
            }
        }

        /// <summary>
        /// Returns null when the key is absent; both Historiate and the double-click handler depend
        /// on that.
        /// </summary>
        private ExpressionContainer FindInHistory(string key)
        {
            return _history.Where(container => container.Key == key)
                           .Select(container => container.Value)
                           .FirstOrDefault();
        }

        /// <summary>
        /// Called only after FindInHistory returned null for this key, since Dictionary.Add would
        /// throw on a duplicate.
        /// </summary>
        private void CreateNewHistoryItem(ExpressionContainer exp)
        {
            string tag = exp.GetHashCode().ToString();
            _history.Add(tag, exp);

            // Item text, for example "sin(x) from: 0, to: 1, points: 50, order:3", uses the grid's
            // count as the point count.
            ListBoxItem history_item = new ListBoxItem()
            {
                Content = string.Format("{0} from: {1}, to: {2}, points: {3}, order:{4}",
                                        exp.Expression, exp.IntervalStart, exp.IntervalStop, exp.Grid.Count,exp.MethodOrder),
                Tag = tag,
                FontWeight = FontWeights.Bold
            };

            // Double-click reselects and reloads the entry.
            history_item.MouseDoubleClick += historyItem_MouseDoubleClick;
            historyContainer.Items.Add(history_item);
        }

        /// <summary>
        /// A null previous expression, as before the first one is made current, or an item not in
        /// the list is silently skipped.
        /// </summary>
        private void UnmarkPreviousExpression(ExpressionContainer prev)
        {
            if (prev != null)
            {
                ListBoxItem item = FindItemInHistoryBox(prev.GetHashCode().ToString());
                if (item == null) return;
                item.FontWeight = FontWeights.Normal;
            }
        }

        private void MarkExpression(ExpressionContainer exp)
        {
            if (exp != null)
            {
                ListBoxItem item = FindItemInHistoryBox(exp.GetHashCode().ToString());
                if (item == null) return;
                item.FontWeight = FontWeights.Bold;
            }
        }

        /// <summary>
        /// Every item in historyContainer is assumed to be a ListBoxItem with a non-null Tag, as
        /// CreateNewHistoryItem makes them.
        /// </summary>
        private ListBoxItem FindItemInHistoryBox(string key)
        {
            foreach(ListBoxItem item in historyContainer.Items)
            {
                if (item.Tag.ToString() == key) return item;
            }
            return null;
        }

        private void LoadExpressionInfo(ExpressionContainer exp)
        {
            // This resets the UltraBold weight that OperateExpression uses for error reports.
            resultTextBox.FontWeight = FontWeights.Normal;

            expressionTextBox.Text = exp.Expression;
            resultTextBox.Text = string.Format("Current Expression {0}\nInterval start: {1}\nInterval stop: {2}\nNumber Of Points: {3}\nMethod Order: {4}", 
                                               exp.Expression, exp.IntervalStart, exp.IntervalStop, exp.Grid.Count, exp.MethodOrder);

            // This repeats the assignment Historiate made, and it also makes a container current
            // when it reaches this method without Historiate having changed CurrentExpression.
            CurrentExpression = exp;
        }
        #endregion

        #region UI Events Delegates
        private void historyItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ListBoxItem source = (ListBoxItem)sender;
            string key = source.Tag.ToString();
            ExpressionContainer exp = FindInHistory(key);

            // The entry was valid when stored, so Historiate reselects it, raises HistoryUpdated
            // and moves the bold mark.
            Historiate(exp);
            LoadExpressionInfo(exp);
        }

        private void expressionTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                OperateExpression();
            }
        }

        /// <summary>
        /// A fresh container is built from the text and current settings first; only if it is
        /// invalid is an earlier container with the same text reused.
        /// </summary>
        private void OperateExpression()
        {
            ExpressionContainer exp;

            if (TryCreateExpressionFromText(out exp))
            {
            }
            else
            {
                // exp is passed by reference: on a match it is replaced by the stored container,
                // otherwise it stays the invalid fresh one.
                if (TryLoadFromTextBox(ref exp))
                {
                }
                else
                {
                    // With neither a valid fresh container nor a valid stored one, the status of
                    // exp is shown and CurrentExpression keeps its previous value.
                    resultTextBox.FontWeight = FontWeights.UltraBold;
                    resultTextBox.Text = string.Format("Expression: {0}\nStatus: {1}", exp.Expression, exp.Status);
                    return;
                }
            }

            Historiate(exp);
            LoadExpressionInfo(exp);
        }

        private bool TryLoadFromTextBox(ref ExpressionContainer expression)
        {
            string expressionText = expressionTextBox.Text;

            // The current expression comes before older entries with the same text, such as an
            // earlier grid loaded from a file of the same name.
            if (CurrentExpression != null && CurrentExpression.Expression == expressionText)
            {
                expression = CurrentExpression;
                return expression.IsValid;
            }

            foreach (KeyValuePair<string, ExpressionContainer> container in _history)
            {
                if (container.Value.Expression == expressionText)
                {
                    expression = container.Value;
                    return expression.IsValid;
                }
            }
            // Reached with no text match, this returns the validity of the container passed in,
            // which from OperateExpression is the invalid fresh one, so the result is false.
            return expression.IsValid;
        }

        private bool TryCreateExpressionFromText(out ExpressionContainer exp)
        {
            // Typed expressions always use "x" as their variable and take their interval, point
            // count and order from the dependency properties at the moment of the call.
            exp = new ExpressionContainer(expressionTextBox.Text, "x", IntervalStart, IntervalStop, PointsNumber, InterpolationOrder);
            return exp.IsValid;
        }

        public bool TryLoadExpressionFromGrid(EquidistantPointsGrid grid, string text, int methodOrder)
        {
            // The interval ends are the first and last grid X values, so the grid needs at least
            // one point.
            double start = grid.Values[0].X; 
            double stop = grid.Values[grid.Count - 1].X;
            
            ExpressionContainer container=new ExpressionContainer(text, "none", start, stop, grid, methodOrder);
            // The flag is set before the validity check and before the container enters history.
            container.LoadedFromFile = true;
            if (container.IsValid)
            {
                // An invalid container returns false without touching history or the display.
                Historiate(container);
                LoadExpressionInfo(container);
                // Also re-runs the text box entry, which LoadExpressionInfo has just filled with
                // the loaded text. A file name does not parse as an expression, so the entry finds
                // the loaded container, which is current, and keeps it.
                OperateExpression();
                return true;
            }
            else return false;
        }
        #endregion

        #region UserInput Events Delegates
        private void BuildGraphButton_Click(object sender, RoutedEventArgs e)
        {
            OperateExpression();
            // If the typed text failed, CurrentExpression is still the previous one, so the event
            // then carries that earlier expression.
            if (CurrentExpression != null)
            {
                if (ExpressionEvaluated != null)
                    ExpressionEvaluated(CurrentExpression);
            }

        }

     #endregion
    }
}
