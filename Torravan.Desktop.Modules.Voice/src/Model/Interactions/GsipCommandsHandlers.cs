/*
 * Turns command invocations into preview-service and telephony requests for one interaction. Each
 * handler reads the interaction from the "CommandParameter" entry of its parameter dictionary and
 * acts on that interaction's current enterprise interaction. Execute returns false on success and
 * true on failure. The preview commands share a base that resolves a logger and the preview
 * service once. The voice commands use the inherited container, log and voiceService. The static
 * extension class bypasses the voice service and sends TServer private-service and user-data
 * requests over the interaction's active channel. Answer and resume first scan every interaction
 * on the same media, so they can hold or alternate the other calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Practices.Unity;

using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Extensions;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Voice.Protocols;
using Torravan.Platform.Voice.Protocols.TServer;
using RequestPrivateService = Torravan.Platform.Voice.Protocols.TServer.Requests.Special.RequestPrivateService;

namespace Torravan.Desktop.Modules.Voice.Model.Interactions
{
    /// <summary>
    /// Base for the preview commands. It resolves the logger and the "PreviewService" once, at
    /// construction. On its own, Execute does nothing and returns false.
    /// </summary>
    class PreviewCommand : IElementOfCommand
    {
        /// <summary>
        /// Kept so subclasses can resolve further services when a command runs, not only at
        /// construction.
        /// </summary>
        protected readonly IUnityContainer container;
        protected ILogger log;

        /// <summary>
        /// Resolved by the name "PreviewService" from the enterprise service provider, not from the
        /// Unity container. Both subclasses send their calls to this one instance.
        /// </summary>
        protected IPreviewService previewService;

        public PreviewCommand(IUnityContainer container)
        {
            this.container = container;
            // The root logger is replaced by a child logger. Accept and Decline therefore both log
            // under the "PreviewCommand" child name.
            log = container.Resolve<ILogger>();
            log = log.CreateChildLogger("PreviewCommand");

            var srvProvider = container.Resolve<IEnterpriseServiceProvider>();
            previewService = srvProvider.Resolve<IPreviewService>("PreviewService");
        }

        public virtual string Name { get; set; }

        /// <summary>
        /// The return value means true on failure, false on success. The subclasses follow this
        /// convention.
        /// </summary>
        public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            // Under the return convention, false means the base reports success without doing any
            // work.
            return false;
        }
    }

    /// <summary>
    /// The attribute string declares the expected parameter as "name: type". Execute reads the same
    /// "CommandParameter" key, so a rename must change both places.
    /// </summary>
    [ElementOfCommandAttribute(parameters = @"CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction")]
    class AcceptPreviewCommand : PreviewCommand
    {
        public AcceptPreviewCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Succeeds, returning false, only when previewService.Accept returns normally. Any
        /// exception from Accept is logged and turned into true.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("AcceptPreviewCommand");
            // A missing or wrongly typed CommandParameter yields null. The next line then throws,
            // and the catch block's own use of interaction throws again, so that exception
            // escapes.
            var interaction = parameters.TryGetValue("CommandParameter") as IInteraction;

            try
            {
                // Passes the enterprise-level interaction held by the desktop interaction, not the
                // desktop wrapper itself.
                previewService.Accept(interaction.EntrepriseInteractionCurrent);
                return false;
            }
            catch (Exception e)
            {
                // The log tag pairs the desktop id with the enterprise id. With no current
                // enterprise interaction the tag ends in a slash, such as "[42/]".
                log.Error("Accept, Exception [" + interaction.InteractionId + "/" + (interaction.EntrepriseInteractionCurrent == null ? "" : interaction.EntrepriseInteractionCurrent.Id) + "]", e);
                return true;
            }
        }
    }

    [ElementOfCommandAttribute(parameters = @"CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteraction")]
    class DeclinePreviewCommand : PreviewCommand
    {
        public DeclinePreviewCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Works like AcceptPreviewCommand but calls Decline. Parameter handling, logging layout
        /// and the true-on-failure result are the same.
        /// </summary>
        public override bool  Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("DeclinePreviewCommand");
            var interaction = parameters.TryGetValue("CommandParameter") as IInteraction;

            try
            {
                previewService.Decline(interaction.EntrepriseInteractionCurrent);
                return false;
            }
            catch (Exception e)
            {
                log.Error("Decline, Exception [" + interaction.InteractionId + "/" + (interaction.EntrepriseInteractionCurrent == null ? "" : interaction.EntrepriseInteractionCurrent.Id) + "]", e);
                return true;
            }
        }
    }

    /// <summary>
    /// Private-service requests go straight to the interaction's active channel protocol, not
    /// through IVoiceService. The v parameter is only the extension anchor and is never used.
    /// </summary>
    internal static class VoiceServicePrivateServiseAndRecordingExtension
    {
        /// <summary>
        /// Returns nothing and reports the outcome only through the log. The caller cannot tell
        /// whether the request was sent, rejected or skipped.
        /// </summary>
        public static void SendRequestPrivateServiceForReportingBadQualityOfMedia(this IVoiceService v, IInteraction i, ILogger log)
        {
            // Any interaction that is not an IInteractionVoice, including null, fails this cast
            // and leaves through the early return below.
            var interactionVoice = i as IInteractionVoice;
            // Runs only for voice interactions. Media that is IMediaVoice but not SIP is skipped,
            // while media of any other type falls through and the request is sent.
            if (interactionVoice == null || (interactionVoice.Media is Agents.IMediaVoice && !((interactionVoice.Media as Agents.IMediaVoice).IsSIPMedia)))
            {
                return;
            }

 
            try
            {
                // A new request object is built on every call and never reused.
                var req = RequestPrivateService.Create();
                // A ConnectionId is built from the interaction's connection id. It is disposed at
                // the end of the try block.
                req.ConnID = new ConnectionId(interactionVoice.TConnectionId);
                // Device[0] is assumed to exist. An empty device list throws and ends up in the
                // catch block below.
                req.ThisDN = interactionVoice.Device[0].Name;

                // A fixed literal message id. The recording method instead takes its id from the
                // SIPActiveRecord value.
                req.PrivateMsgID = 3020;

                // With no current enterprise interaction the request is built but never sent, and
                // only the connection id is released.
                if (interactionVoice.EntrepriseInteractionCurrent != null)
                {
                    // The request goes to the protocol of the enterprise interaction's active
                    // channel. The returned event is inspected only to choose a log line.
                    var resp = interactionVoice.EntrepriseInteractionCurrent.ActiveChannel.Protocol.Request(req);
                    // Only EventError and EventPrivateInfo produce a log line. Any other event
                    // type, or a null response, passes without a trace.
                    if (resp is Torravan.Platform.Voice.Protocols.TServer.Events.EventError)
                    {
                        log.DebugFormat("ReportBadQuality Failed for connectionID:{0}", interactionVoice.TConnectionId);
                    }
                    else if (resp is Torravan.Platform.Voice.Protocols.TServer.Events.EventPrivateInfo)
                    {
                        log.DebugFormat("ReportBadQuality sent for connectionID:{0}", interactionVoice.TConnectionId);
                    }
                }

                // This line is reached only when Request does not throw. On an exception the
                // connection id stays undisposed.
                req.ConnID.Dispose();
            }
            catch (Exception e)
            {
                // The interaction is written through its string conversion, not through its ids as
                // in the recording handler.
                log.Error("Report Bad Quality of media  Exception [" + interactionVoice + "]", e);
            }
        }


        /// <summary>
        /// The SIPActiveRecord value selects both the private message sent and the text in every
        /// log line, through cmd.ToString().
        /// </summary>
        public static void SendRequestPrivateServiceForRecording(this Torravan.Enterprise.Services.IVoiceService v, SIPActiveRecord cmd, IInteraction i, ILogger log)
        {
            var interactionVoice = i as IInteractionVoice;
            // Applies the same media filter as the bad-quality report: non-SIP IMediaVoice media
            // are skipped, and other media types go on.
            if (interactionVoice == null || (interactionVoice.Media is Agents.IMediaVoice && !((interactionVoice.Media as Agents.IMediaVoice).IsSIPMedia)))
            {
                return;
            }

            // The "dest" extension is attached only when a recorder URI is configured. With none,
            // the request carries no extensions.
            string mixerURI = VoiceOptions.Default.ActiveVoiceRecordingRecorderURI;
            // Any exception in building or sending the request is caught below, so this method
            // never throws to its caller.
            try
            {
                var req = RequestPrivateService.Create();
                req.ConnID = new ConnectionId(interactionVoice.TConnectionId);
                // The first device's name is used as ThisDN, the same as in the bad-quality
                // report.
                req.ThisDN = interactionVoice.Device[0].Name;
                if (!string.IsNullOrEmpty(mixerURI))
                {
                    // A new collection is created only when a URI exists. Otherwise Extensions is
                    // left as the request created it.
                    req.Extensions = new KeyValueCollection(); 
                    req.Extensions.Add("dest", mixerURI);
                }
                // The SIPActiveRecord value itself is the private message id sent to the switch,
                // so the enum values must match the switch's ids.
                req.PrivateMsgID = (int)cmd;

                if (interactionVoice.EntrepriseInteractionCurrent != null)
                {
                    // Unlike the bad-quality report, success here is recognised by EventACK, not
                    // by EventPrivateInfo.
                    var resp = interactionVoice.EntrepriseInteractionCurrent.ActiveChannel.Protocol.Request(req);
                    if (resp is Torravan.Platform.Voice.Protocols.TServer.Events.EventError)
                    {
                        log.DebugFormat("Request {0} Recording failed for connectionID:{1}", cmd.ToString(), interactionVoice.TConnectionId);
                    }
                    else if (resp is Torravan.Platform.Voice.Protocols.TServer.Events.EventACK)
                    {
                        log.DebugFormat("Request {0} Recording sent for connectionID:{1}", cmd.ToString(), interactionVoice.TConnectionId);

                        // Only a stop request acknowledged with EventACK, with the
                        // ActiveVoiceRecordingUseAckAtStop option set, also writes the
                        // recording-off user data. Error responses and start requests never do.
                        if (VoiceOptions.Default.ActiveVoiceRecordingUseAckAtStop && SIPActiveRecord.GSIP_RECORD_STOP == cmd)
                        {
                            // The only call to SimulateEndRecording. It runs inside this method's
                            // try block, so its exceptions are logged by the catch below.
                            SimulateEndRecording(interactionVoice, log);
                        }

                    }
                }
                
                req.ConnID.Dispose();

            }
            catch (Exception e)
            {
                // Logs the desktop and enterprise ids together with the command name, and leaves
                // the empty-string fallback for a missing enterprise interaction.
                log.Error("RecordCallCommand " + cmd.ToString() + ", Exception [" + interactionVoice.InteractionId + "/" + (interactionVoice.EntrepriseInteractionCurrent == null ? "" : interactionVoice.EntrepriseInteractionCurrent.Id) + "]", e);
            }
        }
        
        /// <summary>
        /// Marks recording as ended by attaching GSIP_RECORD=off to the call and raising
        /// ActiveCallRecordingStopCommandSent once the switch confirms with
        /// EventAttachedDataChanged. It returns quietly for any interaction that is not a concrete
        /// InteractionVoice or has no SIP media.
        /// </summary>
        private static void SimulateEndRecording(IInteraction i, ILogger log)
        {
            // Requires the concrete InteractionVoice class, which exposes OnPropertyChanged and a
            // Media typed with IsSIPMedia. Other IInteractionVoice implementations return here.
            if (!(i is Torravan.Desktop.Modules.Voice.Model.Interactions.InteractionVoice))
            {
                return;            
            }

            var interactionVoice = i as Torravan.Desktop.Modules.Voice.Model.Interactions.InteractionVoice;

            // Media is typed on the concrete class, so IsSIPMedia is read without a cast. A null
            // media returns before any request is built.
            if (interactionVoice == null || interactionVoice.Media == null || !interactionVoice.Media.IsSIPMedia)
            {
                return;
            }

            // A user-data update, not a private service. It attaches GSIP_RECORD=off to the call's
            // attached data.
            var req = Torravan.Platform.Voice.Protocols.TServer.Requests.Userdata.RequestUpdateUserData.Create();
            req.ConnID = new ConnectionId(interactionVoice.TConnectionId);
            req.ThisDN = interactionVoice.Device[0].Name;
            req.UserData = new KeyValueCollection();
            req.UserData.Add("GSIP_RECORD", "off");
            if (interactionVoice.EntrepriseInteractionCurrent != null)
            {
                // Sent over the same active channel protocol as the recording request that
                // triggered it.
                var resp = interactionVoice.EntrepriseInteractionCurrent.ActiveChannel.Protocol.Request(req);
                if (resp is Torravan.Platform.Voice.Protocols.TServer.Events.EventAttachedDataChanged)
                {
                    log.DebugFormat("SimulateEndRecording Sucseed for connectionID:{0}", interactionVoice.TConnectionId);
                    // Raises a change notification for a name that works as an event signal.
                    // Listeners learn that the stop was confirmed by EventAttachedDataChanged.
                    interactionVoice.OnPropertyChanged("ActiveCallRecordingStopCommandSent");
                }
                else
                {
                    // resp is not checked for null here, so a null response would throw ToString
                    // into the caller's catch block.
                    log.DebugFormat("SimulateEndRecording Failed for connectionID:{0} event:{1}", interactionVoice.TConnectionId, resp.ToString());
                }
            }
            // The connection id is disposed only on this path. An exception from Request leaves it
            // to the caller's handler.
            req.ConnID.Dispose();
        }

    }


    /// <summary>
    /// Three parameters, separated by '|'. Reasons and Extensions are used for the hold requests,
    /// and AnswerCall receives only Reasons.
    /// </summary>
    [ElementOfCommandAttribute(parameters = @"CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionVoice|
                Reasons: Torravan.Platform.Commons.Collections.KeyValueCollection|
                Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection")]
    class AnswerCallCommand : InteractionVoiceCommand
    {
        public AnswerCallCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// First puts every other active, holdable call on the same media on hold, then answers the
        /// requested call. Returns true only when the answer step throws.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("AnswerCallCommand");
            // No null check is made. A null CommandParameter makes the loop below throw outside
            // any try block, so the exception leaves Execute.
            var interactionVoice = parameters.TryGetValue("CommandParameter") as IInteractionVoice;

            // Implementing auto hold call
            var interactions = container.Resolve<IInteractionManager>().Interactions.ToArray();
            foreach (var interaction in interactions)
            {
                var iVoice = interaction as IInteractionVoice;
                // Selects calls on the same media, compared with ==, but with a different
                // InteractionId. For example, with call A active and call B ringing on one line,
                // answering B holds A.
                if (iVoice != null && iVoice.Media == interactionVoice.Media && iVoice.InteractionId != interactionVoice.InteractionId)
                {
                    // A call is held only if it has an enterprise interaction, is non-idle and
                    // reports that hold is possible. Other calls on the media are left as they
                    // are.
                    if (iVoice.EntrepriseInteractionCurrent != null
                        && iVoice.EntrepriseInteractionCurrent.IsNonIdle()
                        && iVoice.IsItPossibleToHoldCall)
                    {
                        try
                        {
                            voiceService.HoldCall(iVoice.EntrepriseInteractionCurrent,
                                parameters.TryGetValue("Reasons") as Torravan.Platform.Commons.Collections.KeyValueCollection,
                                parameters.TryGetValue("Extensions") as Torravan.Platform.Commons.Collections.KeyValueCollection);
                        }
                        catch (Exception e)
                        {
                            // A failed hold is logged per call and does not stop the loop or the
                            // answer that follows.
                            log.Error("AnswerCallCommand HoldCall, Exception [" + iVoice.InteractionId + "]", e);
                        }
                    }
                }
            }
        
            try
            {
                // A call already released is not answered, but the command still reports success
                // by returning false.
                if (interactionVoice.State == Torravan.Enterprise.Model.Interaction.InteractionStateType.Release)
                {
                    log.Debug("Interaction is ended. So, the answer operation is cancelled");
                }   
                else 
                {
                    // Extensions are read for the hold requests but not passed to AnswerCall.
                    voiceService.AnswerCall(interactionVoice.EntrepriseInteractionCurrent,
                                            parameters.TryGetValue("Reasons") as Torravan.Platform.Commons.Collections.KeyValueCollection);                
                }

                return false;
            }
            catch (Exception e)
            {
                // EntrepriseInteractionCurrent is not null-checked here, unlike in the other
                // handlers.
                log.Error("AnswerCallCommand AnswerCall, Exception [" + interactionVoice.InteractionId + "/" + interactionVoice.EntrepriseInteractionCurrent.Id + "]", e);
                return true;
            }
        }
    }

    [ElementOfCommandAttribute(parameters = @"CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionVoice|
                Reasons: Torravan.Platform.Commons.Collections.KeyValueCollection|
                Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection")]
    class ReleaseCallCommand : InteractionVoiceCommand
    {
        public ReleaseCallCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Returns true only when ReleaseCall throws. It does not wait for the release to finish.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Info("ReleaseCallCommand");
            var interactionVoice = parameters.TryGetValue("CommandParameter") as IInteractionVoice;
            try
            {
                // Releasing an idle interaction only logs a warning and counts as success.
                if(!interactionVoice.IsIdle)
                {
                    // Forwards both Reasons and Extensions, each null when absent or of the wrong
                    // type.
                    voiceService.ReleaseCall(interactionVoice.EntrepriseInteractionCurrent,
                                            parameters.TryGetValue("Reasons") as Torravan.Platform.Commons.Collections.KeyValueCollection,
                                            parameters.TryGetValue("Extensions") as Torravan.Platform.Commons.Collections.KeyValueCollection);
                }
                else
                {
                    log.WarnFormat("ReleaseCallCommand the interaction {0} is already released", interactionVoice);
                }

                return false;
            }
            catch (Exception e)
            {
                log.Error("ReleaseCall, Exception [" + interactionVoice.InteractionId + "/" + (interactionVoice.EntrepriseInteractionCurrent == null ? "" : interactionVoice.EntrepriseInteractionCurrent.Id) + "]", e);
                return true;
            }
        }
    }

    [ElementOfCommandAttribute(parameters = @"CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionVoice|
                OtherDn: System.String|
                OtherDnLocation: System.String|
                Reasons: Torravan.Platform.Commons.Collections.KeyValueCollection|
                Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection")]
    class RedirectCallCommand : InteractionVoiceCommand
    {
        public RedirectCallCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Picks between an unconditional redirect and one of three reject methods, using
        /// OtherDnLocation, the media's switch name and RejectMethod. Every path passes the same
        /// context guid.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Info("RedirectCallCommand");
            var interactionVoice = parameters.TryGetValue("CommandParameter") as IInteractionVoice;
            // This is the only command that rejects a missing CommandParameter. It returns true
            // rather than throwing.
            if (interactionVoice == null)
            {
                log.Error("RedirectCallCommand cannot execute: interactionVoice is null");
                return true;
            }

            try
            {
                string otherDn = parameters.TryGetValue("OtherDn") as string;
                string otherDnLocation = parameters.TryGetValue("OtherDnLocation") as string;
                // RejectMethod is read even though the attribute does not declare it. It matters
                // only when the redirect crosses to another switch.
                string rejectMethod = parameters.TryGetValue("RejectMethod") as string;
                var reasons = parameters.TryGetValue("Reasons") as Torravan.Platform.Commons.Collections.KeyValueCollection;
                var extensions = parameters.TryGetValue("Extensions") as Torravan.Platform.Commons.Collections.KeyValueCollection;

                // The context is added before any switch request so its guid can be passed with
                // that request. It is registered whether or not the request later succeeds, and it
                // carries the interaction, a close reason and the Released state.
                var contextGuid = "";
                // AddContext is given an empty guid, and the guid it returns replaces contextGuid.
                // That returned value is the one sent with the switch request.
                contextGuid = this.container.Resolve<Torravan.Desktop.Modules.Core.Utils.Context.IContextManager>().AddContext(
                    contextGuid,
                    "InteractionVoiceContext",
                    new InteractionVoiceContext()
                    {
                        Command = InteractionVoiceContextCommand.CloseInteraction,
                        UserData = new Dictionary<string,object>()
                    {
                        { "CloseInteraction", interactionVoice },
                        { "CloseThisInteractionReason", "RedirectCallCommand" }                        
                    },
                        State = Torravan.Enterprise.Model.Interaction.InteractionStateType.Release
                    });

                // If OtherDNLocation is not defined in the configuration, then implementing an unconditional redirection
                if (string.IsNullOrEmpty(otherDnLocation))
                {
                    // An empty or null location redirects straight to otherDn on the current
                    // switch.
                    voiceService.RedirectCall(interactionVoice.EntrepriseInteractionCurrent,
                                              otherDn,
                                              reasons,
                                              extensions,
                                              contextGuid);
                }
                else
                {
                    // Only IMediaVoice media carry a SwitchName. Without one the code cannot
                    // compare locations and falls back to a plain redirect.
                    var mediaVoice = interactionVoice.Media as Torravan.Desktop.Modules.Voice.Model.Agents.IMediaVoice;
                    if (mediaVoice == null)
                    {
                        // No IMediaVoice => unconditional redirection
                        voiceService.RedirectCall(interactionVoice.EntrepriseInteractionCurrent,
                                                  otherDn,
                                                  reasons,
                                                  extensions,
                                                  contextGuid);
                    }
                    else if (mediaVoice.SwitchName == otherDnLocation)
                    {
                        // If OtherDNLocation is the same as the switch then implementing an unconditional redirection
                        voiceService.RedirectCall(interactionVoice.EntrepriseInteractionCurrent,
                                                  otherDn,
                                                  reasons,
                                                  extensions,
                                                  contextGuid);
                    }
                    else
                    {
                        // Implementing a redirection through another method
                        if ((!string.Equals("pullback", rejectMethod, StringComparison.InvariantCultureIgnoreCase))
                            && (!string.Equals("sst", rejectMethod, StringComparison.InvariantCultureIgnoreCase))
                            && (!string.Equals("release", rejectMethod, StringComparison.InvariantCultureIgnoreCase)))
                        {
                            // Fail-safe: falling back to default
                            rejectMethod = "pullback";
                        }

                        // Only "pullback", "sst" or "release" reach here, because any other value,
                        // including null, was replaced with "pullback" just above. That makes the
                        // default branch unreachable and ToLower safe, and it lets mixed-case
                        // values such as "SST" match the lowercase cases.
                        switch (rejectMethod.ToLower())
                        {
                            // Pullback transfers to the location only, with no destination DN. The
                            // switch handles it through the transaction-type extension.
                            case "pullback":
                                if (log.IsDebugEnabled)
                                {
                                    log.DebugFormat("Implementing 'reject' through the 'pullback' method (single step transfer with no OtherDN) for interaction {0}", interactionVoice.InteractionId);
                                }

                                // Extensions are created on demand so the transaction type can
                                // always be set. The caller's collection, when given, is changed
                                // in place.
                                if (extensions == null)
                                {
                                    extensions = new Torravan.Platform.Commons.Collections.KeyValueCollection();
                                }
                                // In the pullback path the transfer is sent with an empty OtherDN
                                // and only the location. The "iscc-xaction-type" extension carries
                                // the pullback intent to the switch.
                                extensions["iscc-xaction-type"] = "pullback";
                                // Reasons and the context guid are passed on, and user data is
                                // left null.
                                voiceService.SingleStepTransfer(interactionVoice.EntrepriseInteractionCurrent,
                                    "", // otherDN
                                    otherDnLocation, // otherDNLocation
                                    null, // userdata
                                    reasons,
                                    extensions,
                                    contextGuid);
                                break;

                            // A single-step transfer to otherDn at the other location, with the
                            // caller's extensions left unchanged.
                            case "sst":
                                if (log.IsDebugEnabled)
                                {
                                    log.DebugFormat("Implementing 'reject' through the 'SingleStepTransfer' method for interaction {0}", interactionVoice.InteractionId);
                                }

                                voiceService.SingleStepTransfer(interactionVoice.EntrepriseInteractionCurrent,
                                    otherDn, // otherDN
                                    otherDnLocation, // otherDNLocation
                                    null, // userdata
                                    reasons,
                                    extensions,
                                    contextGuid);
                                break;

                            // Rejects by releasing the call. Unlike ReleaseCallCommand, it passes
                            // the context guid.
                            case "release":
                                if (log.IsDebugEnabled)
                                {
                                    log.DebugFormat("Implementing 'reject' through the 'releaseCall' method for interaction {0}", interactionVoice.InteractionId);
                                }
                                voiceService.ReleaseCall(interactionVoice.EntrepriseInteractionCurrent, reasons, extensions, contextGuid);
                                break;

                            default:
                                break;
                        }
                    }
                }

                // Success is reported once the chosen service call returns. The context added
                // above remains registered either way.
                return false;
            }
            catch (Exception e)
            {
                log.Error("RedirectCallCommand, Exception [" + interactionVoice.InteractionId + "/" + (interactionVoice.EntrepriseInteractionCurrent == null ? "" : interactionVoice.EntrepriseInteractionCurrent.Id) + "]", e);
                return true;
            }
        }
    }



    [ElementOfCommandAttribute(parameters = @"CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionVoice|
                Reasons: Torravan.Platform.Commons.Collections.KeyValueCollection|
                Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection")]
    class HoldCallCommand : InteractionVoiceCommand
    {
        public HoldCallCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Forwards Reasons and Extensions to HoldCall. Unlike retrieve and release, it never
        /// returns true.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Info("HoldCallCommand");
            var interactionVoice = parameters.TryGetValue("CommandParameter") as IInteractionVoice;

            try
            {
                voiceService.HoldCall(interactionVoice.EntrepriseInteractionCurrent,
                                            parameters.TryGetValue("Reasons") as Torravan.Platform.Commons.Collections.KeyValueCollection,
                                            parameters.TryGetValue("Extensions") as Torravan.Platform.Commons.Collections.KeyValueCollection);
            }
            catch (Exception e)
            {
                log.Error("HoldCall, Exception [" + interactionVoice.InteractionId + "/" + (interactionVoice.EntrepriseInteractionCurrent == null ? "" : interactionVoice.EntrepriseInteractionCurrent.Id) + "]", e);
            }

            // Hold always reports success. Errors are logged and swallowed.
            return false;
        }
    }


    [ElementOfCommandAttribute(parameters = @"CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionVoice|
                Reasons: Torravan.Platform.Commons.Collections.KeyValueCollection|
                Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection")]
    class RetrieveCallCommand : InteractionVoiceCommand
    {
        public RetrieveCallCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Returns true when RetrieveCall throws, so a failed retrieve shows up as a failure,
        /// unlike a failed hold.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Info("RetrieveCallCommand");
            var interactionVoice = parameters.TryGetValue("CommandParameter") as IInteractionVoice;

            try
            {
                voiceService.RetrieveCall(interactionVoice.EntrepriseInteractionCurrent,
                                            parameters.TryGetValue("Reasons") as Torravan.Platform.Commons.Collections.KeyValueCollection,
                                            parameters.TryGetValue("Extensions") as Torravan.Platform.Commons.Collections.KeyValueCollection);

                return false;
            }
            catch (Exception e)
            {
                log.Error("RetrieveCall, Exception [" + interactionVoice.InteractionId + "/" + (interactionVoice.EntrepriseInteractionCurrent == null ? "" : interactionVoice.EntrepriseInteractionCurrent.Id) + "]", e);
                return true;
            }
        }
    }


    [ElementOfCommandAttribute(parameters = @"CommandParameter: Torravan.Desktop.Modules.Core.Model.Interactions.IInteractionVoice|
                Reasons: Torravan.Platform.Commons.Collections.KeyValueCollection|
                Extensions: Torravan.Platform.Commons.Collections.KeyValueCollection")]
    class ResumeCommand : InteractionVoiceCommand
    {
        public ResumeCommand(IUnityContainer container)
            : base(container)
        {
        }

        /// <summary>
        /// Makes the requested call the active one on its media. It alternates with another active
        /// call when possible, otherwise holds the other calls and then retrieves this one.
        /// </summary>
        public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progress)
        {
            log.Info("ResumeCommand");
            var interactionVoice = parameters.TryGetValue("CommandParameter") as IInteractionVoice;

            // Implementing auto hold call
            bool retrieve = true;
            var interactions = container.Resolve<IInteractionManager>().Interactions.ToArray();
            foreach (var interaction in interactions)
            {
                var iVoice = interaction as IInteractionVoice;
                // Uses the same media and id filter as AnswerCallCommand. Non-voice interactions
                // and the resumed call itself are skipped.
                if (iVoice != null && iVoice.Media == interactionVoice.Media && iVoice.InteractionId != interactionVoice.InteractionId)
                {
                    if (iVoice.EntrepriseInteractionCurrent != null && iVoice.EntrepriseInteractionCurrent.IsNonIdle())
                    {
                        // Alternation
                        if (iVoice.IsItPossibleToAlternate)
                        {
                            // Once any alternate is tried, retrieve stays false even if
                            // AlternateCall throws, so the call is not retrieved.
                            retrieve = false;

                            try
                            {
                                log.InfoFormat("ResumeCommand by AlternateCall {0}", iVoice);

                                // Called on the other call's enterprise interaction, not on the
                                // resumed one. The swap is requested from the call that is
                                // currently active.
                                voiceService.AlternateCall(iVoice.EntrepriseInteractionCurrent,
                                                            parameters.TryGetValue("Reasons") as Torravan.Platform.Commons.Collections.KeyValueCollection,
                                                            parameters.TryGetValue("Extensions") as Torravan.Platform.Commons.Collections.KeyValueCollection);
                            }
                            catch (Exception e)
                            {
                                // The log names the resumed interaction's ids, not those of the
                                // call that failed to alternate.
                                log.Error("ResumeCommand AlternateCall, Exception [" + interactionVoice.InteractionId + "/" + interactionVoice.EntrepriseInteractionCurrent.Id + "]", e);
                            }

                            // An alternated call is never also held.
                            continue;
                        }

                        // Implementing auto hold call
                        if (iVoice.IsItPossibleToHoldCall || iVoice.State == Torravan.Enterprise.Model.Interaction.InteractionStateType.Queued || iVoice.State == Torravan.Enterprise.Model.Interaction.InteractionStateType.Ringing)
                        {
                            try
                            {
                                log.InfoFormat("ResumeCommand by HoldCall {0}", iVoice);

                                voiceService.HoldCall(iVoice.EntrepriseInteractionCurrent,
                                                      parameters.TryGetValue("Reasons") as Torravan.Platform.Commons.Collections.KeyValueCollection,
                                                      parameters.TryGetValue("Extensions") as Torravan.Platform.Commons.Collections.KeyValueCollection);

                            }
                            catch (Exception e)
                            {
                                // As with the alternate failure, the ids logged belong to the
                                // interaction being resumed.
                                log.Error("ResumeCommand HoldCall, Exception [" + interactionVoice.InteractionId + "/" + interactionVoice.EntrepriseInteractionCurrent.Id + "]", e);
                            }
                        }
                    }
                }
            }

            // Example: with call A held and call B active, resuming A alternates with B if B
            // allows it. Otherwise B is held and A is retrieved here.
            if (retrieve)
            {
                try
                {
                    log.InfoFormat("ResumeCommand by RetrieveCall {0}", interactionVoice);

                    voiceService.RetrieveCall(interactionVoice.EntrepriseInteractionCurrent,
                                                parameters.TryGetValue("Reasons") as Torravan.Platform.Commons.Collections.KeyValueCollection,
                                                parameters.TryGetValue("Extensions") as Torravan.Platform.Commons.Collections.KeyValueCollection);

                }
                catch (Exception e)
                {
                    log.Error("ResumeCommand RetrieveCall, Exception [" + interactionVoice.InteractionId + "/" + (interactionVoice.EntrepriseInteractionCurrent == null ? "" : interactionVoice.EntrepriseInteractionCurrent.Id) + "]", e);
                }
            }

            // Resume always reports success. Each failure inside is only logged.
            return false;
        }
    }
}
