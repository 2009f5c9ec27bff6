using System.Windows;
using System.Windows.Input;

namespace Torravan.Desktop.Infrastructure.Inputs
{
    /// <summary>
    /// Where a registered shortcut is bound.
    /// </summary>
    public enum KeyBindingSource
    {
        /// <summary>On the registered control itself.</summary>
        ControlOnly,
        /// <summary>On the window, or else the user control, that holds the registered control.</summary>
        ParentWindow,
        /// <summary>On every window of the application.</summary>
        Application,
        /// <summary>A system-wide hotkey.</summary>
        WindowsHotkey,

        // The names the modules give their shortcuts: those of a view's routed commands are bound
        // on its window, the "keyboard.shortcut" ones of application commands on every window, and
        // the "keyboard.hotkey" ones system-wide.
        Keyboard = ParentWindow,
        Shortcut = ParentWindow,
        Shortcuts = ParentWindow,
        Interaction = ParentWindow,
        InteractionCustomView = ParentWindow,
        GadgetWindow = ParentWindow,
        Configuration = ParentWindow,
        Options = ParentWindow,
        User = ParentWindow,
        Hotkey = Application,
        Global = WindowsHotkey,
        HotkeyOptions = WindowsHotkey
    }

    /// <summary>
    /// Registers shortcuts for commands and binds them to the controls that handle the commands.
    /// </summary>
    public interface IKeyboardManager
    {
        void RegisterCommandAndKeyBinding(UIElement control);
        void RegisterCommandAndKeyBinding(UIElement control, Window target);
        void RegisterCommandAndKeyBinding(UIElement control, Window target, KeyBindingSource source);
        void UnregisterCommandAndKeyBinding(UIElement control);
        int RegisterInputBinding(ICommand command, InputGesture gesture, KeyBindingSource keyBindingSource);
        int RegisterInputBinding(ICommand command, InputGesture gesture, KeyBindingSource keyBindingSource, string optionName);
        int RegisterInputBinding(ICommand command, InputGesture gesture, KeyBindingSource keyBindingSource, object commandParameter, string commandName);
        int RegisterInputBinding(ICommand command, InputGesture gesture, KeyBindingSource keyBindingSource, object param = null, string commandName = null, string resourceKey = "");
        void UnregisterInputBinding(int registeredId);
        void DumpToLog(bool dumpInLogFile);
    }
}
