// Stand-in for AvalonControlsLibrary's RangeSlider: keeps a selected range within a range; the
// selected ends bind both ways by default.
using System.Windows;
using System.Windows.Controls;

namespace AC.AvalonControlsLibrary.Controls
{
    public class RangeSlider : Control
    {
        public static readonly DependencyProperty RangeStartProperty =
            DependencyProperty.Register("RangeStart", typeof(long), typeof(RangeSlider), new PropertyMetadata(0L));
        public static readonly DependencyProperty RangeStopProperty =
            DependencyProperty.Register("RangeStop", typeof(long), typeof(RangeSlider), new PropertyMetadata(1L));
        /// <summary>
        /// No coerce or validation callback is registered, so this stub stores any selected end as
        /// given, even outside RangeStart to RangeStop or spanning less than MinRange; the
        /// library's slider keeps the selection within the range.
        /// </summary>
        public static readonly DependencyProperty RangeStartSelectedProperty =
            DependencyProperty.Register("RangeStartSelected", typeof(long), typeof(RangeSlider),
            new FrameworkPropertyMetadata(0L, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty RangeStopSelectedProperty =
            DependencyProperty.Register("RangeStopSelected", typeof(long), typeof(RangeSlider),
            new FrameworkPropertyMetadata(1L, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty MinRangeProperty =
            DependencyProperty.Register("MinRange", typeof(long), typeof(RangeSlider), new PropertyMetadata(0L));

        public long RangeStart
        {
            get { return (long)GetValue(RangeStartProperty); }
            set { SetValue(RangeStartProperty, value); }
        }

        public long RangeStop
        {
            get { return (long)GetValue(RangeStopProperty); }
            set { SetValue(RangeStopProperty, value); }
        }

        public long RangeStartSelected
        {
            get { return (long)GetValue(RangeStartSelectedProperty); }
            set { SetValue(RangeStartSelectedProperty, value); }
        }

        public long RangeStopSelected
        {
            get { return (long)GetValue(RangeStopSelectedProperty); }
            set { SetValue(RangeStopSelectedProperty, value); }
        }

        public long MinRange
        {
            get { return (long)GetValue(MinRangeProperty); }
            set { SetValue(MinRangeProperty, value); }
        }
    }
}
