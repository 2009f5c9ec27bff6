using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Input;
using System.ComponentModel;
using Torravan.Desktop.WPFCommon.Controls;
using Torravan.Desktop.Infrastructure.DependencyInjection;
using Torravan.Desktop.Infrastructure.Theming;
using Torravan.Desktop.Infrastructure;
using Torravan.Platform.Commons.Logging;


namespace Torravan.Desktop.Modules.Windows.Views.Common.Help.MarkupInput
{
    /// <summary>
    /// Class MarkupInput.
    /// </summary>
    public partial class MarkupInputWindow : CustomWindow, INotifyPropertyChanged
    {
        private string theTitle, thePrompt, theValue;
        public string TheTitle
        {
            get { return theTitle; }

            set
            {
                if (this.theTitle != value)
                {
                    this.theTitle = value;
                    OnPropertyChanged("TheTitle");
                }
            }
        }
        public string Prompt
        {
            get { return thePrompt; }

            set
            {
                if (this.thePrompt != value)
                {
                    this.thePrompt = value;
                    OnPropertyChanged("Prompt");
                }
            }
        }
        public string Value
        {
            get { return theValue; }

            set
            {
                if (this.theValue != value)
                {
                    this.theValue = value;
                    OnPropertyChanged("Value");
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MarkupInputWindow" /> class.
        /// </summary>
        public MarkupInputWindow()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Inputs the box.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="promptText">The prompt text.</param>
        /// <param name="value">The value.</param>
        /// <returns><c>true</c> if the input was confirmed, <c>false</c> otherwise.</returns>
        public static bool InputBox(string title, string promptText, ref string value)
        {
            // Owner makes WindowStartupLocation="CenterOwner" center the dialog on the main
            // window; there must be an Application.Current for this line to run.
            var inputWindow = new MarkupInputWindow();
            inputWindow.Owner = Application.Current.MainWindow;
            inputWindow.Title = title;
            inputWindow.Prompt = promptText;
            inputWindow.Value = value;
            // ShowDialog returns bool?, so a null result counts as cancel, and the caller's value
            // is then left unchanged.
            if (inputWindow.ShowDialog() == true)
            {
                // The TextBox binding uses UpdateSourceTrigger=PropertyChanged, so Value already
                // holds the last keystroke here without any focus change.
                value = inputWindow.Value;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Handles the Click event of the buttonOK control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult is only valid on a window opened with ShowDialog, as InputBox
            // does; on a window opened with Show it throws.
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// Handles the Click event of the buttonCancel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }
        /// <summary>
        /// Handles the MouseLeftButtonDown event of the TitleBar control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
        private void TitleBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove requires the left button to be down, which holds because it runs from
            // MouseLeftButtonDown.
            this.DragMove();
        }
        /// <summary>
        /// Registers the Window.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            // Paired with Grid_Unloaded so the theme manager stops holding this window once it
            // closes.
            ContainerAccessPoint.Container.Resolve<IThemeManager>().Register(this);
        }
        /// <summary>
        /// Unregisters the Window.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void Grid_Unloaded(object sender, RoutedEventArgs e)
        {
            ContainerAccessPoint.Container.Resolve<IThemeManager>().Unregister(this);
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// Escape cancels like the Cancel button; every other key is left unhandled so the TextBox
        /// and the IsDefault OK button still get it.
        /// </summary>
        private void CustomWindow_KeyDown(object sender, KeyEventArgs e)
        {

            switch (e.Key)
            {
                case Key.Escape:
                    e.Handled = true;
                    this.DialogResult = false;
                    this.Close();
                    break;
                default:
                    e.Handled = false;
                    break;

            }
        }
    }
}
