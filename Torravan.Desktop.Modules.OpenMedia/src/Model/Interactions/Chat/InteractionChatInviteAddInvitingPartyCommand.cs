/*
 * Adds a pending invited party to an existing chat interaction. The chat is looked up by the
 * interaction id string in CommandParameter. The label shown for the party is built from
 * DisplayObject, Destination and Type, then passed with the destination to AddInvitingParty. The
 * chat invite create command registers this as the begin command of its extended action.
 */
using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Chat
{
    [ElementOfCommand(parameters = @"CommandParameter: System.String |
								   Destination: System.String|
								   DisplayObject: Torravan.Desktop.Infrastructure.ObjectFormat.IFormattedObject
								   Type: System.String")]
    class InteractionChatInviteAddInvitingPartyCommand : InteractionChatInviteCommand
    {
        public InteractionChatInviteAddInvitingPartyCommand(IUnityContainer container)
            : base(container)
        {
        }

        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("InteractionChatInviteAddInvitingPartyCommand");

            // CommandParameter holds the interaction id as a string, not the interaction itself.
            // The lookup result is cast with as, so an interaction that is not a chat gives null.
            var key = parameters.TryGetValue("CommandParameter") as String;
            var intChat = InteractionManager.GetInteractionById(key) as IInteractionChat;

            try
            {
                var destination = parameters.TryGetValue("Destination") as string;

                var displayObj = parameters.TryGetValue("DisplayObject") as IFormattedObject;
                var type = parameters.TryGetValue("Type") as string;
                // With an empty or missing destination nothing is added, and the command still
                // returns true.
                if (!string.IsNullOrEmpty(destination))
                {
                    var displayString = "";
                    if (displayObj != null)
                    {
                        displayString = displayObj.FormattedString;
                    }
                    // The formatted string is preferred. A missing display object or an empty
                    // formatted string falls back to the raw destination, e.g. destination "Q1"
                    // with no display object gives the label "Q1".
                    if (string.IsNullOrEmpty(displayString))
                    {
                        displayString = destination;
                    }
                    // Only these three target types are wrapped in a localized template, with the
                    // label passed as the Text argument. For example, type "Skill" and label "Q1"
                    // go through Internal.Conference.Target.Skill. Any other type, or null, leaves
                    // the label unchanged.
                    if (type == "AgentGroup")
                    {
                        displayString = LanguageDictionary.Current.TranslateFormat("Internal.Conference.Target.AgentGroup",
                                                    "Text", displayString);
                    }
                    else if (type == "Skill")
                    {
                        displayString = LanguageDictionary.Current.TranslateFormat("Internal.Conference.Target.Skill",
                                                    "Text", displayString);
                    }
                    else if (type == "InteractionQueue")
                    {
                        displayString = LanguageDictionary.Current.TranslateFormat(
                            "Internal.Conference.Target.InteractionQueue",
                                                    "Text", displayString);
                    }
                    if (log.IsDebugEnabled)
                    {
                        log.DebugFormat("Add InvitingParty {0}/{1} {2}", destination, type, intChat);
                    }   
                    intChat.AddInvitingParty(destination,displayString);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown; this path returns true just as the
                // normal path does.
                log.Error("InteractionChatInviteAddInvitingPartyCommand StopProcessing, Exception", ex);
                return true;
            }
            return true;
        }
    }
}
