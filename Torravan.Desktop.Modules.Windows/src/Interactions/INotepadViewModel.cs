/*
 * Notepad view model for one interaction's text, with dirty, enabled and read-only state, an
 * untyped context, and Load, Unload and Save calls.
 */
using System;
using System.Windows;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.Windows.Interactions
{
    public interface INotepadViewModel
    {
        string Header { get; }
        IInteraction Interaction { get; set; }
        string Text { get; set; }

        /// <summary>
        /// RequestText is a Func event, so when several handlers are attached, invoking it returns
        /// only the last handler's value.
        /// </summary>
        event Func<string> RequestText;
        event Action<string> SetText;

        bool IsEnabled { get; }

        bool IsDirty { get; }

        bool IsReadOnly { get; set; }

        object Context { get; set; }

        void Load();
        void Unload();
        void Save(bool saveImmediately);
        void Save(bool saveImmediately, UIElement control);
    }
}
