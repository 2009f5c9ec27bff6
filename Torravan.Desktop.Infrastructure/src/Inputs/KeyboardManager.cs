/*
 * Keeps a registry of keyboard shortcuts and attaches each one to WPF according to its scope: as
 * class input bindings on every Window, as bindings on a registered control or its enclosing
 * Window or UserControl, or as system hotkeys through HotkeyHelper. Controls register separately
 * from shortcuts. When a FrameworkElement loads, or a plain UIElement becomes visible, the
 * control's CommandBindings are matched by command against the stored shortcuts and the needed
 * bindings are added; unloading removes the command bindings again. RegisterInputBinding returns
 * an integer id that the caller keeps so it can unregister the shortcut later. Class-level
 * bindings are removed by reaching into CommandManager's private dictionaries through reflection.
 * A pressed hotkey is mapped back to its registration by hotkey id and executed if the command
 * allows it.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Torravan.Desktop.WPFCommon;
using Torravan.Platform.Commons.Logging;

namespace Torravan.Desktop.Infrastructure.Inputs
{
    /// <summary>
    /// This <see cref="KeyboardManager"/> manages the <see cref="KeyBinding"/>s and <see cref="CommandBinding"/>s for commands. This use the 
    /// WPF <see cref="CommandManager"/> and allows to management the <see cref="KeyBinding"/> and <see cref="CommandBinding"/> with the possibility
    /// to rebind.
    /// </summary>
    internal class KeyboardManager : IKeyboardManager, IDisposable
    {
        /// <summary>
        /// A child logger named "KeyboardManager", created from the logger passed to the
        /// constructor.
        /// </summary>
        private readonly ILogger log;

        /// <summary>
        /// Owns the system hotkey registrations. Dispose sets it to null, and that null is how a
        /// repeated Dispose call is recognised.
        /// </summary>
        private HotkeyHelper hotkeyHelper;
        /// <summary>
        /// Keyed by the control itself. Each value remembers the window or user control that the
        /// control's ParentWindow shortcuts were attached to.
        /// </summary>
        private Dictionary<UIElement, CommandAndKeyBinding> commandAndKeyBindingByUIElement = new Dictionary<UIElement, CommandAndKeyBinding>();
        /// <summary>
        /// Despite the name, this is keyed by the registration id that RegisterInputBinding
        /// returns, not by command, so several entries may share one command. Registrations with a
        /// null gesture are never stored here.
        /// </summary>
        private Dictionary<int, RegisteredInputBinding> inputBindingByCommand = new Dictionary<int, RegisteredInputBinding>();
        /// <summary>
        /// Incremented before each registration, so the first id is 1. It also advances for null
        /// gestures, even though those are not stored.
        /// </summary>
        private int registrationCounter = 0;
                        
        /// <summary>
        /// Set by the constructor to the most recently constructed instance.
        /// </summary>
        static KeyboardManager thisKeyboardManager;
        
        public KeyboardManager(ILogger log)
        {
            this.log = log.CreateChildLogger("KeyboardManager");
            this.log.Debug("KeyboardManager()");

            // The hotkey handler is attached here and detached in Dispose before the helper is
            // disposed.
            hotkeyHelper = new HotkeyHelper();
            hotkeyHelper.HotkeyPressed += hotkeyHelper_HotkeyPressed;
            thisKeyboardManager = this;
        }

        ~KeyboardManager()
        {
            // Dispose checks hotkeyHelper for null, so running it here after an explicit Dispose
            // does nothing.
            Dispose();
        }

        public void Dispose()
        {
            if (hotkeyHelper != null)
            {
                //unregister the input bindings and hotkeys
                foreach (RegisteredInputBinding rib in inputBindingByCommand.Values )
                {
                    // Releases each registration from WPF or from the hotkey helper, but leaves
                    // the dictionary entries in place.
                    UnregisterInputBinding(rib);
                }
                hotkeyHelper.HotkeyPressed -= hotkeyHelper_HotkeyPressed;
                hotkeyHelper.Dispose();
                hotkeyHelper = null;
            }
        }

        public void RegisterCommandAndKeyBinding(UIElement control)
        {
            // A null target makes BindCommands look up the enclosing Window or UserControl when
            // the control loads.
            RegisterCommandAndKeyBinding(control, null);
        }
        public void RegisterCommandAndKeyBinding(UIElement control, Window target)
        {
            // ParentWindow is the default source stored for the control.
            RegisterCommandAndKeyBinding(control, target, KeyBindingSource.ParentWindow);
        }
        public void RegisterCommandAndKeyBinding(UIElement control, Window target, KeyBindingSource source)
        {
            CommandAndKeyBinding commandAndKeyBinding = new CommandAndKeyBinding
            {
                Control = control,
                TargetWindow = target,
                Source = source,
                IsLoaded = false
            };

            // Dictionary.Add throws ArgumentException if the same control is registered twice
            // without unregistering it first.
            commandAndKeyBindingByUIElement.Add(control, commandAndKeyBinding);

            var frameworkElement = control as FrameworkElement;
            if (frameworkElement != null)
            {
                // A control that is already loaded will not raise Loaded for this registration, so
                // its commands are bound now. The handlers below still cover later unloads and
                // reloads.
                if (frameworkElement.IsLoaded )
                {
                    BindCommands(commandAndKeyBinding);
                }
                frameworkElement.Loaded += new RoutedEventHandler(frameworkElement_Loaded);
                frameworkElement.Unloaded += new RoutedEventHandler(frameworkElement_Unloaded);
            }
            else
            {
                // A UIElement that is not a FrameworkElement has no Loaded or Unloaded events, so
                // visibility stands in for them: becoming visible binds and becoming hidden
                // unbinds.
                if (control.IsVisible)
                {
                    BindCommands(commandAndKeyBinding);
                }
                control.IsVisibleChanged += new DependencyPropertyChangedEventHandler(control_IsVisibleChanged);
            }
                       
            //If an input binding with KeyBindingSource.Application has already been registered for a routed command,
            //the command binding of the control is registered as a class command binding of Window
            //so that the application-wide shortcut can execute the command.
            foreach (CommandBinding commandBinding in commandAndKeyBinding.Control.CommandBindings)
            {
                // Only Application registrations that already exist at this moment are matched.
                // Registering such a shortcut later does not add the class command binding for
                // controls that are already registered.
                foreach (RegisteredInputBinding rib in inputBindingByCommand.Values)
                {
                    if (rib.Command == commandBinding.Command && rib.Source == KeyBindingSource.Application
                        && rib.Command is RoutedCommand)
                    {
                        CommandManager.RegisterClassCommandBinding(typeof(System.Windows.Window), commandBinding);
                    }
                }
            }
        }

        public void UnregisterCommandAndKeyBinding(UIElement control)
        {
            CommandAndKeyBinding commandAndKeyBinding;
            // Controls that were never registered are ignored.
            if (commandAndKeyBindingByUIElement.TryGetValue(control, out commandAndKeyBinding))
            {
                // Unbinding runs before the entry is removed, while the entry still holds the
                // target window that was resolved at bind time.
                UnbindCommands(commandAndKeyBinding);
                var frameworkElement = control as FrameworkElement;
                if (frameworkElement != null)
                {
                    // Removing a newly created delegate works because delegates compare equal when
                    // their target and method match.
                    frameworkElement.Loaded -= new RoutedEventHandler(frameworkElement_Loaded);
                    frameworkElement.Unloaded -= new RoutedEventHandler(frameworkElement_Unloaded);
                }
                else
                {
                    control.IsVisibleChanged -= new DependencyPropertyChangedEventHandler(control_IsVisibleChanged);
                }

                commandAndKeyBindingByUIElement.Remove(control);

                foreach (CommandBinding commandBinding in commandAndKeyBinding.Control.CommandBindings)
                {
                    foreach (RegisteredInputBinding rib in inputBindingByCommand.Values)
                    {
                        if (rib.Command == commandBinding.Command && rib.Command is RoutedCommand 
                            && rib.Source == KeyBindingSource.Application )
                        {
                            // Reverses the class command binding that RegisterCommandAndKeyBinding
                            // added for Application shortcuts.
                            UnregisterClassCommandBinding(commandBinding);
                        }
                    }
                }
            }
        }

        public int RegisterInputBinding(ICommand command, InputGesture gesture, KeyBindingSource keyBindingSource)
        {
            // Every overload funnels into the six-argument version, filling in a null parameter, a
            // null name or an empty option name as needed. The option name only appears in log
            // messages.
            return RegisterInputBinding(command, gesture, keyBindingSource, null, null, "");
        }
        public int RegisterInputBinding(ICommand command, InputGesture gesture, KeyBindingSource keyBindingSource, 
            object commandParameter, string commandName)
        {
            return RegisterInputBinding(command, gesture, keyBindingSource, commandParameter, commandName, "");
        }
        public int RegisterInputBinding(ICommand command, InputGesture gesture, KeyBindingSource keyBindingSource, string optionName)
        {
            return RegisterInputBinding(command, gesture, keyBindingSource, null, null, optionName);
        }
        public int RegisterInputBinding(ICommand command, InputGesture gesture, KeyBindingSource keyBindingSource, 
            object commandParameter, string commandName, string optionName)
        {
            if (log.IsDebugEnabled)
            {
                // The conversion only runs when debug logging is on; an empty result is shown as
                // None.
                var shortCut = new KeyGestureConverter().ConvertToString(gesture);
                log.DebugFormat("RegisterInputBinding({0}) - option: {1}", string.IsNullOrEmpty( shortCut) ? "None" : shortCut, optionName);
            }

            registrationCounter++;

            // With no name given, the name comes from the command: a RoutedUICommand's Text, or
            // its Name if Text is empty. For example, Text "" and Name "Save" gives "Save". Other
            // command types keep the null or empty name.
            if (string.IsNullOrEmpty(commandName))
            {
                RoutedUICommand uiCommand = command as RoutedUICommand;
                if (uiCommand != null)
                {
                    if (!string.IsNullOrEmpty(uiCommand.Text))
                    {
                        commandName = uiCommand.Text;
                    }
                    else
                    {
                        RoutedCommand routedCommand = command as RoutedCommand;
                        if (routedCommand != null && !string.IsNullOrEmpty(routedCommand.Name))
                        {
                            commandName = routedCommand.Name;
                        }
                    }
                }
            }

            // HotkeyId -1 means the registration has no system hotkey. It changes only if the
            // hotkey helper accepts the gesture.
            var registeredInputBinding = new RegisteredInputBinding
            {
                Command = command,
                Gesture = gesture,
                Source = keyBindingSource,
                CommandParameter = commandParameter,
                HotkeyId = -1,
                Id = registrationCounter,
                CommandName = commandName
            };

            // A null gesture is logged and the registration is dropped, but its id is still
            // returned. Unregistering that id later finds nothing.
            if (gesture == null)
            {
                log.InfoFormat("RegisterInputBinding: Cannot register shortcut: {0} for command: {1} (option: {2})", 
                    gesture == null ? "null!!!" : new KeyGestureConverter().ConvertToString(gesture),
                    commandName, optionName );
            }
            else
            {
                // This single InputBinding instance is later added to controls or windows and
                // removed again by reference.
                registeredInputBinding.InputBinding = new InputBinding(command, gesture);
                inputBindingByCommand.Add(registeredInputBinding.Id, registeredInputBinding);
                if (registeredInputBinding.Source == KeyBindingSource.Application )
                {
                    // Class bindings on Window apply in every window. ControlOnly and ParentWindow
                    // shortcuts are not attached here; BindCommands attaches them per control.
                    CommandManager.RegisterClassInputBinding(typeof(System.Windows.Window), registeredInputBinding.InputBinding);
                }
                else if (registeredInputBinding.Source == KeyBindingSource.WindowsHotkey)
                {
                    KeyGesture keyGesture = gesture as KeyGesture;
                    if (keyGesture != null)
                    {
                        // A gesture whose Key and Modifiers are both None is not passed to the
                        // helper. Ctrl+Alt+K (Key K, Modifiers Control|Alt) is passed.
                        if (keyGesture.Key != Key.None || keyGesture.Modifiers != ModifierKeys.None)
                        {
                            try
                            {
                                // Any exception from the helper is swallowed here. HotkeyId then
                                // stays at -1, which triggers the error log below.
                                registeredInputBinding.HotkeyId = hotkeyHelper.RegisterHotkey(keyGesture);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        if (registeredInputBinding.HotkeyId == -1 && log.IsErrorEnabled)
                        {
                            log.ErrorFormat("RegisterInputBinding: Cannot register {0} for command: {1} (option: {2})",
                                gesture == null ? "" : new KeyGestureConverter().ConvertToString(gesture),
                                commandName, optionName);
                        }
                    }
                }
            }

            return registeredInputBinding.Id;
        }

        public void UnregisterInputBinding(int registeredId)
        {
            // The result is treated as possibly null for an unknown id: both the log message and
            // the private overload allow for it, and Remove on a missing key does nothing.
            var registeredInputBinding = inputBindingByCommand.TryGetValue(registeredId);
            log.DebugFormat("UnregisterInputBinding({0})", registeredInputBinding != null && registeredInputBinding.Gesture != null
                ? new KeyGestureConverter().ConvertToString(registeredInputBinding.Gesture) 
                : "??");

            UnregisterInputBinding(registeredInputBinding);
            inputBindingByCommand.Remove(registeredId);
        }

        private void UnregisterInputBinding(RegisteredInputBinding registeredInputBinding)
        {
            if (registeredInputBinding != null)
            {
                // Each source is undone where it was attached: the Window class binding, the
                // per-control and per-window collections, or the system hotkey.
                if (registeredInputBinding.Source == KeyBindingSource.Application)
                {
                    UnregisterClassInputBinding(registeredInputBinding);
                }
                else if (registeredInputBinding.Source == KeyBindingSource.ControlOnly || registeredInputBinding.Source == KeyBindingSource.ParentWindow)
                {
                    // Which controls received this binding is not recorded, so every registered
                    // control and its target are scanned, and the binding is removed wherever it
                    // is found.
                    foreach (CommandAndKeyBinding cakb in commandAndKeyBindingByUIElement.Values)
                    {
                        if (cakb.Control.InputBindings.Contains(registeredInputBinding.InputBinding))
                        {
                            cakb.Control.InputBindings.Remove(registeredInputBinding.InputBinding);
                        }
                        if (cakb.TargetWindow != null && cakb.TargetWindow.InputBindings.Contains(registeredInputBinding.InputBinding))
                        {
                            cakb.TargetWindow.InputBindings.Remove(registeredInputBinding.InputBinding);
                        }
                    }
                }
                else if (registeredInputBinding.Source == KeyBindingSource.WindowsHotkey)
                {
                    if (registeredInputBinding.HotkeyId != -1)
                    {
                        try
                        {
                            hotkeyHelper.UnRegisterHotkey(registeredInputBinding.HotkeyId);
                            // Reset to -1 only on success, so a failed unregister keeps the old
                            // id.
                            registeredInputBinding.HotkeyId = -1;
                        }
                        catch (Exception ex)
                        {
                            log.Error("UnregisterInputBinding, Cannot unregister for command:'" + registeredInputBinding.CommandName + "' ,Exception", ex);
                        }
                    }
                }
            }
        }

        private static void UnregisterClassInputBinding(RegisteredInputBinding registeredInputBinding)
        {
            // WPF keeps the class input and command bindings in private static
            // dictionaries of the CommandManager, which are read here via reflection.
            // The same lock object that WPF uses, SyncRoot, guards the update.
            System.Collections.Specialized.HybridDictionary classInputBindings = (System.Collections.Specialized.HybridDictionary)
            typeof(CommandManager).InvokeMember("_classInputBindings", 
                BindingFlags.NonPublic | BindingFlags.GetField | BindingFlags.Static, null, null, null);
            // If the field's value is null, there is nothing to remove.
            if (classInputBindings != null)
            {
                lock (classInputBindings.SyncRoot)
                {
                    // Keyed by typeof(Window), the same type RegisterInputBinding passed to
                    // RegisterClassInputBinding.
                    InputBindingCollection icb = classInputBindings[typeof(System.Windows.Window)] as InputBindingCollection;
                    if (icb != null)
                    {
                        if (icb.Contains(registeredInputBinding.InputBinding))
                        {
                            icb.Remove(registeredInputBinding.InputBinding);
                        }
                    }
                }
            }
        }

        private void BindCommands(CommandAndKeyBinding commandAndKeyBinding)
        {
            // Marked as loaded before matching, even if no shortcut matches.
            commandAndKeyBinding.IsLoaded = true;
            // Every pairing of one of the control's command bindings with a registration for the
            // same command reference is handled, so one command can receive several shortcuts.
            foreach (CommandBinding commandBinding in commandAndKeyBinding.Control.CommandBindings)
            {
                foreach (RegisteredInputBinding registeredInputBinding in inputBindingByCommand.Values)
                {
                    if (registeredInputBinding.Command == commandBinding.Command)
                    {
                        if (registeredInputBinding.Source == KeyBindingSource.ControlOnly)
                        {
                            // An input binding on the control only fires while keyboard focus is
                            // inside the control.
                            commandAndKeyBinding.Control.InputBindings.Add(registeredInputBinding.InputBinding);
                        }
                        else if (registeredInputBinding.Source == KeyBindingSource.ParentWindow)
                        {
                            // The target is resolved once and cached: first the nearest Window up
                            // the visual tree, then the nearest UserControl up the logical tree.
                            // If neither is found, the shortcut is not attached.
                            if (commandAndKeyBinding.TargetWindow == null)
                            {
                                commandAndKeyBinding.TargetWindow = FindAncestor<System.Windows.Window>(commandAndKeyBinding.Control);
                            }
                            if (commandAndKeyBinding.TargetWindow == null)
                            {
                                commandAndKeyBinding.TargetWindow = FindLogicalAncestor<UserControl>(commandAndKeyBinding.Control);
                            }
                            if (commandAndKeyBinding.TargetWindow != null)
                            {
                                commandAndKeyBinding.TargetWindow.InputBindings.Add(registeredInputBinding.InputBinding);
                                // The control's command binding is added to the target as well, so
                                // the shortcut, routed from the target level, finds a handler even
                                // when focus is outside the control.
                                commandAndKeyBinding.TargetWindow.CommandBindings.Add(commandBinding);
                            }
                        }
                        else if (registeredInputBinding.Source == KeyBindingSource.Application )
                        {
                            //do nothing, the global input binding is already registered for the whole application.
                        }
                    }
                }
            }
        }

        private void UnbindCommands(CommandAndKeyBinding commandAndKeyBinding)
        {
            // Only the command bindings for ParentWindow shortcuts are taken off the target. Input
            // bindings stay attached until UnregisterInputBinding removes them.
            commandAndKeyBinding.IsLoaded = false;

            foreach (CommandBinding commandBinding in commandAndKeyBinding.Control.CommandBindings)
            {
                foreach (RegisteredInputBinding registeredInputBinding in inputBindingByCommand.Values)
                {
                    if (registeredInputBinding.Command == commandBinding.Command)
                    {
                        if (registeredInputBinding.Source == KeyBindingSource.ParentWindow)
                        {
                            if (commandAndKeyBinding.TargetWindow != null && commandAndKeyBinding.TargetWindow.CommandBindings.Contains(commandBinding))
                            {
                                commandAndKeyBinding.TargetWindow.CommandBindings.Remove(commandBinding);
                            }
                        }
                        else if (registeredInputBinding.Source == KeyBindingSource.Application)
                        {
                            //do nothing, the global input binding is already registered for the whole application.
                        }
                    }
                }
            }
        }

        private static void UnregisterClassCommandBinding(CommandBinding commandBinding)
        {
            // WPF keeps the class input and command bindings in private static
            // dictionaries of the CommandManager, which are read here via reflection.
            // The same lock object that WPF uses, SyncRoot, guards the update.
            System.Collections.Specialized.HybridDictionary classInputBindings = (System.Collections.Specialized.HybridDictionary)
            typeof(CommandManager).InvokeMember("_classCommandBindings",
                BindingFlags.NonPublic | BindingFlags.GetField | BindingFlags.Static, null, null, null);
            if (classInputBindings != null)
            {
                lock (classInputBindings.SyncRoot)
                {
                    // Despite the variable name, this dictionary holds class command bindings. It
                    // is keyed by Window, as in RegisterCommandAndKeyBinding.
                    CommandBindingCollection icb = classInputBindings[typeof(System.Windows.Window)] as CommandBindingCollection;
                    if (icb != null)
                    {
                        if (icb.Contains(commandBinding))
                        {
                            icb.Remove(commandBinding);
                        }
                    }
                }
            }
        }

        private void hotkeyHelper_HotkeyPressed(object sender, HotkeyEventArg e)
        {
            // Runs the first registration whose HotkeyId equals the index reported by the helper,
            // passing its stored parameter, and only when CanExecute allows it.
            RegisteredInputBinding rib = inputBindingByCommand.Values.FirstOrDefault(binding => binding.HotkeyId == e.HotkeyIndex);
            if (rib != null)
            {
                if (rib.Command != null && rib.Command.CanExecute(rib.CommandParameter))
                {
                    rib.Command.Execute(rib.CommandParameter);
                }
            }
        }

        void frameworkElement_Loaded(object sender, RoutedEventArgs e)
        {
            // Also called from control_IsVisibleChanged with a null event argument; only the
            // sender is used.
            UIElement control = sender as UIElement;
            CommandAndKeyBinding commandAndKeyBinding;
            if (commandAndKeyBindingByUIElement.TryGetValue(control, out commandAndKeyBinding))
            {
                BindCommands(commandAndKeyBinding);
            }
        }

        void frameworkElement_Unloaded(object sender, RoutedEventArgs e)
        {
            UIElement control = sender as UIElement;
            CommandAndKeyBinding commandAndKeyBinding;
            if (commandAndKeyBindingByUIElement.TryGetValue(control, out commandAndKeyBinding))
            {
                UnbindCommands(commandAndKeyBinding);
            }
        }

        void control_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            bool newVisibility = (bool)e.NewValue;
            // Visibility changes are routed into the same load and unload paths as
            // FrameworkElement events.
            if (newVisibility)
            {
                frameworkElement_Loaded(sender, null);
            }
            else
            {
                frameworkElement_Unloaded(sender, null);
            }
        }

        // Helper function that searches the visual tree from the inner
        // most visual (depObj) up to find an ancestor of the specified type.
        private static T FindAncestor<T>(DependencyObject dependencyObject)
            where T : class
        {
            // The search starts at the parent, so the element itself is never returned even when
            // it is a T. The result is null if the visual root is reached without a match.
            DependencyObject target = dependencyObject;
            do
            {
                target = System.Windows.Media.VisualTreeHelper.GetParent(target);
            }
            while (target != null && !(target is T));
            return target as T;
        }

        // Helper function that searches the logical tree from the inner
        // most visual (depObj) up to find an ancestor of the specified type.
        private static T FindLogicalAncestor<T>(DependencyObject dependencyObject)
            where T : class
        {
            // Walks logical parents until it reaches a T, a subclass of T, or the root; null means
            // no match was found.
            DependencyObject target = dependencyObject;
            do
            {
                target = LogicalTreeHelper.GetParent(target);
            }
            while (target != null && !(target is T) && !target.GetType().IsSubclassOf(typeof(T)));
            return target as T;
        }

        public void DumpToLog(bool dumpInLogFile)
        {
            System.IO.StreamWriter sw = null;

            // Only when requested, the list is also written to an HTML file in the current working
            // directory. The file is named with the current file time, so each dump creates a new
            // file.
            if (dumpInLogFile)
            {
                sw = new System.IO.StreamWriter(string.Format("DumpKeyboardShortcut-{0}.htm", DateTime.Now.ToFileTime()));
            }
            
            KeyGestureConverter keyGestureConverter = new KeyGestureConverter();
            string shortCut;
            foreach (RegisteredInputBinding rib in inputBindingByCommand.Values)
            {
                shortCut = keyGestureConverter.ConvertToString(rib.Gesture);
                // Log lines show None for an empty conversion, while the file line writes the
                // conversion exactly as returned.
                shortCut = string.IsNullOrEmpty(shortCut) ? "None" : shortCut;
                log.DebugFormat("Command: {2}, Target: {1}, Shortcut: {0}", shortCut, rib.Source, rib.CommandName);
                if (sw != null)
                {
                    sw.WriteLine(string.Format("Command: {2}, Target: {1}, Shortcut: {0}<br/>", keyGestureConverter.ConvertToString(rib.Gesture), rib.Source, rib.CommandName));
                }
            }

            if (sw != null)
            {
                sw.Dispose();
            }
        }

        /// <summary>
        /// One shortcut registration: the command, its gesture and scope, the parameter used when a
        /// hotkey executes it, and the InputBinding and hotkey id created for it.
        /// </summary>
        private class RegisteredInputBinding
        {
            public InputGesture Gesture { get; set; }
            public ICommand Command { get; set; }
            public KeyBindingSource Source { get; set; }
            public object CommandParameter { get; set; }
            public int Id { get; set; }
            public string CommandName { get; set; }
            public InputBinding InputBinding { get; set; }
            public int HotkeyId { get; set; }
        }

        /// <summary>
        /// One registered control plus the window or user control its ParentWindow shortcuts go to.
        /// TargetWindow is typed as ContentControl so it can hold either one.
        /// </summary>
        private class CommandAndKeyBinding
        {
            public KeyBindingSource Source { get; set; }
            public UIElement Control { get; set; }
            public ContentControl TargetWindow { get; set; }
            public bool IsLoaded { get; set; }
        }
    }
}
