/*
 * Attaches a help string to any element and routes the standard Help command to an
 * application-supplied ShowHelpCommand, passing it that string. The static constructor registers
 * one class-level binding of ApplicationCommands.Help for every FrameworkElement. That binding
 * therefore takes effect once the type is first touched, for example when HelpString is set.
 */
using System.Windows;
using System.Windows.Input;

namespace Torravan.Desktop.WPFCommon
{
    public static class HelpProvider
    {
        public static readonly DependencyProperty HelpStringProperty =
            DependencyProperty.RegisterAttached(
                "HelpString",
                typeof(string),
                typeof(HelpProvider));

        static HelpProvider()
        {
            CommandManager.RegisterClassCommandBinding(
                typeof(FrameworkElement),
                new CommandBinding(ApplicationCommands.Help, Executed, CanExecute));
        }

        public static string GetHelpString(DependencyObject obj)
        {
            return (string)obj.GetValue(HelpStringProperty);
        }

        public static void SetHelpString(DependencyObject obj, string value)
        {
            obj.SetValue(HelpStringProperty, value);
        }

        /// <summary>
        /// Help is enabled only for an element whose HelpString is non-null; otherwise CanExecute
        /// is left false.
        /// </summary>
        private static void CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            FrameworkElement fe = sender as FrameworkElement;
            if (GetHelpString(fe) != null)
            {
                e.CanExecute = true;
            }
        }

        /// <summary>
        /// Until ShowHelpCommand is assigned, pressing Help does nothing; after that, it receives
        /// the sender's help string.
        /// </summary>
        private static void Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (ShowHelpCommand != null)
            {
                ShowHelpCommand.Execute(
                    GetHelpString(sender as FrameworkElement));
            }
        }

        public static ICommand ShowAboutCommand { get; set; }

        public static ICommand ShowHelpCommand { get; set; }
    }
}
