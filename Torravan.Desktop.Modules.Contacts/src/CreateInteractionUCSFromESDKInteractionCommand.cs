/*
 * Builds a contact-server InteractionAttributes record from an enterprise-model interaction given
 * in the parameters, and asks IContactHandling to create it. Execute reads EsdkInteraction and the
 * optional StartDate and ParentInteractionId. It checks ContactsOptions for the submedia type,
 * takes tenant and owner from the lazily resolved agent, and copies UserData into the attributes
 * and contact id. It then calls CreateInteraction and logs the outcome. Exceptions are logged
 * rather than rethrown, and every path returns false, so the outcome shows up only in the log.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Practices.Unity;

using Torravan.Enterprise.Commons.Collections;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.ComponentModel;

using Torravan.Platform.Contacts.Protocols.ContactServer;

using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Contacts.Customer.Helper;

using Torravan.Desktop.Modules.Contacts.IWInteraction;

namespace Torravan.Desktop.Modules.Contacts
{
	/// <summary>
	/// The listed names are the dictionary keys Execute reads; EsdkInteraction is required, while
	/// StartDate and ParentInteractionId may be absent.
	/// </summary>
	[ElementOfCommand(parameters = @"EsdkInteraction: Torravan.Enterprise.Model.Interaction.IInteraction |
								   ParentInteractionId: Sytem.String |
								   StartDate: System.DateTime?")]
	class CreateInteractionUCSFromESDKInteractionCommand : InteractionUCSCommand
	{
		/// <summary>
		/// Cached agent, filled on the first read of Agent rather than in the constructor.
		/// </summary>
		IAgent agent;
		IContactHandling contactHandling;

		/// <summary>
		/// The container and contactHistory go to the base class; contactHandling is kept here for
		/// the CreateInteraction call.
		/// </summary>
		public CreateInteractionUCSFromESDKInteractionCommand(
			IUnityContainer container,
			IContactHistoric contactHistory,
			IContactHandling contactHandling)
			: base(container, contactHistory)
		{
			this.contactHandling = contactHandling;
		}

		/// <summary>
		/// Resolves IAgent from the container once and reuses it afterwards; if the field is still
		/// null, the next read resolves again.
		/// </summary>
		private IAgent Agent
		{
			get
			{
				if (agent == null)
				{
					agent = container.Resolve<IAgent>();
				}
				return agent;
			}
		}

		public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
		{
			log.Debug("CreateInteractionUCSFromESDKInteractionCommand");
			try
			{
                // The as-cast yields null both when the key is missing and when the value has
                // another type; either way Execute stops and returns false without logging.
                var esdk_interaction = 
                    parameters.TryGetValue("EsdkInteraction")
                    as Torravan.Enterprise.Model.Interaction.IInteraction;
                if (esdk_interaction == null)
                    return false;

                DateTime? startDate = null;
                try
                {
                    // A missing or non-DateTime value becomes null here, and StartDate then falls
                    // back to DateTime.Now below.
                    startDate = parameters.TryGetValue("StartDate") as DateTime?;
                }
                catch (Exception ex)
                { 
                    log.Error ( "CreateInteractionUCSFromESDKInteractionCommand StartDate, Exception", ex);
                }

                var mediaType = esdk_interaction.IdType.SubMediaType;
                // The submedia type decides whether anything is sent; when the option is off for
                // it, no request is made.
                if ( !ContactsOptions.Default.ContactEnableCreateUCSInteraction ( mediaType ))
                {
                    log.InfoFormat("It is not enabled to create UCS Interaction for the mediaType {0}", mediaType);
                    return false;
                }

                var interactionUCS = new Torravan.Platform.Contacts.Protocols.ContactServer.InteractionAttributes();

                // Tenant and owner come from the agent's configured person, and the new record
                // reuses the source interaction's Id, so both share one id.
                interactionUCS.TenantId = Agent.ConfPerson.GetTenantDBID().Value;
                interactionUCS.Id = esdk_interaction.Id;
                interactionUCS.OwnerId = Agent.ConfPerson.DBID; 
                interactionUCS.MediaTypeId = mediaType; 
                interactionUCS.SubtypeId = esdk_interaction.IdType.Subtype;
                if (startDate != null)
                {
                    interactionUCS.StartDate = startDate.Value;
                }
                else
                {
                    interactionUCS.StartDate = DateTime.Now;
                }
                // Outbound is the default; only MediaDirectionType.In switches it to Inbound, so
                // every other direction is recorded as Outbound.
                interactionUCS.TypeId = "Outbound";
                interactionUCS.EntityTypeId = EntityTypes.Interaction;
                if (Torravan.Enterprise.Model.Protocol.MediaDirectionType.In.Equals(esdk_interaction.IdType.Direction))
                {
                    interactionUCS.TypeId = "Inbound";
                }

                var parentInteractionId = parameters.TryGetValue("ParentInteractionId") as string ;
                // An empty ParentInteractionId counts as absent, which leaves ParentId unset.
                if ( !string.IsNullOrEmpty ( parentInteractionId))
                { 
                    interactionUCS.ParentId = parentInteractionId;
                }

                interactionUCS.Status = Statuses.Preview;

                // When UserData is null, neither ContactId nor AllAttributes is set, and the log
                // shows an empty contact id.
                var esdkAttributes = esdk_interaction.Data["UserData"];
                Torravan.Platform.Commons.Collections.KeyValueCollection KeyValueAttributes = null;
                string contactId = "";

                if (esdkAttributes != null)
                {
                    if (esdkAttributes.ContainsKey("ContactId"))
                    {
                        // A ContactId entry that is not a non-empty string leaves
                        // interactionUCS.ContactId unset; contactId goes back to an empty string
                        // so the log messages never show null.
                        contactId = esdkAttributes["ContactId"].Value as String;
                        if (!string.IsNullOrEmpty(contactId))
                        {
                            interactionUCS.ContactId = contactId; 
                        }
                        else
                        {
                            contactId = "";
                        }
                    }

                    try
                    {
                        // If conversion fails, the error is logged and the interaction is still
                        // created, only without AllAttributes.
                        KeyValueAttributes = KeyValueCollectionHelper.ConvertToPSDKKeyValueCollection(esdkAttributes);
                    }
                    catch (Exception ex)
                    { 
                        log.Error ( "ESDK Helper convert IDynamicAttribute to PSDK KeyValyueCollection, Exception", ex);
                    }
                }

                if (KeyValueAttributes != null)
                { 
                    interactionUCS.AllAttributes = KeyValueAttributes;
                }

				// The first and third arguments are passed as null; the response tells success
				// apart from failure through isError.
				var response = contactHandling.CreateInteraction(null, interactionUCS, null);
				if (response.isError == false)
				{
                    log.InfoFormat("Create UCS Interaction '{1}' from ESDK Interaction '{0} {2}' for the ContactId '{3}'", esdk_interaction.Id, esdk_interaction.Id, mediaType, contactId);
				}
				else
				{
					log.InfoFormat("Impossible to create UCS Interaction '{1}' from ESDK Interaction '{0}' {2} for the ContactId '{3}', error:'{4}'", esdk_interaction.Id, esdk_interaction.Id, mediaType, contactId, response.ErrorMessage);
				}
			}
			catch(Exception ex)
			{
				// Any exception, including one from CreateInteraction or from resolving the agent,
				// ends here and is only logged.
				log.Error("CreateInteractionUCSFromESDKInteractionCommand , Exception", ex);
			}
			return false;
		}
    }
}
