using System.Windows;
using System.Windows.Input;

namespace Torravan.Desktop.Modules.Windows
{
    class KeyBindingEx : KeyBinding
    {
        /// <summary>
        /// Attached command property. A change sets the command of the key binding it is set on, and
        /// makes WPF re-query CanExecute for all commands, so bound inputs refresh their enabled state.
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
            KeyBinding keyBinding = dependencyObject as KeyBinding;
            if (keyBinding != null) keyBinding.Command = (ICommand)e.NewValue;
            CommandManager.InvalidateRequerySuggested();
        }
    }
}
