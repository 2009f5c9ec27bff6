using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Timers;
using System.Windows.Threading;

namespace Torravan.Desktop.WPFCommon.Controls
{
    /// <summary>
    ///  AutoCompleteTextBox
    /// </summary>
    public partial class AutoCompleteTextBox : UserControl
    {
        /// <summary>
        /// Dependendency property for the Text field.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
           DependencyProperty.Register("Text", typeof(string), typeof(AutoCompleteTextBox),
                                      new PropertyMetadata(OnTextHasChangedCallback));
          

        /// <summary>
        /// Runs for every change of Text, including changes from the inner TextBox binding and from
        /// picking a suggestion.
        /// </summary>
        private static void OnTextHasChangedCallback(DependencyObject element, DependencyPropertyChangedEventArgs args)
        {
            if (element != null)
            {
                AutoCompleteTextBox _Elem = element as AutoCompleteTextBox;
                if (_Elem != null)
                {
                    _Elem.insertText = true;
                }
            }
        }
        
 
   
        /// <summary>
        /// Dependency property for the DelayTime.
        /// </summary>
        public static readonly DependencyProperty DelayTimeProperty =
           DependencyProperty.Register("DelayTime", typeof(int), typeof(AutoCompleteTextBox));

        /// <summary>
        /// Dependency property for the Threshold.
        /// </summary>
        public static readonly DependencyProperty ThresholdProperty =
           DependencyProperty.Register("Threshold", typeof(int), typeof(AutoCompleteTextBox));

        /// <summary>
        /// Dependency property for the AutoCompleteProvider.
        /// </summary>
        public static readonly DependencyProperty AutoCompleteProviderProperty =
           DependencyProperty.Register("AutoCompleteProvider", typeof(IAutoCompleteProvider), typeof(AutoCompleteTextBox));

        /// <summary>
        /// Lets TextChanged be queued on the dispatcher from the timer thread.
        /// </summary>
        private delegate void TextChangedCallback();

        private ObservableCollection<object> autoCompletionList;

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a pool thread, not on the UI thread.
        /// </summary>
        private Timer keypressTimer;
        private bool insertText;
        private bool rightRow;

        public AutoCompleteTextBox()
        {
            InitializeComponent();
           
            autoCompletionList = new ObservableCollection<object>();

            // Default of 2 characters before any lookup. A value set in markup is applied after
            // the constructor and replaces it.
            Threshold = 2;

            keypressTimer = new Timer();
            keypressTimer.Elapsed +=
                new System.Timers.ElapsedEventHandler(OnTimedEvent);

            textBox.TextChanged += new TextChangedEventHandler(textBox_TextChanged);
            textBox.KeyUp += new KeyEventHandler(textBox_KeyUp);
            comboBox.SelectionChanged += new SelectionChangedEventHandler(comboBox_SelectionChanged);
            // bind the itemsource to the auto complete list
            comboBox.ItemsSource = autoCompletionList;
            
        }

        /// <summary>
        /// Gets or sets the text content.
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

      

        /// <summary>
        /// Gets or sets the delay time before autocomplete requeste are sent.
        /// </summary>
        public int DelayTime
        {
            get { return (int)GetValue(DelayTimeProperty); }
            set { SetValue(DelayTimeProperty, value); }
        }


        /// <summary>
        /// Gets or sets the miniumum number of characters before lookup is made.
        /// </summary>
        public int Threshold
        {
            get { return (int)GetValue(ThresholdProperty); }
            set { SetValue(ThresholdProperty, value); }
        }

        /// <summary>
        /// Gets or sets the content provider.
        /// This must be set for the control to work.
        /// </summary>
        public IAutoCompleteProvider AutoCompleteProvider
        {
            get { return (IAutoCompleteProvider)GetValue(AutoCompleteProviderProperty); }
            set { SetValue(AutoCompleteProviderProperty, value); }
        }

        /// <summary>
        /// User has selected an item in the list.
        /// </summary>
        private void comboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Console.WriteLine("comboBox_SelectionChanged");

            // Setting Text updates the inner TextBox through its binding. That raises TextChanged
            // and starts a new lookup for the picked text.
            if (comboBox.SelectedItem != null)
            {
                insertText = true;
                this.Text = comboBox.SelectedItem.ToString();

                // Caret goes to the end so typing continues after the completion.
                textBox.Select(textBox.Text.Length, 0);
                Keyboard.Focus(this.textBox);
                Console.WriteLine("comboBox_SelectionChanged -> " + textBox.Text);

                if (this.AutoCompleteProvider != null)
                {
                    // The provider is told the final text only after it is in place.
                    this.AutoCompleteProvider.AutoCompleted(this.Text);
                }
            }
        }

        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            // Focus given to the control is passed to the inner TextBox. The caret moves to the
            // end unless Left in the drop-down set rightRow.
            Keyboard.Focus(this.textBox);
            if (!rightRow)
            {
                textBox.Select(textBox.Text.Length, 0);
                rightRow = false;
            }
            Console.WriteLine("\n\n\n OnGotKeyboardFocus Zute");
        }


        void textBox_KeyUp(object sender, KeyEventArgs e)
        {

            if (e.Key == Key.Down && comboBox.IsDropDownOpen)
            {
                // The handler is detached while the index moves, so neither change counts as a
                // pick that would overwrite Text. The drop-down ends with no item selected and
                // with keyboard focus in it.
                comboBox.SelectionChanged -= comboBox_SelectionChanged;
                comboBox.SelectedIndex = 0;
                comboBox.SelectedIndex = -1;
                comboBox.Focus();
                Keyboard.Focus( this.comboBox);
                comboBox.SelectionChanged += comboBox_SelectionChanged;
                Console.WriteLine("\n\n\n textBox_KeyUp");
            }
        }

        private void TextChanged()
        {
            try
            {
                // Old suggestions are cleared before any check, so a short or failing lookup never
                // shows stale items.
                autoCompletionList.Clear();

                if (textBox.Text.Length >= Threshold)
                {
                    if (this.AutoCompleteProvider != null)
                    {
                        bool fetchData;

                        // Fetch the current autocompletion list matching the input
                        // the fectchData variable indicates whether or not the lookup should be made.
                        this.AutoCompleteProvider.RequestCompletion(textBox.Text, autoCompletionList, out fetchData);

                        // show the dropbox open if the content provider says it's ok and items have been found.
                        comboBox.IsDropDownOpen = fetchData && autoCompletionList.Count > 0;
                    }
                }
                else
                {
                    // close down 
                    comboBox.IsDropDownOpen = false;
                }
            }
            catch { }
        }

        private void OnTimedEvent(object source, ElapsedEventArgs e)
        {
            // AutoReset is on by default, so the timer is stopped to fire once per pause in
            // typing.
            keypressTimer.Stop();
            // The lookup touches controls, so it is queued on the dispatcher rather than run on
            // the timer thread.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new TextChangedCallback(TextChanged));
        }
        


        /// <summary>
        /// Setting Interval on a running timer restarts its count, so each keystroke pushes the
        /// lookup back. With DelayTime 500 the lookup runs 500 ms after the last key.
        /// </summary>
        void textBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // We want a delay on lookup, so we restart the timer and wait.
            if (this.DelayTime > 0)
            {
                // Restart the timer
                this.keypressTimer.Interval = this.DelayTime;
                this.keypressTimer.Start();
            }
            else
            {
                // A DelayTime of 0 or less, 0 being the default, looks up synchronously on every
                // change.
                TextChanged();
            }
        }



        private void comboBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Left or Right in the drop-down returns to the text box, with the caret at the start
            // or the end. Left also sets rightRow, so the focus handler does not move the caret
            // back to the end.
            if (e.Key.Equals(Key.Right) || e.Key.Equals(Key.Left))
            {
                if (e.Key.Equals(Key.Left))
                {

                    textBox.Select(0, 0);
					rightRow = true;
                    Console.WriteLine("\n\n\n Left " + textBox.SelectionStart);
                }
                else
                {
                    textBox.SelectionStart = textBox.Text.Length;
                    Console.WriteLine("\n\n\n Right " + textBox.SelectionStart);
                }
                this.textBox.Focus();
                Keyboard.Focus(this.textBox);
            }
        }
    }
}
