/*
 * Static helpers for service strategies. They find voice interactions that share a device with a
 * given one, copy key-value data attached to a message into the attribute store of an identity or
 * device, keep a per-interaction history of payload contexts and search it for ordered message
 * ids, and send device and openmedia protocol requests over a client channel. Each protocol sender
 * first looks up a named request on the channel and throws ChannelException if it is missing; most
 * of them then send nothing when the controller already reports the target state. getHeader and
 * IsSequenceFound share data only through the "PayLoadHistory" dictionary resolved from the
 * container.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons;
using Torravan.Platform.Commons.Collections;

using Torravan.Platform.ApplicationBlocks.Commons;

using Torravan.Enterprise.Core;
using Torravan.Enterprise.Core.Envelope;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.ServiceModel;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Identity;
using Torravan.Enterprise.Model.Protocol;

using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Interaction;

namespace Torravan.Enterprise.Services.Strategy
{
    /*
     * Helper Class for Service usefull fonctions
     */
    public class StrategyHelper
    {
        /// <summary>
        /// Returns the first interaction that is not the given one, is not in a Monitoring,
        /// Monitored or Consult profile, is not Completed, and shares a device with it. If none
        /// matches, it returns the given interaction itself, so callers tell "found" from "not
        /// found" by comparing the result with the argument. A null interaction returns null.
        /// </summary>
        public static IInteraction FindOtherEngagedInteractions(IVoiceService interactionService, IInteraction interaction)
        {
            if (interaction == null)
                return null;

            // Takes every interaction the service holds. A null array skips the search and falls
            // through to returning the input.
            IInteraction[] interactions = interactionService.GetInteractions();
            if (interactions != null)
            {
                foreach (IInteraction intr in interactions)
                {
                    // Equals excludes the input itself. The candidates are checked in the order
                    // the service returns them, so with several matches only the first is
                    // returned.
                    if (!intr.Equals(interaction)
                        && intr.Profile != ProfileType.Monitoring
                        && intr.Profile != ProfileType.Monitored
                        && intr.Profile != ProfileType.Consult
                        && !(intr.State == InteractionStateType.Completed)
                        && IsSameDevice(intr, interaction))
                        return intr;
                }
            }
            // Reached when nothing else qualified; the input is handed back unchanged rather than
            // null.
            return interaction;
        }

        /// <summary>
        /// Compares every device of the first owner with every device of the second. A null
        /// interaction, owner or device collection gives false.
        /// </summary>
        static bool IsSameDevice(IInteraction i1, IInteraction i2)
        {
            if (i1 != null && i2 != null)
            {
                if (i1.Owner != null && i2.Owner != null)
                {
                    var devices = i1.Owner.Device;
                    var devices2 = i2.Owner.Device;
                    if (devices != null && devices2 != null)
                    {
                        foreach (IDevice device in devices)
                        {
                            foreach (IDevice device2 in devices2)
                            {
                                // Both names must be non-null, but the match itself is on
                                // ToString, not on Name.
                                if (device.Name != null && device2.Name != null
                                    && device.ToString().Equals(device2.ToString()))
                                {
                                    // Any pair of devices where both have a name and whose
                                    // string forms are equal makes the result true. If no such
                                    // pair exists, the result is false.
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// Finds the interaction regarded as primary for the given one. With RelatedId set, it
        /// searches the interactions under each related id in order. Without it, it looks for a
        /// Monitoring interaction whose first related id is this interaction's Id. In every case
        /// the candidate must share a device, and the input is returned when nothing matches.
        /// </summary>
        public static IInteraction SearchPrimaryInteraction(IVoiceService interactionService, IInteraction interaction)
        {
            if (interaction != null)
            {
                if (interaction.RelatedId != null)
                {
                    if (interactionService != null)
                    {
                        // Each related id is queried separately; the first match across all ids
                        // wins.
                        foreach (string t in interaction.RelatedId)
                        {
                            IInteraction[] interactions = interactionService.GetInteractions(t);
                            foreach (IInteraction item in interactions)
                            {
                                // Non-monitoring interactions match on device alone, whatever
                                // their state.
                                if (item.Profile != ProfileType.Monitoring)
                                {
                                    if (IsSameDevice(item, interaction))
                                    {
                                        return item;
                                    }

                                }
                                else
                                {
                                    // Monitoring interactions count only while Active, OnHold or
                                    // Created, so finished monitoring sessions are passed over.
                                    if (item.State == InteractionStateType.Active || item.State == InteractionStateType.OnHold || item.State == InteractionStateType.Created)
                                    {
                                        if (IsSameDevice(item, interaction))
                                        {
                                            return item;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Reverse lookup: the interaction has no related ids, so the one that points
                    // back to it is searched for instead.
                    IInteraction[] interactions = interactionService.GetInteractions();
                    if (interactions != null)
                    {
                        if (interaction != null)
                        {
                            foreach (IInteraction item in interactions)
                            {
                                if (item.Profile == ProfileType.Monitoring)
                                {
                                    // Only the first related id is compared. For example, a
                                    // Monitoring item with RelatedId {"A", "B"} matches an
                                    // interaction with Id "A" but not one with Id "B".
                                    if (item.RelatedId != null && (item.RelatedId.GetLength(0) > 0))
                                    {
                                        if (item.RelatedId[0] == interaction.Id)
                                        {
                                            if (IsSameDevice(item, interaction))
                                            {
                                                return item;
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
            }
            // Fallback for a null input, for no match, or for a null service in the RelatedId
            // branch.
            return interaction;
        }


        /// <summary>
        /// Asks the PST service which actions are possible for the interaction and stores the
        /// resulting flags on it. Nothing happens when pstService is null.
        /// </summary>
        public static void UpdatePST(IPSTService pstService, IInteraction interaction)
        {
            if (pstService != null)
            {
                // The cast requires the concrete Torravan.Enterprise.Interaction.Interaction type;
                // any other IInteraction throws InvalidCastException here.
                bool[] actionsTransitions = pstService.ArePossible(interaction);
                ((Torravan.Enterprise.Interaction.Interaction)interaction).SetActionsTransitions(actionsTransitions);
            }
        }

        /// <summary>
        /// Empties the attribute set stored under key on the device; a key with no attribute set is
        /// ignored.
        /// </summary>
        public static void ClearData(IDevice device, string key)
        {
            IAttributeDataManager<IDynamicAttribute> attr = device.Attributes[key];
            if (attr != null)
            {
                attr.RemoveAll();
            }
        }

        /// <summary>
        /// Same as the device overload, applied to an identity's attributes.
        /// </summary>
        public static void ClearData(IIdentity identity, string key)
        {
            IAttributeDataManager<IDynamicAttribute> attr = identity.Attributes[key];
            if (attr != null)
            {
                attr.RemoveAll();
            }
        }

        /// <summary>
        /// Syncs the key-value collection carried by msg under key into the identity's attribute
        /// set under the same key. It returns true when the stored data was cleared or any value
        /// differs, and false when the msg is null, nothing changed, or the identity has no
        /// attribute set for key.
        /// </summary>
        public static bool ProcessData(IMessage msg, IIdentity identity, string key)
        {
            bool reset = false;

            if (msg != null)
            {
                // The as cast yields null both when the message has no entry for key and when the
                // entry is not a KeyValueCollection; either case goes to the else branch.
                KeyValueCollection attachedData = msg[key] as KeyValueCollection;

                if (attachedData != null)
                {
                    IAttributeDataManager<IDynamicAttribute> attr = identity.Attributes[key];
                    // When the message carries data but the identity has no attribute set for key,
                    // nothing is written and false is returned.
                    if (attr != null)
                    {
                        string[] nbKeysMsg = ((KeyValueCollection)attachedData).AllKeys;
                        string[] nbKeysAttr = attr.AllKeys;

                        // A change in key count clears the store before the copy below. For
                        // example, stored {a, b} against incoming {a} gives 2 versus 1, so the
                        // store is cleared, reset is true, and only a is written back.
                        reset = nbKeysMsg.GetLength(0) != nbKeysAttr.GetLength(0);
                        if (reset)
                            attr.RemoveAll();

                        // change is not cleared between keys, but once it is true, reset is
                        // already true, so the returned value is the same.
                        bool change = false;
                        foreach (string strKey in nbKeysMsg)
                        {
                            // Only string and int elements are compared. A key of any other stored
                            // type leaves change as it was and is still overwritten below.
                            if (attr.GetElementType(strKey) == typeof(string))
                            {
                                if (((KeyValueCollection)attachedData)[strKey] is string)
                                    change = !attr.GetElementAsString(strKey).Equals((string)((KeyValueCollection)attachedData)[strKey]);
                                else
                                    change = true;
                            }
                            else if (attr.GetElementType(strKey) == typeof(int))
                            {
                                if (((KeyValueCollection)attachedData)[strKey] is int)
                                    change = attr.GetElementAsInt(strKey) != ((int)((KeyValueCollection)attachedData)[strKey]);
                                else
                                    change = true;
                            }

                            // Example: stored {a:"x", b:1} and incoming {a:"x", b:2} have equal
                            // counts; a is unchanged, b differs, so reset becomes true.
                            if (change)
                                reset = true;

                            // Every incoming key is written, whether or not it changed, so the
                            // store ends up holding the message's values.
                            attr.SetElement(strKey, ((KeyValueCollection)attachedData)[strKey]);
                        }
                    }
                }
                else
                {
                    // The message no longer carries data for key, so existing stored data is
                    // removed and reported as a reset.
                    if (attachedData == null && identity.Attributes[key] != null)
                    {
                        identity.Attributes[key].RemoveAll();
                        reset = true;
                    }
                }
            }
            return reset;
        }

        /// <summary>
        /// Same algorithm as the identity overload, applied to the device's attribute set; see that
        /// method for the rules and examples.
        /// </summary>
        public static bool ProcessData(IMessage msg, IDevice device, string key)
        {
            bool reset = false;

            if (msg != null)
            {
                KeyValueCollection attachedData = msg[key] as KeyValueCollection;

                if (attachedData != null)
                {
                    IAttributeDataManager<IDynamicAttribute> attr = device.Attributes[key];
                    if (attr != null)
                    {
                        string[] nbKeysMsg = ((KeyValueCollection)attachedData).AllKeys;
                        string[] nbKeysAttr = attr.AllKeys;

                        reset = nbKeysMsg.GetLength(0) != nbKeysAttr.GetLength(0);
                        if (reset)
                            attr.RemoveAll();

                        bool change = false;
                        foreach (string strKey in nbKeysMsg)
                        {
                            if (attr.GetElementType(strKey) == typeof(string))
                            {
                                if (((KeyValueCollection)attachedData)[strKey] is string)
                                    change = !attr.GetElementAsString(strKey).Equals((string)((KeyValueCollection)attachedData)[strKey]);
                                else
                                    change = true;
                            }
                            else if (attr.GetElementType(strKey) == typeof(int))
                            {
                                if (((KeyValueCollection)attachedData)[strKey] is int)
                                    change = attr.GetElementAsInt(strKey) != ((int)((KeyValueCollection)attachedData)[strKey]);
                                else
                                    change = true;
                            }

                            if (change)
                                reset = true;

                            attr.SetElement(strKey, ((KeyValueCollection)attachedData)[strKey]);
                        }
                    }
                }
                else
                {
                    if (attachedData == null && device.Attributes[key] != null)
                    {
                        device.Attributes[key].RemoveAll();
                        reset = true;
                    }
                }
            }
            return reset;
        }

        /// <summary>
        /// Maps a numeric media code to MediaType; only 0 gives Voice, and every other value, 100
        /// included, gives Invalid.
        /// </summary>
        public static MediaType GetMediaType(int data)
        {
            switch (data)
            {
                case 0:
                    return MediaType.Voice;
                case 100:
                    return MediaType.Invalid;
            }
            return MediaType.Invalid;
        }

        /// <summary>
        /// Sends the device protocol's Activate request with the given extensions. It throws
        /// ChannelException when the channel lacks a "device" protocol or that protocol has no
        /// Activate request.
        /// </summary>
        public static void Activate(IDevice device, IClientChannel channel, Torravan.Platform.Commons.Collections.KeyValueCollection extensions)
        {
            // Both a missing "device" protocol and a protocol without the request leave pr null
            // and lead to the throw below.
            IProtocolRequest pr = channel.EnterpriseProtocols["device"] != null ? channel.EnterpriseProtocols["device"].GetProtocolRequest("Activate") : null;
            if (pr == null)
            {
                throw new Torravan.Enterprise.Exceptions.Channel.ChannelException(
                    Torravan.Enterprise.Exceptions.Channel.ChannelErrorCode.ProtocolUnavailable, "Device protocol not immplemented");
            }

            var c = device.Controller as IController;
            // The request is sent only when the controller is an IController whose state text is
            // not "registered", compared without case. A null or non-IController controller sends
            // nothing.
            if (c != null && !c.State.ToString().Equals("registered", StringComparison.OrdinalIgnoreCase))
            {
                var idn = device as IDN;
                // The third argument is the IDN's DnAdress cast to int, or 1 when the device is
                // not an IDN.
                pr.With(device, 0, idn != null? (int)idn.DnAdress: 1, extensions).To(channel);
            }
        }

        /// <summary>
        /// Same Activate request as the overloads, but with no controller-state check, so it is
        /// sent even for a device whose controller already reports registered; extensions are
        /// always null.
        /// </summary>
        public static void ActivateEvenIfAlreadyRegistered(IDevice device, IClientChannel channel)
        {
            IProtocolRequest pr = channel.EnterpriseProtocols["device"] != null ? channel.EnterpriseProtocols["device"].GetProtocolRequest("Activate") : null;
            if (pr == null)
            {
                throw new Torravan.Enterprise.Exceptions.Channel.ChannelException(
                    Torravan.Enterprise.Exceptions.Channel.ChannelErrorCode.ProtocolUnavailable, "Device protocol not immplemented");
            }

            var idn = device as IDN;
            pr.With(device, 0, idn != null ? (int)idn.DnAdress : 1, null).To(channel);
        }

        /// <summary>
        /// Activate without extensions: same protocol check, same state check and same arguments as
        /// the overload above, with null extensions.
        /// </summary>
        public static void Activate(IDevice device, IClientChannel channel)
        {
            IProtocolRequest pr = channel.EnterpriseProtocols["device"] != null ? channel.EnterpriseProtocols["device"].GetProtocolRequest("Activate") : null;
            if (pr == null)
            {
                throw new Torravan.Enterprise.Exceptions.Channel.ChannelException(
                    Torravan.Enterprise.Exceptions.Channel.ChannelErrorCode.ProtocolUnavailable, "Device protocol not immplemented");
            }

            var c = device.Controller as IController;
            if (c != null && !c.State.ToString().Equals("registered", StringComparison.OrdinalIgnoreCase))
            {
                var idn = device as IDN;
                pr.With(device, 0, idn != null ? (int)idn.DnAdress : 1, null).To(channel);
            }
        }

        /// <summary>
        /// Sends the device protocol's Unactivate request without checking the controller state.
        /// </summary>
        public static void Unactivate(IDevice device, IClientChannel channel)
        {
            IProtocolRequest pr = channel.EnterpriseProtocols["device"] != null ? channel.EnterpriseProtocols["device"].GetProtocolRequest("Unactivate") : null;
            if (pr == null)
            {
                throw new Torravan.Enterprise.Exceptions.Channel.ChannelException(
                    Torravan.Enterprise.Exceptions.Channel.ChannelErrorCode.ProtocolUnavailable, "Device protocol not immplemented");
            }

            // Unlike Activate, both numeric arguments are 0 here, whatever the device type.
            pr.With(device, 0, 0, null).To(channel);
        }

        /// <summary>
        /// Sends QueryAddress with the same argument rules as Activate: DnAdress for an IDN, 1
        /// otherwise. No state check is made.
        /// </summary>
        public static void QueryAddress(IDevice device, IClientChannel channel)
        {
            IProtocolRequest pr = channel.EnterpriseProtocols["device"] != null ? channel.EnterpriseProtocols["device"].GetProtocolRequest("QueryAddress") : null;
            if (pr == null)
            {
                throw new Torravan.Enterprise.Exceptions.Channel.ChannelException(
                    Torravan.Enterprise.Exceptions.Channel.ChannelErrorCode.ProtocolUnavailable, "Device protocol not immplemented");
            }

            var idn = device as IDN;
            pr.With(device, 0, idn != null ? (int)idn.DnAdress : 1, null).To(channel);
        }

        /// <summary>
        /// Checks whether the message ids in sequence occur in the header's contexts in the same
        /// order. It scans from the newest context backward and may skip other messages in between.
        /// For example, with contexts [header, 5, 7, 3, 9] and sequence [7, 9], index 4 matches 9,
        /// index 3 is skipped, and index 2 matches 7, so the result is true.
        /// </summary>
        public static bool IsSequenceFound(IHeader list, int[] sequence)
        {
            int sequenceFoundIndex = 0;
            bool found = false;
            if (list != null && sequence != null)
            {
                // Matching starts from the last sequence element because the list is also walked
                // from its end.
                int index = sequence.GetLength(0) - 1;
                for (int i = list.Count - 1; i > 0; i--) // The first element is header itself, avoid considering it in the check.
                {
                    IPayLoadContext context = list.ContextByIndex(i);
                    if (context != null)
                    {
                        IMessage message = context.msg;
                        if (message != null)
                        {
                            // A context or message that is null, or an id that differs, is skipped
                            // without resetting earlier matches, so the match is not required to
                            // be contiguous.
                            if (message.Id == sequence[index])
                            {
                                sequenceFoundIndex++;
                                index--;
                            }
                        }
                    }
                    if (index < 0)
                        break;
                }

                // True only when every sequence element was matched; a null list or sequence
                // returns false.
                if (sequenceFoundIndex >= sequence.GetLength(0))
                {
                    found = true;
                }
            }

            return found;
        }

        /// <summary>
        /// Shortcut that builds the header with no name, FQName or correlator data.
        /// </summary>
        public static IHeader getHeader(IEnterpriseServiceProvider container, string InternalInteractionId, IPayLoadContext context)
        {
            return getHeader(container, InternalInteractionId, context, null, null, null);
        }

        /// <summary>
        /// Appends context to the payload history kept for internalInteractionId and returns a
        /// Header over that history. It returns null when the "PayLoadHistory" dictionary cannot be
        /// resolved or the id is null.
        /// </summary>
        public static IHeader getHeader(IEnterpriseServiceProvider container, string internalInteractionId, IPayLoadContext context, string name, string FQName, string correlatorData)
        {
            IHeader header = null;

            // This dictionary is the only state kept between calls; every call for the same id
            // shares its list.
            IDictionary<string, IList<IPayLoadContext>> payloadHistoryDictionary = container.Resolve<IDictionary<string, IList<IPayLoadContext>>>("PayLoadHistory");
            if (payloadHistoryDictionary != null && internalInteractionId != null)
            {
                if (!payloadHistoryDictionary.ContainsKey(internalInteractionId) ) //if payloadHistoryDictionary is empty create list, header and save in dictionary
                {
                    header = new Header(context, name, FQName, correlatorData);

                    IList<IPayLoadContext> list = new List<IPayLoadContext>();
                    if (list != null)
                    {
                        // With a null context, no entry is stored, so the header wraps only the
                        // null context and the next call for this id again takes this first
                        // branch.
                        if (context != null)
                        {
                            list.Add(context);
                            payloadHistoryDictionary.Add(internalInteractionId, list);
                        }
                    }
                }
                else //if payloadHistoryDictionary is not empty get list from dictionary save payload into list and create header
                {
                    IList<IPayLoadContext> list = payloadHistoryDictionary[internalInteractionId];
                    if (list != null)
                    {
                        if (context != null)
                        {
                            list.Add(context);
                        }

                        // The header gets its own array copy of the list, so contexts appended by
                        // later calls do not grow an earlier header. For example, after three
                        // calls for one id, the third header holds three contexts in arrival
                        // order.
                        IPayLoadContext[] contexts = new IPayLoadContext[list.Count];
                        if (contexts != null)
                        {
                            list.CopyTo(contexts, 0);
                            header = new Header(contexts, name, FQName, correlatorData);
                        }
                    }
                }
            }
            return header;
        }

        /// <summary>
        /// Registers an "AgentApplication" client for the device through the openmedia
        /// RegisterClient request, unless the device controller already reports "registered".
        /// </summary>
        public static void RegisterAgentApplication(IDevice device, IClientChannel channel)
        {
            IProtocolRequest pr = channel.EnterpriseProtocols["openmedia"] != null ? channel.EnterpriseProtocols["openmedia"].GetProtocolRequest("RegisterClient") : null;
            if (pr == null)
            {
                throw new Torravan.Enterprise.Exceptions.Channel.ChannelException(
                    Torravan.Enterprise.Exceptions.Channel.ChannelErrorCode.ProtocolUnavailable, "Device protocol not implemented");
            }

            var c = device.Controller as IController;
            if (c != null && !c.State.ToString().Equals("registered", StringComparison.OrdinalIgnoreCase))
            {
                // The client id comes from the channel when it is IContextable, or -1 otherwise;
                // the device name is the third argument.
                pr.With((channel is IContextable) ? ((IContextable)channel).ClientId : -1,
                        "AgentApplication",
                        device.Name,
                        null,
                        null,
                        null
                        ).To(channel);
            }
        }

        /// <summary>
        /// Sends openmedia UnregisterClient for the device unless its controller reports
        /// "unregistered". It sends a second request for the supervisor client when one is set.
        /// </summary>
        public static void UnregisterAgentApplication(IDevice device, IClientChannel channel)
        {
            IProtocolRequest pr = channel.EnterpriseProtocols["openmedia"] != null ? channel.EnterpriseProtocols["openmedia"].GetProtocolRequest("UnregisterClient") : null;
            if (pr == null)
            {
                throw new Torravan.Enterprise.Exceptions.Channel.ChannelException(
                    Torravan.Enterprise.Exceptions.Channel.ChannelErrorCode.ProtocolUnavailable, "Device protocol not implemented");
            }

            var c = device.Controller as IController;
            if (c != null && !c.State.ToString().Equals("unregistered", StringComparison.OrdinalIgnoreCase))
            {
                // Unlike registration, both ids are read from the device, not the channel; a
                // device that is not IContextable gives -1 for each.
                int clientId = (device is IContextable) ? ((IContextable)device).ClientId : -1;
                int supervisorClientId = (device is IContextable) ? ((IContextable)device).SupervisorClientId : -1;

                pr.With(clientId, null).To(channel);

                // The same request object is sent twice, once per id; -1 means no supervisor
                // request is sent.
                if (supervisorClientId > -1)
                {
                    pr.With(supervisorClientId, null).To(channel);
                }
            }
        }

        /// <summary>
        /// Sends openmedia AgentLogin for the agent at the device. The protocol check throws before
        /// any other test.
        /// </summary>
        public static void AgentLogin(IDevice device, Torravan.Enterprise.Agent.IAgent agent, IClientChannel channel)
        {
            IProtocolRequest pr = channel.EnterpriseProtocols["openmedia"] != null ? channel.EnterpriseProtocols["openmedia"].GetProtocolRequest("AgentLogin") : null;
            if (pr == null)
            {
                throw new Torravan.Enterprise.Exceptions.Channel.ChannelException(
                    Torravan.Enterprise.Exceptions.Channel.ChannelErrorCode.ProtocolUnavailable, "Device protocol not implemented");
            }

            // If any device in the group is not Available, the method returns without sending and
            // without signaling anything to the caller.
            if (device.Group != null && device.Group.Count > 0)
            {
                foreach (IDevice place in device.Group.Values)
                {
                    if (!((Torravan.Enterprise.Model.Device.DeviceStateType)(place.State)).Equals(Torravan.Enterprise.Model.Device.DeviceStateType.Available))
                    {
                        return;
                    }
                }
            }

            // The agent must be an IIdentity and the device a Core.Device.Device, or the casts
            // here and below throw InvalidCastException; no request is sent when the state is
            // already "LoggedIn".
            var c = ((IIdentity)agent).Controller() as IController;
            if (c != null && !c.State.ToString().Equals("LoggedIn", StringComparison.OrdinalIgnoreCase))
            {
                // The first argument is always -1 here, unlike the register requests, which use a
                // client id.
                pr.With(-1,
                        device.Name,
                        ((Core.Device.Device)device).TenantID,
                        ((IIdentity)agent).Name,
                        null,
                        false,
                        null,
                        null
                        ).To(channel);
            }
        }

        /// <summary>
        /// Adds a media device to a place through openmedia AddMedia, using the place's client id
        /// (or -1 when it is not IContextable) and the media device's name.
        /// </summary>
        public static void AddMedia(IDevice devicePlace, IDevice deviceMedia, IClientChannel channel)
        {
            // The protocol check runs before the null checks, so a missing request throws even
            // when both devices are null.
            IProtocolRequest pr = channel.EnterpriseProtocols["openmedia"] != null ? channel.EnterpriseProtocols["openmedia"].GetProtocolRequest("AddMedia") : null;
            if (pr == null)
            {
                throw new Torravan.Enterprise.Exceptions.Channel.ChannelException(
                    Torravan.Enterprise.Exceptions.Channel.ChannelErrorCode.ProtocolUnavailable, "Device protocol not implemented");
            }

            // A null place or media device sends nothing, as does a media controller that already
            // reports "registered".
            if (devicePlace != null)
            {
                if (deviceMedia != null)
                {
                    var c = deviceMedia.Controller as IController;
                    if (c != null && !c.State.ToString().Equals("registered", StringComparison.OrdinalIgnoreCase))
                    {
                        pr.With((devicePlace is IContextable) ? ((IContextable)devicePlace).ClientId : -1,
                                deviceMedia.Name,
                                null,
                                null
                                ).To(channel);
                    }
                }
            }
        }
    }
}
