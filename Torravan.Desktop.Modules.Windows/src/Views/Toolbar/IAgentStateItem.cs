/*
 * Describes the agent's state for binding, with property change notification. It holds a label and
 * a read-only StateDuration TimeSpan. The icon and the tooltip icon are each given as a source
 * string, a resource key, and a map from Status to resource key. Four image members are marked
 * obsolete, and their attributes name the string-based members that replace them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Media;
using Torravan.Desktop.Modules.Core.Model.Agents;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar
{
    public interface IAgentStateItem : INotifyPropertyChanged
    {
        [Obsolete("Since 8.5, replace by SourceStatus and ResourceKeyStatus")]
        ImageSource ImageSource { get; set; }

        string SourceStatus { get; set; }

        string ResourceKeyStatus { get; set; }

        string Label { get; set; }

        [Obsolete("Since 8.5, it is replaced by ImageSourceKeys")]
        IDictionary<Status, Uri> ImageSources { get; set; }

        IDictionary<Status, string> ImageSourceKeys { get; set; }

        [Obsolete("Since 8.5, replace by ToolTipSourceStatus and ToolTipResourceKeyStatus")]
        ImageSource ImageToolTipSource { get; set; }

        string ToolTipSourceStatus { get; set; }

        string ToolTipResourceKeyStatus { get; set; }

        [Obsolete("Since 8.5, it is replaced by ImageToolTipSourceKey")]
        IDictionary<Status, Uri> ImageToolTipSources { get; set; }

        IDictionary<Status, string> ImageToolTipSourceKeys { get; set; }

        TimeSpan StateDuration { get; }

    }
}
