// Stand-in for WPFToolkit.Extended's WatermarkTextBox: a TextBox that keeps its watermark.
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Windows.Controls
{
    public class WatermarkTextBox : TextBox
    {
        public static readonly DependencyProperty WatermarkProperty =
            DependencyProperty.Register("Watermark", typeof(object), typeof(WatermarkTextBox));

        /// <summary>
        /// Only stored here; the library's box shows it while the text is empty.
        /// </summary>
        public object Watermark
        {
            get { return GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }
    }
}
