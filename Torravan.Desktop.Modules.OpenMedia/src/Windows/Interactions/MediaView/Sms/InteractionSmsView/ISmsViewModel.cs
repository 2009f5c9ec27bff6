/*
 * Declares the view model behind an SMS conversation view. Initialize receives the open-media
 * interaction and Release ends its use. Live messages and historic threads are exposed as
 * observable collections, with GetPageModeHistoric beside them. Send readiness, warning
 * visibility, remaining-character text and the outbound from and to numbers are exposed as
 * properties a view can bind.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions;
using System.Collections.ObjectModel;
using System.Windows;
using Torravan.Desktop.Modules.Windows.Views.Interactions.Container;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Sms.InteractionSmsView.Message;
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms.FromNumber;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Windows;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Sms.InteractionSmsView
{
    public interface ISmsViewModel
    {
        IInteractionOpenMedia Interaction { get; set; }
        /// <summary>
        /// Takes the interaction directly as a parameter, beside the settable Interaction property
        /// above.
        /// </summary>
        void Initialize(IInteractionOpenMedia interaction);
        void Release();
        bool IsItPossibleToSendMessage { get; }
        bool IsSmsTextOkToSend { get; set; }
        Visibility WarningTextVisibility { get; set; }
        Visibility WarningMsgsVisibility { get; set; }
        string CharacterRemainingString { get; set; }
        string WarningCharsOverLimitTooltip { get; set; }
        /// <summary>
        /// Returns a bool for the attempt. IsItPossibleToSendMessage is read-only, while
        /// IsSmsTextOkToSend can also be set.
        /// </summary>
        bool SendMessage(string message);

        ObservableCollection<ISmsMessage> Messages { get; }
        ObservableCollection<ISmsThreadMessage> HistoricMessages { get; }
        void GetPageModeHistoric();

        /// <summary>
        /// Write-only: a Window can be handed in but not read back through this interface.
        /// </summary>
        Window Window { set; }
        string OutboundNewFromNumber { get; set; }
        Modules.Windows.Views.Interactions.Container.InteractionContainerType InteractionContainerType { get; set; }
        IList<ISmsFromNumber> SmsFromNumbers { get; set; }
        /// <summary>
        /// Read-only, unlike OutboundNewFromNumber, which also has a setter.
        /// </summary>
        string OutboundNewToNumber { get;}
    }
}
