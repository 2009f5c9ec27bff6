/*
 * Starts an outbound email that forwards an existing email inline, found by the id given in
 * CommandParameter. Execute first fetches the source email through the contact service over an
 * opened channel, reading from the archive when DataSourceType is "Archive", and stores a
 * ReplyEmailContext built from it. It then adds marker, signature and attachment entries to the
 * context manager, each call taking and returning the id that the next call receives. That id goes
 * to eMailService.MakeEmail with user data cleared of inherited case, bundle and resend markers,
 * and the created email is then assigned to the current agent. Execute returns true when
 * CommandParameter is missing or MakeEmail reports a failing state, and false otherwise, including
 * after a caught exception.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using Microsoft.Practices.Unity;

using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using CoreSDK = Torravan.Desktop.Modules.Core.SDK;
using CoreUtils = Torravan.Desktop.Modules.Core.Utils;
using Torravan.Desktop.Modules.Core;

using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Contact;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Protocol;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using DataSourceType = Torravan.Platform.Contacts.Protocols.ContactServer.DataSourceType;
using PSAgent = Torravan.Platform.Commons.Protocols.ChannelState;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email
{
	[ElementOfCommand(parameters = @"CommandParameter: System.String|
                MediaEmail: Torravan.Desktop.Modules.OpenMedia.Model.Agents.IMediaOpenMedia|
                DefaultContactDisplayName: System.String|
                DataSourceType: System.String|
                UserData: Torravan.Platform.Commons.Collections.KeyValueCollection|
                Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection|
                SignatureParameters: System.Collections.Generic.Dictionary<string, object>")]
	internal class CreateInLineForwardIdEmailCommand : MediaEmailCommand
	{
		public CreateInLineForwardIdEmailCommand(IUnityContainer container) : base(container) { }

		public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
		{
			log.Info("CreateInLineForwardIdEmailCommand");

			// extract Data source type :
			string dataSourceType = parameters.TryGetValue("DataSourceType") as string;
			// Only the exact, case-sensitive value "Archive" selects archive mode. Any other or
			// missing value reads the live source and leaves isArchive false for the context
			// builder.
			bool isArchive = false;
			if ((!string.IsNullOrEmpty(dataSourceType)) && dataSourceType.Equals("Archive"))
			{
				isArchive = true;
			}

			// Two contact service types are used here. This SDK one only supplies the application
			// passed to channel registration, while the enterprise one resolved below fetches the
			// source email's content.
			CoreSDK.Contact.IContactService contactServiceSDK = container.Resolve<CoreSDK.Contact.IContactService>();
			CoreSDK.Protocol.IChannelManager channelManager = container.Resolve<CoreSDK.Protocol.IChannelManager>();

			IEnterpriseServiceProvider enterpriseServiceProvider = container.Resolve<IEnterpriseServiceProvider>();
			IEmailService eMailService = enterpriseServiceProvider.Resolve<IEmailService>("emailService");
			IContactService contactService = enterpriseServiceProvider.Resolve<IContactService>("contactService");

			// The source email can only be fetched over this channel once it is open. If
			// registration yields null or a channel in any other state, no ReplyEmailContext is
			// stored, but MakeEmail is still attempted below.
			IClientChannel channel = channelManager.Register(contactServiceSDK.UCSApp, "IW@ContactService");

			// Starts as null. Each AddContext call below takes the current id and returns the one
			// to carry forward, and the final value is handed to MakeEmail as its last argument.
			string interactionRestoredId = null;

			Agents.IMediaOpenMedia mediaEmail = parameters.TryGetValue("MediaEmail") as Agents.IMediaOpenMedia;
			IOpenMediaService openmediaService = enterpriseServiceProvider.Resolve<IOpenMediaService>("openmediaService");

			// Get the IInteractionEmail of the InBound Email
			IEmailInteraction inboundEmail = null;
			string inboundEmailId = parameters.TryGetValue("CommandParameter") as string;
			// Without a string id nothing can be fetched or forwarded, so the command returns true
			// before any context is stored or any email is made.
			if (inboundEmailId == null)
			{
				log.Error("CreateInLineForwardInboundEmailCommand CommandParameter is Null or not a string");
				return true;
			}

			KeyValueCollection interactionIxnSerAttachedData = parameters.TryGetValue("interactionAttachedDataFromIxnSvr") as KeyValueCollection;
			KeyValueCollection wbInteractionAttachedDataFiltered = null;
			// Attached data from the interaction server is optional. When it is given, its parsed
			// copy is merged into the new email's user data further down.
			if (interactionIxnSerAttachedData != null)
			{
				log.Debug("ReplyIdEmailCommand : interactionIxnSvrAttachedData found in command parameters... filter them and add them to the created interaction!");
				wbInteractionAttachedDataFiltered = ExtractAttachedData(interactionIxnSerAttachedData);
			}

			String defaultContactDisplayName = parameters.TryGetValue("DefaultContactDisplayName") as String;
			log.Debug("[.Email.InLineForward.] CreateInLineForwardIdEmailCommand : defaultContactDisplayName from commandParammters = " + defaultContactDisplayName);

			// Application.Current is null when no WPF application is running, and then the display
			// name from the parameters is kept. Dispatcher.Invoke runs synchronously, so any name
			// taken from the contact history view model is already assigned when the
			// mandatory-contact check below reads it.
			if (System.Windows.Application.Current != null)
			{
				Application.Current.Dispatcher.Invoke(delegate
				{
					Torravan.Desktop.Modules.Contacts.ContactHistory.IContactHistoryViewModel contactHistory = parameters.TryGetValue("IContactHistoryViewModel") as Torravan.Desktop.Modules.Contacts.ContactHistory.IContactHistoryViewModel;
					if (contactHistory != null)
					{
						defaultContactDisplayName = contactHistory.GetInteractionEmailContactInformation();
						log.Debug("[.Email.InLineForward.] CreateInLineForwardIdEmailCommand : defaultContactDisplayName from IContactHistoryViewModel parameter and GetInteractionEmailContactInformation returns : " + defaultContactDisplayName);
					}
					else
					{
						log.Debug("[.Email.InLineForward.] CreateInLineForwardIdEmailCommand : ContactHistoryViewModel is null can't calls GetInteractionEmailContactInformation...");
					}
				});
			}

			// A known contact display name, from either source, makes the contact mandatory in the
			// forward context. Null or an empty string leaves it optional.
			bool isContactMandatory = false;
			if (!String.IsNullOrEmpty(defaultContactDisplayName))
			{
				isContactMandatory = true;
			}

			if ((channel != null) && (channel.State == PSAgent.Opened))
			{
				if (inboundEmail == null)
				{
					IInteraction inbound = null;
					if (isArchive)
					{
						 // Archived interactions need the Archive data source on the lookup. The
						 // result is kept only if it is an email interaction; otherwise
						 // inboundEmail stays null and no context is built.
						 inbound = contactService.GetInteractionContent( channel, inboundEmailId, DataSourceType.Archive );
					}
					else
					{
						 inbound = contactService.GetInteractionContent(channel, inboundEmailId);
					}
                    inboundEmail = inbound as IEmailInteraction;
				}

				// Create the mails context...
				if (inboundEmail != null)
				{
					Dictionary<string, object> signatureParameters = parameters.TryGetValue("SignatureParameters") as Dictionary<string, object>;
					string actionPrefix = parameters.TryGetValue("OverriddenActionPrefixValue") as string;
					log.Debug("[.Email.InLineForward.] CreateInLineForwardIdEmailCommand :   get OverriddenActionPrefixValue from parameters : " + actionPrefix);
						// The context is built from the source email and stored under the key
						// "ReplyEmailContext". The signature parameters and the action prefix are
						// null here when they are absent or of another type.
						ReplyEmailContext context = EmailUtils.GetInLineForwardEmailContext(inboundEmail, null, null, defaultContactDisplayName, signatureParameters, isArchive, log,isContactMandatory, actionPrefix);
						interactionRestoredId = container.Resolve<CoreUtils.Context.IContextManager>().AddContext(interactionRestoredId, "ReplyEmailContext", context);
				}
				else
				{
					log.Debug("[.Email.InLineForward.] CreateInLineForwardIdEmailCommand : can't get InLineForwardEmailContext because contactServiceESDK.GetInteractionContent(channel, inboundEmailId) returns NULL");
				}
			}
			else
			{
				log.Debug("[.Email.InLineForward.] CreateInLineForwardIdEmailCommand : can't get InLineForwardEmailContext because channel == null || channel.State != ChannelState.Opened");
			}

			// MakeEmail needs all three enterprise services. If any of them did not resolve, no
			// email is created and the command still returns false.
			if ((eMailService != null) && (contactService != null) && (openmediaService != null))
			{
				try
				{
					// This marker is stored whether or not the ReplyEmailContext step above
					// succeeded.
					interactionRestoredId = container.Resolve<CoreUtils.Context.IContextManager>().AddContext(interactionRestoredId, "EmailCreated", "InLineForward");
					//Include the dialog Signature context in the MakeEmail context

					Dictionary<String, object> signatureParameters = parameters.TryGetValue("SignatureParameters") as Dictionary<String, object>;
					if (signatureParameters != null)
					{
						interactionRestoredId = container.Resolve<CoreUtils.Context.IContextManager>().AddContext(interactionRestoredId, "SignatureParametersContext", signatureParameters);
						log.Debug("[.Email.InLineForward.Sign.] CreateInLineForwardIdEmailCommand : Add SignatureParametersContext to ContextManager... to call MakeEmail with correlatorData...");
					}


					ICollection<IAttachment> attachments = parameters.TryGetValue("Attachments") as ICollection<IAttachment>;
					if (attachments != null)
					{
						// The data source type is stored beside the attachments only when
						// attachments are present and the type is non-empty.
						interactionRestoredId = container.Resolve<CoreUtils.Context.IContextManager>().AddContext(interactionRestoredId, "AttachmentsContext", attachments);

						if (!string.IsNullOrEmpty(dataSourceType))
						{
							interactionRestoredId = container.Resolve<CoreUtils.Context.IContextManager>().AddContext(interactionRestoredId, "AttachmentsDataSourceTypeContext", dataSourceType);
						}
						log.Debug( "[.Email.InLineForward.]  CreateInLineForwardIdEmailCommand : Add AttachmentsContext to ContextManager... to call MakeEmail with correlatorData...");
					}


					// userdata from Command parameters : (can be the data of the email retrieved by restoration !!) :
					KeyValueCollection userData = parameters.TryGetValue("UserData") as KeyValueCollection;
					// A new collection is created when UserData is absent, so the merge and the
					// removals below always have a target.
					if (userData == null)
					{
						userData = new KeyValueCollection();
					}

					if (wbInteractionAttachedDataFiltered != null)
					{
						userData.Add(wbInteractionAttachedDataFiltered);
						log.Debug("[.Email.InLineForward.]  CreateInLineForwardIdEmailCommand : wbInteractionAttachedDataFiltered added to userData...");
					}
					// The following removals strip markers that can arrive with data copied from
					// the source email, so the new forward does not inherit them. Keys that are
					// not present are skipped.
					if (userData.ContainsKey("IW_CaseUid"))
					{
						log.Debug("[.Email.InLineForward.]  CreateInLineForwardIdEmailCommand : remove IWCaseUid from UserData ");
						// The restored email does not belong to the SR case
						userData.Remove("IW_CaseUid");
					}

					if (userData.ContainsKey("IW_BundleUid"))
					{
						log.Debug("[.Email.InLineForward.]  CreateInLineForwardIdEmailCommand : remove IWBundleUid from UserData ");
						// The restored email does not belong to the SR case
						userData.Remove("IW_BundleUid");
					}
					if (userData.ContainsKey("IW_EmailCreatedFromResendAction"))
					{
						log.Debug("[.Email.InLineForward.]  CreateInLineForwardIdEmailCommand : remove IWEmailCreatedFromResendAction from UserData ");
						// The restored email does not have to be checked for resend duplicate
						userData.Remove("IW_EmailCreatedFromResendAction");
					}
					if (userData.ContainsKey("IW_EmailCreatedFromInLineForwardAction"))
					{
						log.Debug("[.Email.InLineForward.]  CreateInLineForwardIdEmailCommand : remove IWEmailCreatedFromInLineForwardAction from UserData ");
						// The restored email does not have to be checked for resend duplicate
						userData.Remove("IW_EmailCreatedFromInLineForwardAction");
					}
					if (userData.ContainsKey("ContactId") == true)
					{	
						userData.GetAsString("ContactId");
					}
                    // The current agent's employee id is stamped on every forward, and the same id
                    // is added under a second key when the GAD-compliant option is on.
                    userData.Add("IW_OriginalAgentEmployeeId", Agent.ConfPerson.EmployeeID);	
                    if (CoreOptions.Default.IsGADCompliant)
                    {
                        userData.Add("GD_OriginalAgentEmployeeId", Agent.ConfPerson.EmployeeID);
                    }


					// Both services are set on the email service before MakeEmail is called.
					eMailService.SetContactService(contactService);
					eMailService.SetOpenMediaService(openmediaService);

					log.Debug("                   ... call eMailService.MakeEmail... ");
					// The source email id is passed together with the outbound direction, the
					// "OutboundNew" type and the configured default email queue. If MediaEmail was
					// not supplied, dereferencing it here throws, and the catch below handles the
					// exception.
					IEnvelope<IEmailInteraction> makeEmailResult = eMailService.MakeEmail(mediaEmail.AgentMultimedia.DevicePlace, null,
						MediaDirectionType.Out, "OutboundNew", inboundEmailId, OpenMediaOptions.Default.EmailDefaultQueue,
						null, null, userData, parameters.TryGetValue("Extensions") as KeyValueCollection, interactionRestoredId);

					// Check the error
					if ((makeEmailResult != null) && (makeEmailResult.Header != null) && (makeEmailResult.Header.State > 0))
					{
						log.Error("CreateInLineForwardIdEmailCommand MakeEmail failed !");
						return true;
					}

					if ((makeEmailResult != null) && (makeEmailResult.Body != null))
					{
						log.Debug("[.Email.InLineForward.]                    ... call eMailService.Update(newEmail)... ");
						// Affect the reserved interaction to the Agent at the time of execution of MakeEmail.
						if (makeEmailResult.Body.OwnerID != Agent.ConfPerson.DBID)
						{
							makeEmailResult.Body.OwnerID = Agent.ConfPerson.DBID;
							eMailService.Update(makeEmailResult.Body);
						}
					}
				}
				catch (Exception storeException)
				{
					log.Error("CreateInLineForwardIdEmailCommand MakeEmail, Exception", storeException);
					// Reply ID email is not critical : Do not return True when in exception
				}
			}

			return false;
		}

		/// <summary>
		/// Returns null for null input; otherwise it returns the output of
		/// KeyValueCollectionParser.Parse, which Execute merges into the new email's user data.
		/// </summary>
		public KeyValueCollection ExtractAttachedData(KeyValueCollection attachedData)
		{
			if (attachedData != null)
			{
				return Torravan.Enterprise.Commons.Collections.KeyValueCollectionParser.Parse(attachedData);
			}
			return null;
		}

	}

}
