/*
 * A TabItem that raises a bubbling CloseTab routed event, with the tab as source, when the
 * PART_Close button in its template is clicked.
 */
using System.Windows;
using System.Windows.Controls;

namespace WPFSolution.UserControls
{
    class CloseableTabItem : TabItem
    {
        public static readonly RoutedEvent CloseTabEvent;

        static CloseableTabItem()
        {
            CloseTabEvent = EventManager.RegisterRoutedEvent("CloseTab", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CloseableTabItem));
            // Lets the template, and any PART_Close button in it, come from a style keyed by
            // CloseableTabItem rather than by TabItem.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(CloseableTabItem), new FrameworkPropertyMetadata(typeof(CloseableTabItem)));
        }

        public event RoutedEventHandler CloseTab
        {
            add { AddHandler(CloseTabEvent, value); }
            remove { RemoveHandler(CloseTabEvent, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            Button closeButton = GetTemplateChild("PART_Close") as Button;
            // Without a PART_Close button the tab still shows, but this class raises no CloseTab.
            if (closeButton != null)
                closeButton.Click += closeButton_Click;
        }

        private void closeButton_Click(object sender, RoutedEventArgs e)
        {
            RaiseEvent(new RoutedEventArgs(CloseTabEvent, this));
        }
    }
}
