/*
 * One entry in the agent state command list. It holds a command with a label, name, action code,
 * language key, shortcut key, enable flag and ActionCodeType, and a MagicImage. The Image property
 * is marked obsolete in favour of MagicImage. Release is its teardown call.
 */
using System;
using System.Windows.Controls;
using Torravan.Desktop.WPFCommon.Controls;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar
{
    public interface IAgentStateCommandItem
    {
        string ActionCode { get; set; }

        System.Windows.Input.ICommand Command { get; set; }

        string Label { get; set; }

        System.Windows.Input.KeyGesture ShortcutKey { get; set; }

        string Name { get; set; }

        [Obsolete("Since 8.5.0, It is replaced by MagicImage")]
        System.Windows.Controls.Image Image { get; set; }


        ActionCodeType ActionCodeType { get; set; }

        string LanguageKey { get; set; }

        bool IsEnabled { get; set; }

        void Release();


        MagicImage MagicImage { get; set; }
    }
}
