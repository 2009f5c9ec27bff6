/*
 * Declares the inbound email forward model: target and copy addresses, instructions, and Load and
 * Unload.
 */
using Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email;
using System;
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Email.Inbound.InteractionInboundEmailForwardView
{
    public interface IInteractionInboundEmailForwardViewModel
    {
        IInteractionInboundEmail Interaction { get; set; }

        string To { get; set; }
        bool CcShown { get; set; }
        string Cc { get; set; }

        string Instructions { get; set; }

        /// <summary>
        /// This event's delegate returns a string. With several subscribers, invoking it yields
        /// only the last handler's result, and with no subscribers the event field is null.
        /// </summary>
        event Func<string> RequestInstructions;

        event Action<string> SetInstructions;

        void SetToEmailAddresses(List<string> emailAddresses);
        void SetCcEmailAddresses(List<string> emailAddresses);

        void Load();
        void Unload();
    }
}
