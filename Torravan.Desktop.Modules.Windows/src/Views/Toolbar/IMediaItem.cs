/*
 * One media entry for the toolbar tooltip: a name, a status label, a read-only pending label and
 * the IMedia it wraps. Its icons are given as source strings and resource keys. Both ImageSource
 * members are marked obsolete, and their attributes name the key-based replacements.
 */
using System;
using System.Windows.Media;
using Torravan.Desktop.Modules.Core.Model.Agents;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar
{
    public interface IMediaItem
    {
        [Obsolete("Since 8.5, replace by ImageSourceMediaKey)")]
        ImageSource ImageSource { get; set; }

        [Obsolete("Since 8.5, replace by SourceStatus and ResourceKeyStatus")]
        ImageSource ImageSourceStatus { get; set; }

        string StatusLabel { get; set; }

        string Name { get; set; }

        IMedia Media { get; set; }

        string SourceStatus { get; set; }

        string ResourceKeyStatus { get; set; }

        string ImageSourceMediaKey { get; set; }

        string PendingLabel { get;}
    }
}
