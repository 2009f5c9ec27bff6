using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media;
using Torravan.Desktop.Infrastructure.Configuration;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core.Model.Agents;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.MyWorkplace.PlaceStatus
{
    public interface IMediaStatusItem
    {
        IMedia Media { get; set; }
        String DndLabel { get; set; }
        /// <summary>
        /// Kept only for older callers; new styles read ImageSourceMediaKey instead.
        /// </summary>
        [Obsolete("Since 8.5, replace by ImageSourceMediaKey)")]
        ImageSource ImageSource { get; set; }
        /// <summary>
        /// Kept only for older callers; status now comes from SourceStatus and ResourceKeyStatus.
        /// </summary>
        [Obsolete("Since 8.5, replace by SourceStatus and ResourceKeyStatus")]
        ImageSource ImageSourceStatus { get; set; }
        String Name { get; set; }
        String StatusLabel { get; set; }
        /// <summary>
        /// Read-only, so it is derived from the item and not set by the view.
        /// </summary>
        String ChildStatusTooltipLabel { get; }
        String Forward { get; set; }
        Boolean IsCapableForward { get; }
        Boolean IsPossibleLogOff { get; }
        Boolean IsPossibleLogOn { get; }
        /// <summary>
        /// Child items list sub-channels; IsVisibleChild tells the view whether to show them.
        /// </summary>
        IList<IMediaStatusItem> Child { get; }
        Boolean IsVisibleChild { get; }
        /// <summary>
        /// Settable as a whole, so bindings must follow replacement of the collection, not only its
        /// changes.
        /// </summary>
        ObservableCollection<MediaInformation> Information { get; set;  }

        /// <summary>
        /// Status of agent
        /// Use for media voice, video, chat, email
        /// Represent by Ready/NotReady/ReadyOnExternal/NotReadyOnExternal
        /// Use binding ColorStatus in WPF Style (XAML)
        /// </summary>
        string SourceStatus { get; set; }

        /// <summary>
        /// For each source, there is a default picture which represent the current source status (AgentInfo.SourceStatus)
        /// It is .jpeg, .png converted into object UIElement
        /// Use in property IsCheck of button
        /// Style for button is in generic.xaml of WindowToolbar module
        /// Style name is "MyPlaceStatusTemplate"
        /// </summary>
        string ResourceKeyStatus { get; set; }

        /// <summary>
        /// For media -> voice, video, chat, email - Value is name of block media.key.
        /// Image file in Infrastructure\Source\Media\Media.key
        /// For media -> digital, twitter - Value is name of block media.key + '@' + KeyValue 'resource-key' in object 'Media'
        /// Use in property IsCheck of button
        /// Style for button is in generic.xaml of WindowToolbar module
        /// Style name is "MyPlaceStatusTemplate"
        /// Object UIElement (type UIElement)
        /// </summary>
        string ImageSourceMediaKey { get; set; }
    }
}
