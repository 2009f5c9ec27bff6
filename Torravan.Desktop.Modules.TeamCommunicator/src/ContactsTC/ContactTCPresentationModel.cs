/*
 * Declares the contracts for a contact dialer and its view. The model holds a phone number and
 * raises Dial with a string payload through OnDial. It also exposes the last alert error view
 * model. The view carries that model, a dictionary of attached data and a combo that can be filled
 * with filters.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.TeamCommunicator.Extension;
using Torravan.Desktop.Modules.Windows.Views.Error;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Windows.Views.Error.Last;

namespace Torravan.Desktop.Modules.TeamCommunicator.ContactsTC
{
    public interface IContactTCPresentationModel
    {
        string PhoneNumber { get; set; }

        /// <summary>
        /// Occurs when [dial].
        /// </summary>
        event EventHandler<EventArgs<string>> Dial;

        /// <summary>
        /// Called when [dial].
        /// </summary>
        void OnDial();

        ILastAlertErrorViewModel LastAlertErrorViewModel { get; set; }
    }

    public interface IContactTCView : IView
    {
        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>The model.</value>
        IContactTCPresentationModel Model { get; set; }

        Dictionary<string, object> CurrentAttachedData { get; set; }

        /// <summary>
        /// Takes the filter strings the view offers in its combo, in the order given.
        /// </summary>
        void InitComboWithFilter(List<String> filters);
    }
}
