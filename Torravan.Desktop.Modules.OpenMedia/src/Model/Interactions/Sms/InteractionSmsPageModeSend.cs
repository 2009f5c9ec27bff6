/*
 * Sends an outbound SMS composed on the page. Execute collects the body, an optional source number
 * and an optional subject into a property map and writes them to the server-side SMS with
 * UpdateSms. It then registers a CloseInteraction context under the correlator data. Finally it
 * calls SendSms with the outbound queue, reason, extensions and the correlator that AddContext
 * returned. UpdateSms runs before SendSms, so the properties are written before sending is
 * requested. It returns true when any step inside the try throws and false otherwise.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Utils.Context;
using Microsoft.Practices.Unity;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Services;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms
{
    /// <summary>
    /// Send an outbound Sms
    /// </summary>
    [ElementOfCommand(parameters =
        @"CommandParameter: Torravan.Desktop.Modules.OpenMedia.Model.Interactions.IInteractionSms|
				OutboundQueue: System.String|
				SourcePhoneNumber: System.String|
				Reason: Torravan.Platform.Commons.Collections.KeyValueCollection|
				Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection|
				CorrelatorData: System.String")]
    internal class InteractionSmsPageModeSend : InteractionSmsCommand
    {
        private static readonly string Subject = "Subject";
        private IContextManager contextManager;

        public InteractionSmsPageModeSend(IUnityContainer container, IContextManager contextManager) 
            : base(container)
        {
            this.contextManager = contextManager;
        }

        /// <summary>
        /// Send an outbound Sms
        /// </summary>
        /// <param name="parameters">
        ///     CommandParameter: IInteractionSms
        ///     OutboundQueue: String
        ///     Reason: KeyValueCollection
        ///     Extensions: KeyValueCollection
        ///     CorrelatorData: String
        /// </param>
        /// <param name="progressUpdater"></param>
        /// <returns></returns>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            _log.Info("InteractionSmsPageModeSend");
            
            IInteractionSms interaction = parameters.TryGetValue("CommandParameter") as IInteractionSms;
            String message  = parameters.TryGetValue("Message") as String;

            // Body is always set, to null when no Message string is given; Direction and Subject
            // are added only under the conditions below.
            Dictionary<SmsProperty, String> properties = 
                new Dictionary<SmsProperty, string>
                {
                    { SmsProperty.Body, message }
                };

            // SourcePhoneNumber is stored as the Direction property, and only when it is
            // non-empty.
            String direction = parameters.TryGetValue("SourcePhoneNumber") as String;
            if (!String.IsNullOrEmpty(direction))
                properties[SmsProperty.Direction] = (!String.IsNullOrEmpty(direction)) ? direction : null;

            // Get attached data from interaction
            KeyValueCollection userData = interaction.GetAllAttachedData();

            // A subject is derived only when SmsSubjectMaxChars is positive and the message is not
            // empty. Example: with a limit of 10 and a 25-character message, the first 10
            // characters are passed through the Sms.Format.Subject.CharacterEllipsis format. A
            // message of 10 characters or fewer becomes the subject unchanged.
            int subjectMaxChars = OpenMediaOptions.Default.SmsSubjectMaxChars;
            if (subjectMaxChars > 0 && !String.IsNullOrEmpty(message))
            {
                String subjectResult = null;
                if (message.Length > subjectMaxChars)
                {
                    String substr = message.Substring(0, subjectMaxChars);
                    subjectResult = LanguageDictionary.Current.TranslateFormat("Sms.Format.Subject.CharacterEllipsis", "Text", substr);
                }
                else
                {
                    subjectResult = message;
                }

                if (userData == null)
                    userData = new KeyValueCollection();
                properties[SmsProperty.Subject] = subjectResult;
            }

            //update sms subject
            try
            {
                // UpdateSms gets null in the position where SendSms below gets the correlator, so
                // this update carries no correlator.
                smsService.UpdateSms(
                        interaction.EntrepriseSmsInteractionCurrent,
                        properties,
                        timeout,
                        null);

                String correlatorData = parameters.TryGetValue("CorrelatorData") as String;

                // Add CloseInteraction context for the inbound Interaction that was Replied
                InteractionOpenMedia.CommandInteractionOpenMediaContext context = new InteractionOpenMedia.CommandInteractionOpenMediaContext
                {
                    State = InteractionStateType.NotReady,
                    Command = InteractionOpenMedia.CommandInteractionOpenMediaContextCommand.CloseInteraction
                };
                // The context is stored under the incoming correlator, and the returned value is
                // the one handed to SendSms. A later event carrying that value can therefore find
                // the CloseInteraction request.
                correlatorData = container.Resolve<IContextManager>().AddContext(correlatorData, "CommandInteractionOpenMediaContext", context);

                _log.DebugFormat("Request AutoCloseInteraction Command {0} , correlatorData:{1}", interaction, correlatorData);

                smsService.SendSms(
                    interaction.EntrepriseSmsInteractionCurrent,
                    parameters.TryGetValue("OutboundQueue") as string,
                    parameters.TryGetValue("Reason") as KeyValueCollection,
                    parameters.TryGetValue("Extensions") as KeyValueCollection,
                    false,
                    timeout,
                    correlatorData);
            }
            catch (Exception x)
            {
                // A failure in UpdateSms, AddContext or SendSms ends here; if UpdateSms throws,
                // SendSms is never called.
                _log.Error("InteractionSmsPageModeSend SendSms, Exception", x);
                return true;
            }

            return false;
        }
    }
}
