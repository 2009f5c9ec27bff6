using System.Windows;
using System.Windows.Input;

namespace Torravan.Desktop.Modules.Windows
{
    class KeyBindingEx : KeyBinding
    {
        /// <summary>
        /// Attached command property. Any change makes WPF re-query CanExecute for all commands, so
        /// bound inputs refresh their enabled state. It does not set KeyBinding.Command.
        /// </summary>
        public static readonly DependencyProperty CommandExProperty = DependencyProperty.RegisterAttached("CommandEx", typeof(ICommand), typeof(KeyBindingEx), new PropertyMetadata(OnCommandExInvalidated));

        public static ICommand GetCommandEx(DependencyObject sender)
        {
            return (ICommand)sender.GetValue(CommandExProperty);
        }

        public static void SetCommandEx(DependencyObject sender, ICommand command)
        {
            sender.SetValue(CommandExProperty, command);
        }

        private static void OnCommandExInvalidated(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            CommandManager.InvalidateRequerySuggested();
        }
    }
}
