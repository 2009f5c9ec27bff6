/*
 * Internal view contract whose Range is nullable, so it can hold no value at all.
 */
using System;

namespace Torravan.Desktop.Modules.Windows.GlobalSettingManager
{
    internal interface IGlobalSettingsEditorSizeItemView
    {
        Double? Range { get; set; }
    }
}
