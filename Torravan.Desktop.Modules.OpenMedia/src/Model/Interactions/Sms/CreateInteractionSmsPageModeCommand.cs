/*
 * Creates an outbound SMS interaction through the SMS service from a parameter dictionary, as one
 * step of a command chain. Execute reads the subtype, message, user data and routing values from
 * the dictionary. For OutboundReply it also derives a subject. It then calls MakeSms with the
 * agent's place and, for OutboundReply, writes the created interaction back into the same
 * dictionary under EsdkInteraction. It returns true when MakeSms yields nothing or an error event,
 * and false on success or after logging a caught exception.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Extensions;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Microsoft.Practices.Unity;
using System.Collections.Generic;
using Tomers.WPF.Localization;


namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms
{
    /// <summary>
    /// Command to create a new page sms 
    /// </summary>
    [ElementOfCommand(parameters = @"CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Agents.IMediaOpenMedia|
						Subtype: System.String|
						ParentInteractionId: System.String|
						SourcePhoneNumber: System.String|
						DestinationPhoneNumber: System.String|
						InputQueues: System.Collections.Generic.ICollection<string>|
						OutputQueues:System.Collections.Generic.ICollection<string>|
						UserData: Torravan.Platform.Commons.Collections.KeyValueCollection|
						Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection|
						CorrelatorData: System.String")]
    internal class CreateInteractionSmsPageModeCommand : MediaSmsCommand
    {
        /// <summary>
        /// The log, smsService and timeout members used in Execute are not declared here and come
        /// from the base type built with this container.
        /// </summary>
        public CreateInteractionSmsPageModeCommand(IUnityContainer container):base(container)
        {
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("CreateInteractionSmsPageModeCommand");
   
            try
            {
                string sMSRouteType = parameters.TryGetValue("Subtype") as string;
                // If CommandParameter is missing or of another type, cmdParameter is null and the
                // MakeSms call below throws; the catch logs it and the method returns false.
                IMediaOpenMedia cmdParameter = parameters.TryGetValue("CommandParameter") as IMediaOpenMedia;

                string sMSMessage = parameters.TryGetValue("Message") as string;
                // A null or empty Message becomes an empty string, so MakeSms always receives a
                // non-null text.
                if (string.IsNullOrEmpty(sMSMessage))
                {
                    sMSMessage = "";
                }

                KeyValueCollection sMSUserData = parameters.TryGetValue("UserData") as KeyValueCollection;

                //Set Subject only for a OutboundReply

                if (sMSRouteType == "OutboundReply")
                {
                    // A limit of zero or less, or an empty message, means no subject is set. With
                    // a limit of 20, a 50-character text yields a subject built from its first 20
                    // characters, while a 12-character text becomes the subject unchanged.
                    int sMetricMaxChars = OpenMediaOptions.Default.SmsSubjectMaxChars;
                    if ((sMetricMaxChars > 0) && (!string.IsNullOrEmpty(sMSMessage)))
                    {
                        string subject = null;
                        
                        if (sMSMessage.Length > sMetricMaxChars)

                        {
                            string subMessage = sMSMessage.Substring(0, sMetricMaxChars);
                            // The truncated text fills the Text entry of the localized
                            // Sms.Format.Subject.CharacterEllipsis format, so the final subject
                            // length depends on that translation.
                            subject = LanguageDictionary.Current.TranslateFormat("Sms.Format.Subject.CharacterEllipsis", "Text", subMessage);

                        }
                        else
                        {
                            subject = sMSMessage;
                        }

                        // User data is created only when a subject must be stored, so a null
                        // UserData stays null in every other case.
                        if (sMSUserData == null)
                        {
                            sMSUserData = new KeyValueCollection();
                        }

                        sMSUserData[Subject] = subject;
                    }
                }

                
                // The encoding is fixed at GSM7 here; no option value is mapped.
                EncodingType encodingType = EncodingType.GSM7;
                
                // The queue comes from the SmsDefaultQueue option, not from the parameters;
                // Subtype is read again and has the same value as sMSRouteType.
                IEnvelope<ISMSInteraction> interactionEvent = smsService.MakeSms(cmdParameter.AgentMultimedia.DevicePlace,
                    parameters.TryGetValue("Subtype") as string,
                    parameters.TryGetValue("ParentInteractionId") as string,
                    parameters.TryGetValue("SourcePhoneNumber") as string,
                    parameters.TryGetValue("DestinationPhoneNumber") as string,
                    sMSMessage,
                    encodingType,
                    OpenMediaOptions.Default.SmsDefaultQueue,
                    parameters.TryGetValue("InputQueues") as ICollection<string>,
                    parameters.TryGetValue("OutputQueues") as ICollection<string>,
                    sMSUserData,
                    parameters.TryGetValue("Extensions") as KeyValueCollection,
                    timeout,
                    parameters.TryGetValue("CorrelatorData") as string);
           
                if (interactionEvent == null)
                {
                    log.WarnFormat("MakeSms failed");
                    return true;
                }
                ////////////////////////////////////////////////////////////////////////////
                // 'ESDK MANAGE WARNING' step
                if ((interactionEvent.Header != null) && (interactionEvent.Header.CurrentContext.msg != null))
                {
                    if ((interactionEvent.Header.CurrentContext.msg.Name == "EventError") || (interactionEvent.Header.CurrentContext.msg.Name == "ErrorEvent"))
                    {
                        log.WarnFormat("MakeSms returns an error");
                        return true;
                    }
                }

                ////////////////////////////////////////////////////////////////////////////

                if (sMSRouteType == "OutboundReply")
                {
                    // Only OutboundReply exposes the created interaction to whatever reads this
                    // dictionary next.
                    parameters["EsdkInteraction"] = interactionEvent.Body;
                }
            }
            catch (System.Exception e)
            {
                log.Error("CreateInteractionSmsPageModeCommand , Exception", e);
            }
            // Reached both on success and after a caught exception.
            return false ;
        }
    }
}
