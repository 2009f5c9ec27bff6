using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Torravan.Desktop.WPFCommon.Controls
{
    /// <summary>
    /// Text box for a search string: Enter raises Search, Escape raises Clear.
    /// </summary>
    public class SearchTextBox : TextBox
    {
        public static readonly RoutedEvent SearchEvent = EventManager.RegisterRoutedEvent("Search", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SearchTextBox));
        public static readonly RoutedEvent ClearEvent = EventManager.RegisterRoutedEvent("Clear", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SearchTextBox));
        public static readonly DependencyProperty LabelTextProperty = DependencyProperty.Register("LabelText", typeof(string), typeof(SearchTextBox));

        /// <summary>
        /// The watermark text the box's style shows while it is empty.
        /// </summary>
        public string LabelText
        {
            get { return (string)GetValue(LabelTextProperty); }
            set { SetValue(LabelTextProperty, value); }
        }

        /// <summary>
        /// False while the box shows the text of a search already made: Enter then clears it, as
        /// Escape does, and the box is back in its search state.
        /// </summary>
        public bool RegularStateSearch { get; set; } = true;

        public event RoutedEventHandler Search
        {
            add { AddHandler(SearchEvent, value); }
            remove { RemoveHandler(SearchEvent, value); }
        }

        public event RoutedEventHandler Clear
        {
            add { AddHandler(ClearEvent, value); }
            remove { RemoveHandler(ClearEvent, value); }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Escape)
            {
                bool search = e.Key == Key.Enter && RegularStateSearch;
                if (!search) RegularStateSearch = true;
                RaiseEvent(new RoutedEventArgs(search ? SearchEvent : ClearEvent, this));
                e.Handled = true;
                return;
            }
            base.OnKeyDown(e);
        }
    }
}
