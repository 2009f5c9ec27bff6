using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure.Commands;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Model.Device;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Utils.Context;
using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Extensions;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Desktop.Modules.Windows.Event;
using Microsoft.Practices.Composite.Events;
using Tomers.WPF.Localization;
using Torravan.Enterprise.Model.Contact;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions
{
    /// <summary>
    /// Publishes a request to the interaction's contact history view to refresh its contact detail
    /// view.
    /// </summary>
    [ElementOfCommand(parameters = "CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.IInteractionOpenMedia")]
	internal class InteractionOpenMediaUpdateContactInformationCommand : InteractionOpenMediaCommand
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the InteractionOpenMediaUpdateContactInformationCommand
        /// </summary>
        /// <param name="container"></param>
		public InteractionOpenMediaUpdateContactInformationCommand(IUnityContainer container) : base(container) {}
        #endregion
       
        #region Methods
        /// <summary>
        /// Interaction update contact information command method :
        /// Asks the contact history view of the interaction to update its contact detail view.
        /// </summary>
        /// <param name="parameters">The command parameters dictionary. This
        /// dictionary contains a key "CommandParameter" corresponding to the main
        /// parameter of the command : the IInteractionOpenMedia interaction instance.
        /// The dictionary may also contains other optional parameters.</param>
        /// <param name="progressUpdater">The given command progress updater object.</param>
        /// <returns>Returns a value indicating whether the command execution
        /// is complete.</returns>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
		{
			log.Info("InteractionOpenMediaUpdateContactInformationCommand");
			// No null check is made here; a missing or wrongly typed parameter makes the next
			// access throw, and the catch below stops the chain.
			IInteractionOpenMedia interactionOpenMedia = parameters.TryGetValue("CommandParameter") as IInteractionOpenMedia;

			try
			{
				// The interaction id also identifies the target view instance, so without an id
				// there is no view to address and the chain stops.
				if (!string.IsNullOrEmpty(interactionOpenMedia.EntrepriseInteractionCurrent.Id))
				{
					var eventAggregator = container.Resolve<IEventAggregator>();
					eventAggregator.GetEvent<GenericViewEvent>().Publish(new GenericEvent
					{
						SourceId = null,
						Target = "ContactHistory",
						// Target View Instance unique Id
						TargetId = interactionOpenMedia.EntrepriseInteractionCurrent.Id,
						Action =
							new GenericAction[] 
							{ 
								new GenericAction { 
									// The action name and target string must match what the
									// contact history view listens for, or the event is silently
									// ignored.
									Action = "UpdateContactDetailView",
									Parameters = new object[] { interactionOpenMedia.EntrepriseInteractionCurrent.Id } } 
							}
					});

					// The event is published and not awaited, so false only means the request was
					// sent.
					return false;
				}
				else
				{
					return true;
				}

			}
			catch (Exception e)
			{
				log.Error("InteractionOpenMediaUpdateContactInformationCommand, Exception " + interactionOpenMedia, e);
				return true;
            }
        }
        #endregion
    }
}
