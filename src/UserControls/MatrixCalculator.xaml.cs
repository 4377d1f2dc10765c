/*
 * Lets the user edit, generate or load a square linear system in a grid of text boxes, then hands
 * it to an asynchronous solver. The system exists only in the UI. MatrixTemplatePanel holds one
 * horizontal StackPanel of TextBoxes per row, and VectorTemplatePanel holds one TextBox per free
 * term, so the row count is the system's dimension. Filling rebuilds both panels from a generated
 * or file-loaded matrix. Resizing adds or trims cells at the bottom and right edges, and solving
 * reads every cell back, with unreadable text counting as zero. ChangeStatus sets StatusString and
 * IsBusy together: the empty string means ready, and any other text marks the control busy until a
 * solver callback resets it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WPFSolution.CommonOperations;
using NumericalData;
using NumericalData.SolvationMethods.Async;
using NumericalData.Systems;
using Vector = NumericalData.Vector;

namespace WPFSolution.UserControls
{
    /// <summary>
    /// Interaction logic for MatrixCalculator.xaml
    /// </summary>
    public partial class MatrixCalculator : UserControl
    {
        /// <summary>
        /// Registered as a dependency property so that bindings on StatusString are notified
        /// whenever ChangeStatus writes it. It starts as null until the constructor sets the ready
        /// text.
        /// </summary>
        public static readonly DependencyProperty StatusStringProperty =
            DependencyProperty.Register(
                "StatusString",
                typeof(string),
                typeof(MatrixCalculator),
                new PropertyMetadata(null));
        public string StatusString
        {
            get
            {
                return (string)GetValue(StatusStringProperty);
            }
            set
            {
                SetValue(StatusStringProperty, value);
            }
        }

        /// <summary>
        /// Defaults to false. In this class only ChangeStatus writes it, setting it true for every
        /// status text except the empty string.
        /// </summary>
        public static readonly DependencyProperty IsBusyProperty =
            DependencyProperty.Register(
                "IsBusy",
                typeof(bool),
                typeof(MatrixCalculator),
                new PropertyMetadata(false));
        public bool IsBusy
        {
            get
            {
                return (bool)GetValue(IsBusyProperty);
            }
            set
            {
                SetValue(IsBusyProperty, value);
            }
        }

        public MatrixCalculator()
        {
            // InitializeComponent must run first, because CreateEmptyCells reads DimsAmountSlider
            // and fills panels that the XAML creates.
            InitializeComponent();

            //Создание сетки
            CreateEmptyCells(GetCurrentMatrixDimention());
            
            //Задание статуса
            ChangeStatus("");
        }

        /// <summary>
        /// Сменить статус вычислений
        /// </summary>
        /// <param name="newStatus">Новый статус</param>
        private void ChangeStatus(string newStatus)
        {            
            // The empty string is the ready signal: it swaps in the ready message and clears
            // IsBusy. Any other text, for example "Filling Matrix", is shown as is and sets
            // IsBusy.
            if (newStatus == "")
            {
                StatusString = "Matrix Calculator Is Ready";
                IsBusy = false;
            }
            else
            {
                StatusString = newStatus;
                IsBusy = true;
            }
        }

        /// <summary>
        /// Создать ячейку матрицы и заполнить вычисление текста
        /// для нее с помощью его координат в матрице
        /// </summary>
        /// <param name="text">Новый текст ячейки системы</param>
        /// <param name="tag">Координаты</param>
        /// <returns></returns>
        private TextBox CreateCell(string text, string tag)
        {
            // The tag holds the cell's coordinates, "i,j" for matrix cells and "i" for vector
            // cells, and doubles as the tooltip. Values are later read by position in the panels,
            // not by tag.
            TextBox cell = new TextBox();

            cell.BorderThickness = new Thickness(2, 2, 2, 5);
            cell.Padding = new Thickness(5, 5, 5, 5);
            cell.Margin = new Thickness(10, 10, 10, 10);
            cell.Width = 60;
            cell.Tag = tag;
            cell.Text = text;
            cell.ToolTip = new ToolTip() { Content = tag };

            return cell;
        }

        /// <summary>
        /// Заполнить систему элементами в соответствии с параметрами
        /// </summary>
        /// <param name="matr">Исходная матрица</param>
        /// <param name="vec">Исходный вектор</param>
        /// <param name="dimention">Текущая размерность матрицы</param>        
        /// <param name="empty">Будет ли создана пустая матрица</param>
        private void FillSystem(SquareMatrix matr, Vector vec, int dimention, bool empty)
        {
            // When any named element is still null, nothing is drawn and the panels are left as
            // they are.
            if
                (
                    DimentionsNumberTextBox != null &&
                    MatrixTemplatePanel != null &&
                    VectorTemplatePanel != null
                )
            {
                // Both panels are emptied and rebuilt from scratch, so typed values are lost. A
                // dimention of 3 yields three rows of three matrix boxes plus three vector boxes.
                MatrixTemplatePanel.Children.Clear();
                VectorTemplatePanel.Children.Clear();

                System.GC.Collect();

                for (int i = 0; i < dimention; i++)
                {
                    StackPanel row = new StackPanel();
                    row.Orientation = Orientation.Horizontal;

                    for (int j = 0; j < dimention; j++)
                    {
                        // When empty is false, matr[i, j] and vec[i] are read for every index
                        // below dimention. Both objects must therefore be at least that large.
                        row.Children.Add
                            (CreateCell(empty ? "" : matr[i, j].ToString(), i + "," + j));
                    }

                    MatrixTemplatePanel.Children.Add(row);

                    VectorTemplatePanel.Children.Add
                        (CreateCell(empty ? "" : vec[i].ToString(), i.ToString()));
                }
            }
        }

        /// <summary>
        /// Создать пустые ячейки матрицы
        /// </summary>
        /// <param name="matrixDimention">Текущая размерность матрицы</param>
        private void CreateEmptyCells(int matrixDimention)
        {
            // Because empty is true, the default SquareMatrix and Vector passed here are never
            // indexed, whatever their size.
            FillSystem(new SquareMatrix(), new Vector(), matrixDimention, true);
        }

        /// <summary>
        /// Получить текущую размерность системы уравнений (их количество)
        /// </summary>
        /// <returns>Текущая размерность системы</returns>
        private int GetSystemDimention()
        {
            // Takes the row count as the dimension, which holds as long as every row keeps as many
            // cells as there are rows. Returns 0 before the panel exists.
            if (MatrixTemplatePanel != null)
            {
                return MatrixTemplatePanel.Children.Count;
            }

            return 0;
        }        

        /// <summary>
        /// Изменить размер системы
        /// </summary>
        /// <param name="newDimention">Новый размер системы</param>
        private void ResizeSystem(int newDimention)
        {
            if (MatrixTemplatePanel != null && VectorTemplatePanel != null)
            {
                // Growing goes to AddNewCells and anything else to RemoveOldCells. With equal
                // sizes the removal count is zero.
                int dim = GetSystemDimention();

                if (dim < newDimention)
                    AddNewCells(dim, newDimention);
                else
                    RemoveOldCells(dim, newDimention);
            }

            System.GC.Collect();
        }

        /// <summary>
        /// Удалить старые ячейки ячейки
        /// </summary>
        /// <param name="currentDim">Текущая размерность</param>
        /// <param name="newDimention">Новая размерность</param>       
        private void RemoveOldCells(int currentDim, int newDimention)
        {
            // Shrinking from 5 to 3 removes 5-3=2 items from index 3 in both panels, which drops
            // rows 3 and 4 and their vector cells.
            MatrixTemplatePanel.Children.RemoveRange(newDimention, currentDim - newDimention);
            VectorTemplatePanel.Children.RemoveRange(newDimention, currentDim - newDimention);

            // Each kept row then loses columns 3 and 4, leaving the upper-left 3 by 3 block with
            // its typed values.
            for (int i = 0; i < newDimention; i++)
            {
                StackPanel currentRow = (StackPanel)MatrixTemplatePanel.Children[i];
                currentRow.Children.RemoveRange(newDimention, currentDim - newDimention);
            }
        }

        /// <summary>
        /// Добавить новые ячейки в матрицу
        /// </summary>
        /// <param name="currentDim">Текущая размерность</param>
        /// <param name="newDimention">Новая размерность</param>        
        private void AddNewCells(int currentDim, int newDimention)
        {
            // Appends newDimention-currentDim full-width empty rows, numbered from currentDim,
            // each with a matching vector cell. Growing 2 to 4 adds rows 2 and 3 with four cells
            // each.
            for (int i = 0; i < newDimention - currentDim; i++)
            {
                StackPanel row = new StackPanel();
                row.Orientation = Orientation.Horizontal;

                for (int j = 0; j < newDimention; j++)
                {
                    row.Children.Add
                        (CreateCell("", (i + currentDim) + "," + j));
                }

                MatrixTemplatePanel.Children.Add(row);

                VectorTemplatePanel.Children.Add
                        (CreateCell("", (i + currentDim).ToString()));
            }

            // Widens only the original rows, adding columns currentDim to newDimention-1. In the
            // 2-to-4 example, rows 0 and 1 gain columns 2 and 3, so every row ends with four cells
            // and the old values stay.
            for (int i = 0; i < currentDim; i++)
            {
                StackPanel row = (StackPanel)MatrixTemplatePanel.Children[i];

                for (int j = currentDim; j < newDimention; j++)
                {
                    row.Children.Add
                        (CreateCell("", i + "," + j));
                }
            }
        }

        /// <summary>
        /// Получить значение из ячейки системы. Если ячейка составлена не из 
        /// цифр, то вернется значение 0.0
        /// </summary>
        /// <param name="cell">Ячейки системы. Ожидается текстовое поле</param>
        /// <returns>Значение ячейки</returns>
        private double GetCellValue(TextBox cell)
        {
            // TryParse leaves 0.0 in outvalue when the text is not a number, so empty or invalid
            // cells count as zero. Parsing uses the current culture's number format.
            if (cell != null)
            {
                double outvalue = 0.0;
                double.TryParse(cell.Text, out outvalue);
                return outvalue;
            }

            return 0.0;
        }

        /// <summary>
        /// Получить вектор из ячеек векторной панели
        /// </summary>
        /// <returns>Готовый вектор системы уравнений</returns>
        private Vector GetVectorFromCells()
        {
            List<double> vec = new List<double>();
            // Each child is cast to TextBox, so the panel is expected to hold only text boxes.
            // Their order gives the order of the vector components.
            foreach (TextBox textBox in VectorTemplatePanel.Children)
            {                
                vec.Add(GetCellValue(textBox));
            }

            return new Vector(vec.ToArray());
        }

        /// <summary>
        /// Получить матрицу из ячеек матричной панели
        /// </summary>
        /// <returns>Готовая матрица системы уравнений</returns>
        private SquareMatrix GetMatrixFromCells()
        {
            // Rows are read in panel order and cells in row order, so element (i, j) is the j-th
            // box of the i-th row panel.
            List<double[]> matr = new List<double[]>();

            foreach (StackPanel row in MatrixTemplatePanel.Children)
            {
                List<double> rowDouble = new List<double>();
                foreach (TextBox cell in row.Children)
                {
                    rowDouble.Add(GetCellValue(cell));
                }

                matr.Add(rowDouble.ToArray());
            }

            return new SquareMatrix(matr.ToArray());
        }

        /// <summary>
        /// Получить матрицу/систему из файла
        /// </summary>
        /// <param name="matr">Получаемая из файла матрица</param>
        /// <param name="vec">Получаемый из файла вектор</param>
        /// <param name="dimention">Размерность полученной матрицы</param>
        /// <returns>Удалось ли получить матрицу из файла и выполнить 
        /// все операции с ней успешно</returns>
        private bool GetSystemFromFile(ref SquareMatrix matr, ref Vector vec, ref int dimention)
        {
            // The using block disposes the WinForms dialog on every return path, including the
            // error and cancel paths.
            using (System.Windows.Forms.OpenFileDialog openSystemOption = new System.Windows.Forms.OpenFileDialog())
            {
                openSystemOption.AutoUpgradeEnabled = true;
                openSystemOption.CheckFileExists = true;
                openSystemOption.CheckPathExists = true;
                openSystemOption.Title = "Load File With System";
                openSystemOption.DefaultExt = ".txt, .csv";
                openSystemOption.Filter = "Text files|*.txt";

                // ShowDialog blocks until the dialog closes, and only OK leads to loading.
                System.Windows.Forms.DialogResult opennedFile = openSystemOption.ShowDialog();
                if (opennedFile == System.Windows.Forms.DialogResult.OK)
                {
                    try
                    {
                        //Получаем матрицу
                        FileOperations.LoadMatrixAndVectorFromFile(openSystemOption.FileName, ref matr, ref vec);
                        // LoadMatrixAndVectorFromFile fills matr and vec through ref. The
                        // dimension comes from the loaded matrix, so the caller's FillSystem
                        // builds the grid to the file's size.
                        dimention = matr.Dimention;

                        //ВНИМАНИЕ! измяняем значение SilderValue после полного создания матрицы,
                        //т.к для создания матрицы используется свойство SliderValue
                        DimsAmountSlider.Value = matr.Dimention;

                        // Setting the slider in code does not raise PreviewMouseUp, so the grid is
                        // not resized here. The caller rebuilds it with the returned dimention.
                        return true;//Все прошло условно успешно
                    }
                    catch (Exception exc)
                    {
                        // Any exception from loading or from setting the slider is shown and
                        // reported as false. The caller then resets the status and returns before
                        // touching the cells.
                        MessageBox.Show(
                            "Operation failed:\n" + exc.Message,
                            "An error occurred!",
                            MessageBoxButton.OK,
                            MessageBoxImage.Error);

                        return false;//При операциях возникла ошибка, нужно прервать выполнение
                    }
                }

                //Пользователь передумал открывать файл и нажал cancel
                return false;//Мы не сможем заполнить матрицу из файла, т.к пользователь выбрал cancel.
                             //Для решения выполнения прерываем его дальнейшее выполнение
            }
        }

        /// <summary>
        /// Получить из области Дополнительных Опций значение
        /// среднего элемента матрицы при генерации
        /// </summary>        
        /// <returns>Полученное значение</returns>
        private double GetAverageMatrixElementValue()
        {
            // GUIManipulator reads a double from the text box using the three numbers given here.
            // The LostFocus handler writes the result back, so the box shows the value actually
            // used.
            return GUIManipulator.GetDoubleValue(
                AverageMatrixElementValueTextBox,
                10,
                10000,
                0.1);
        }
        
        /// <summary>
        /// Получить значения точности из формы
        /// </summary>
        /// <returns>Полученное значение</returns>
        private double GetAccuracy()
        {
            return GUIManipulator.GetDoubleValue(AccuracyTextBox, 0.001, 0.01, 0.000001);
        }

        /// <summary>
        /// Получить количество максимально допустимых итераций из формы
        /// </summary>
        /// <returns>Полученное значение</returns>
        private int GetMaximumIterations()
        {
            return GUIManipulator.GetIntValue(MaximumIterationsTextBox, 10000, 100000, 1000);
        }

        //Получить текущую размерность системы из слайдера
        private int GetCurrentMatrixDimention()
        {
            // Returns 3 while the slider is not yet assigned. Otherwise the int cast truncates the
            // slider value, so 4.7 gives 4.
            if (DimsAmountSlider != null)
                return (int)(DimsAmountSlider.Value);

            return 3;
        }

        //ОБРАБОТЧИКИ СОБЫТИЙ ЭЛЕМЕНТОВ УПРАВЛЕНИЯ
        private void DimsAmountSlider_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // The grid follows the slider on mouse release rather than on every value change. With
            // SaveElementsCheckBox checked, ResizeSystem keeps existing values; otherwise every
            // cell is rebuilt empty.
            if (DimsAmountSlider != null)
            {
                if (!SaveElementsCheckBox.IsChecked.Value)//Решаем, сохранять ли измененные пользователем ячейки
                    CreateEmptyCells(GetCurrentMatrixDimention());
                else
                    ResizeSystem(GetCurrentMatrixDimention());
            }
        }

        /// <summary>
        /// Rewriting the text with the parsed value replaces whatever the user typed with the
        /// number the generators will receive.
        /// </summary>
        private void AverageMatrixElementValueTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (AverageMatrixElementValueTextBox != null)
            {
                AverageMatrixElementValueTextBox.Text = GetAverageMatrixElementValue().ToString();
            }
        }
        
        /// <summary>
        /// Same rewrite for the accuracy value passed to the solver.
        /// </summary>
        private void AccuracyTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (AccuracyTextBox != null)
            {
                AccuracyTextBox.Text = GetAccuracy().ToString();
            }
        }

        /// <summary>
        /// Same rewrite for the iteration limit passed to the solver.
        /// </summary>
        private void MaximumIterationsTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (MaximumIterationsTextBox != null)
            {
                MaximumIterationsTextBox.Text = GetMaximumIterations().ToString();
            }
        }
        
        private void MatrixFillButton_Click(object sender, RoutedEventArgs e)
        {
            if (MatrixFillButton != null && FillMethodComboBox != null)
            {
                ChangeStatus("Filling Matrix");

                // The selected item is cast to ListBoxItem and matched by Name. The combo box
                // entries must be ListBoxItems whose Names equal these case labels.
                ListBoxItem fillMethod = (ListBoxItem)FillMethodComboBox.SelectedItem;
                int dimention = GetCurrentMatrixDimention();
                double averageMatrixElementValue = GetAverageMatrixElementValue();

                // The free-term vector is generated for every fill method. In the file case,
                // GetSystemFromFile replaces it through ref.
                Vector vecOfFreeTerms = Vector.Generate(dimention, averageMatrixElementValue);
                SquareMatrix matr = null;
                switch (fillMethod.Name)
                {
                    case "DiagonalDominanceFiller":
                        matr = NumericalData.MatrixGenerators<SquareMatrix>.GenerateMatrixWithDiagonalDominance
                                                    (dimention, averageMatrixElementValue);
                        break;

                    case "IdentityFiller":
                        matr = NumericalData.MatrixGenerators<SquareMatrix>.IdentityMatrix(dimention);
                        break;

                    case "SimpleFiller":
                        matr = NumericalData.MatrixGenerators<SquareMatrix>.GenerateSimpleMatrix
                                                    (dimention, averageMatrixElementValue);
                        break;

                    case "ZeroEnterFiller":
                        matr = NumericalData.MatrixGenerators<SquareMatrix>.GenerateZeroEnterMatrix
                                                    (dimention, averageMatrixElementValue);
                        break;

                    case "DiagonalZeroEnterFiller":
                        matr = NumericalData.MatrixGenerators<SquareMatrix>.GenerateZeroEnterOnDiagonalMatrix
                                                    (dimention, averageMatrixElementValue);
                        break;

                    case "DiagonalFiller":
                        matr = NumericalData.MatrixGenerators<SquareMatrix>.GenerateDiagonalMatrix
                                                    (dimention, averageMatrixElementValue);    
                        break;

                    case "LinearFreeFiller":
                        matr = NumericalData.MatrixGenerators<SquareMatrix>.GenerateLinearFreeMatrix
                                                    (dimention, averageMatrixElementValue);
                        break;

                    case "PositiveDefinedFiller":
                        matr = NumericalData.MatrixGenerators<SquareMatrix>.GeneratePositiveDefinedMatrix
                                                    (dimention, averageMatrixElementValue);
                        break;

                    case "DiagonalDominateFiller":
                        matr = NumericalData.MatrixGenerators<SquareMatrix>.GenerateDiagonalDominateMatrix
                                                    (dimention, averageMatrixElementValue);
                        break;

                    case "PositiveDiagonalFiller":
                        matr = NumericalData.MatrixGenerators<SquareMatrix>.GeneratePositiveDiagonalMatrix
                                                    (dimention, averageMatrixElementValue);
                        break;

                    case "ImplicitDiagonalDominanceFiller":
                        matr = NumericalData.MatrixGenerators<SquareMatrix>.GenerateMatrixWithImplicitDiagonalDominance
                                                    (dimention, averageMatrixElementValue);
                        break;

                    case "FileContentFiller":
                        // If the user cancels or loading fails, the status returns to ready and
                        // the method exits before FillSystem, leaving the current cells unchanged.
                        if (!GetSystemFromFile(ref matr, ref vecOfFreeTerms, ref dimention))
                        {
                            ChangeStatus("");
                            return;
                        }

                        break;
                }

                // Rebuilds the grid with dimention rows, which in the file case is the loaded
                // matrix's size rather than the slider's earlier value.
                FillSystem(matr, vecOfFreeTerms, dimention, false);
                ChangeStatus("");
            }        
        }
        
        private void SolveButton_Click(object sender, RoutedEventArgs e)
        {
            // The system is read from the cells at click time, with empty or non-numeric cells
            // entering it as zeros.
            SquareMatrix matr = new SquareMatrix(GetMatrixFromCells());
            Vector vector = new Vector(GetVectorFromCells());

            SLAE task = new SLAE(matr, vector);

            int maximumIterationsCount = GetMaximumIterations();
            bool StartVectorZero = StartVectorIsZeroCheckBox.IsChecked ?? false;

            // AsyncSolve receives three callbacks: one for the answer, one for a failure and one
            // for cancellation. Each resets the status to ready.
            IAsyncSolvable<DiagnosticsAnswer> solveMethod = MethodsComboBox.SelectedMethod;

            // With no method selected nothing starts and the status stays ready.
            if (solveMethod != null)
            {
                solveMethod.AsyncSolve(task,
                                       GetAccuracy(),
                                       StartVectorZero,
                                       maximumIterationsCount,
                                       AnswerObtained,
                                       AnswerObtainingException,
                                       CalculationCanceled);

                ChangeStatus("Calculating Result");
            }
        }

        /// <summary>
        /// The answer panel is shown only after a successful result, so it always reflects the last
        /// system that was solved.
        /// </summary>
        private void AnswerObtained(DiagnosticsAnswer ans)
        {
            ChangeStatus("");

            AnswerGroupBox.SetAnswer(ans, true);
            AnswerGroupBox.Visibility = Visibility.Visible;
        }

        private void AnswerObtainingException(Exception exc)
        {
            ChangeStatus("");

            // Hiding the panel keeps an earlier answer from appearing beside a system that failed.
            AnswerGroupBox.Visibility = Visibility.Hidden;
            MessageBox.Show("Requested Matrix Can't Be Solved Using Selected Method!\nTry Another Fill Method",
                            "An error occurred!", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        /// <summary>
        /// A canceled calculation leaves the status ready again.
        /// </summary>
        private void CalculationCanceled(OperationCanceledException exc)
        {
            ChangeStatus("");
        }
    }
}
