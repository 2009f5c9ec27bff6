/*
 * Lists the editor kinds that can be chosen, from plain text through HTML to rich format.
 */
using Torravan.Desktop.Modules.Core.Model.Configuration;

namespace Torravan.Desktop.Modules.Windows.Views.Common.Editor
{
    public enum EditorType
    {
        Text,
        HTML,
        Compact,
        EditableRichFormat,
        Plain
    }
}
