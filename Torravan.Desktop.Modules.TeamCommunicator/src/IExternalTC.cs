/*
 * Contract that ExternalTC implements: the raw information dictionary plus values derived from it,
 * namely media, tool tips, subtype, bitmap and state flags, per-media states, favorite and recent
 * management flags, and an external identifier.
 */
using System;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Modules.Core.Model.Agents;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    public interface IExternalTC : IObjectTC
    {
        IDictionary<string, object> Informations { get; }

        ObservableCollection<MediaInfo> Medias { get; }

        ObservableCollection<ToolTipInfos> ToolTipInfos { get; }

        string SubType { get; }

        bool IsUsedBitmap { get; }

        IWMediaStatus? StateObject { get; }
        /// <summary>
        /// Reports only whether a state key is present, whether or not StateObject yields a value.
        /// </summary>
        bool IsUsedStateObject { get; }
        String StateObjectLabel { get; }

        ObservableCollection<AgentMediaPresenceInfo> MediasState { get; }

        bool IsManagedFavorit { get; }
        bool IsManagedRecent { get; }

        string ExternalId { get; }
    }
}
