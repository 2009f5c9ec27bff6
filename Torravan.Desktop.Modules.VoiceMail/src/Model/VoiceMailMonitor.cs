/*
 * Tracks voice mailbox message counts for the agent by listening to messages on the protocols of
 * the agent's SIP voice channels. At construction it reads mailbox access numbers from the person
 * and agent group configuration into VoiceMailBundle as entries with no media; once the agent
 * raises Initialized, each qualifying voice media is registered in Medias by its channel protocol,
 * and changes to the place's media list are followed. User events carrying "gsipmwi" data add or
 * update mailboxes, agent login and logout messages set a per-protocol login flag, and a closed
 * protocol deactivates the mailboxes tied to its media. After each recognized message the totals
 * are recomputed, which updates the count properties, pushes per-mailbox counts to the hamburger
 * bullet controller and raises PropertyChanged. Medias is keyed by protocol and VoiceMailBundle by
 * access number, and message handling runs under one lock.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Text;
using Torravan.Desktop.Modules.Core.Model;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Voice.Model;
using Torravan.Desktop.Modules.Voice.Model.Agents;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Windows;
using Torravan.Platform.Voice.Protocols.TServer.Events;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Windows.Views.Toolbar;

using Tomers.WPF.Localization;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Voice.Protocols.TServer;

namespace Torravan.Desktop.Modules.VoiceMail.Model
{
    /// <summary>
    /// Two dictionaries hold the state: Medias links each registered channel protocol to its media
    /// and login flag, and VoiceMailBundle links each access number to its mailbox; mailboxes point
    /// back to a media through their media field.
    /// </summary>
    internal class VoiceMailMonitor : IVoiceMailMonitor
    {
        /// <summary>
        /// Used after construction to resolve the bullet controller and toolbar, which are not
        /// constructor parameters.
        /// </summary>
        private readonly IUnityContainer container;
        private readonly ILogger log;
        private readonly IAgent agent;
        /// <summary>
        /// rawTotalNewMessages, despite its name, holds new plus old messages of all active
        /// mailboxes, without the personal or public permission filters that apply to the other two
        /// totals.
        /// </summary>
        private int rawTotalNewMessages = 0, totalNewMessages = 0, totalOldMessages = 0;
        private ToolbarWindow toolbar;

        /// <summary>
        /// Resolved in agent_Initialized, or on demand in NotifyHamburgerMB if a count change comes
        /// first.
        /// </summary>
        private IHamburgerOverlyBulletController bulletController;
        /// <summary>
        /// At most one entry per protocol, because RegisterChannel returns early for a known
        /// protocol; Protocol_Received, Protocol_Closed and RefreshMailBoxes find their media by
        /// looking up the sending protocol here.
        /// </summary>
        public Dictionary<IProtocol,ConnectedMedia> Medias;
        /// <summary>
        /// Collection of VoiceMailBox
        /// </summary>
        /// <value>Collection of VoiceMailBox.</value>
        public Dictionary<string, VoiceMailBox> VoiceMailBundle { get; private set; }

        /// <summary>
        /// number of new messages in MB
        /// </summary>
        /// <value>Number of new messages.</value>
        public int TotalNewMessages
        { 
            get 
            {
                return totalNewMessages;
            }
            // Only a real change has an effect: every mailbox is pushed to the hamburger before
            // PropertyChanged is raised, so the badges are redrawn only when the permitted
            // new-message total moves.
            private set
            {
                if (value != totalNewMessages)
                {
                    totalNewMessages = value;
                    NotifyHamburger();
                    OnPropertyChanged("TotalNewMessages");
                }
            }
        }

        /// <summary>
        /// number of new and old messages in all active MB
        /// </summary>
        /// <value>Number of new and old messages.</value>
        public int RawTotalNewMessages
        {
            get
            {
                return rawTotalNewMessages;
            }
            // Stores the value without raising PropertyChanged or notifying the hamburger; it is
            // read only by GetTotalNewMessages to detect changes.
            private set
            {
                if (value != rawTotalNewMessages)
                {
                    rawTotalNewMessages = value;
                }
            }
        }

        /// <summary>
        /// number of old messages in MB
        /// </summary>
        /// <value>Number of old messages.</value>
        public int TotalOldMessages
        { 
            get 
            {
                return totalOldMessages;
            }
            // Raises PropertyChanged only on a real change and does not notify the hamburger; the
            // badges track unread counts alone.
            private set
            {
                if ( value != totalOldMessages )
                {
                    totalOldMessages = value;
                    OnPropertyChanged("TotalOldMessages");
                }
            }
        }


        /// <summary>
        /// The configuration is read here, right away, so the bundle already holds the configured
        /// mailboxes before any channel exists; registering media waits for agent Initialized,
        /// because InitializeMBPerMedia walks agent.Place.
        /// </summary>
        public VoiceMailMonitor(IUnityContainer container, IAgent agent, ILogger log)
        {
            VoiceMailBundle = new Dictionary<string, VoiceMailBox>();
            Medias = new Dictionary<IProtocol,ConnectedMedia>();
            this.container = container;
            this.agent = agent;
            // Every later log call in the class goes through this child logger.
            this.log = log.CreateChildLogger("VoiceMail");

            log.Debug("VoiceMail ReadMailBoxesConfiguration()");
            // Both handlers are attached before the configuration is read; Initialized later
            // registers the channels and ReleaseStarting detaches from the place.
            agent.Initialized += new EventHandler(agent_Initialized);
            agent.ReleaseStarting +=new EventHandler(agent_ReleaseStarting);
            ReadMailBoxesConfiguration();
            log.Debug("VoiceMail Monitor is created");
        }

        /// <summary>
        /// Runs when the agent starts releasing: it stops following the place's media list and
        /// unregisters every tracked media that is no longer in that list.
        /// </summary>
        private void agent_ReleaseStarting(object sender, EventArgs e)
        {
            if (agent.Place != null)
            {
                // Removing a freshly created delegate works because delegate equality compares
                // target and method, so this detaches the handler added in InitializeMBPerMedia.
                agent.Place.ListOfMedia.CollectionChanged -= new NotifyCollectionChangedEventHandler(ListOfMedia_CollectionChanged);
                IMediaVoice mediaVoice;
                foreach (ConnectedMedia connectedMedia in Medias.Values)
                {
                    mediaVoice = connectedMedia.Media;
                    if (mediaVoice!=null &&  !agent.Place.ListOfMedia.Contains(mediaVoice))
                    {
                        UnRegisterChannel(mediaVoice);
                    }
                }
            }
        }

        /// <summary>
        /// Channels are registered before the bullet controller is set up; the "VoiceMail" source
        /// is initialized with the default mailbox tooltip format, and NotifyHamburgerMB later
        /// sends per-mailbox updates to that source.
        /// </summary>
        void agent_Initialized(object sender, EventArgs e)
        {
            InitializeMBPerMedia();
            bulletController = container.Resolve<IHamburgerOverlyBulletController>();
            bulletController.InitializeSourceProvider("VoiceMail", LanguageDictionary.Current.Translate<string>("VoiceMail.MailBox.Default", "ToolTipFormat"));
            toolbar = container.Resolve<IToolbarWindow>() as ToolbarWindow;
        }

        /// <summary>
        /// The tooltip format is picked in order: a group named "Personal" wins, then a PERSON-type
        /// mailbox, and every other mailbox gets the group format.
        /// </summary>
        private void NotifyHamburgerMB(VoiceMailBox mb)
        {
            if (bulletController == null)
            {
                bulletController = container.Resolve<IHamburgerOverlyBulletController>();
            }
            string format = "";
            if (mb.GroupName == "Personal")
            {
                format = LanguageDictionary.Current.Translate<string>("VoiceMail.PersonalMailBox", "ToolTipFormat");
            }
            else if (mb.PersonalType == PersonalMailboxType.PERSON)
            {
                format = LanguageDictionary.Current.Translate<string>("VoiceMail.PersonMailBox", "ToolTipFormat");
            }
            else
            {
                format = LanguageDictionary.Current.Translate<string>("VoiceMail.GroupMailBox", "ToolTipFormat");
            }

            if (bulletController != null)
            {
                // An active mailbox pushes its unread count. Of the inactive mailboxes, only a
                // "Personal" one sends anything, and it sends 0 only when no active personal
                // mailbox exists. This keeps a passive personal entry from overwriting the count
                // of an active one under the same group name, since both update the "Personal"
                // resource.
                if (mb.IsActive)
                {
                    bulletController.UpdateResource("VoiceMail", mb.GroupName, mb.UnredMessages, format);
                }
                else
                {
                    if (mb.GroupName == "Personal" && GetActivePersonalMailBox() == null)
                    {
                        bulletController.UpdateResource("VoiceMail", mb.GroupName, 0, format);
                    }
                }
            }
        }
        /// <summary>
        /// Called from the TotalNewMessages setter, so every mailbox is re-sent whenever the
        /// permitted new total changes.
        /// </summary>
        private void NotifyHamburger()
        {
            foreach (var mb in VoiceMailBundle.Values)
            {
                NotifyHamburgerMB(mb);
            }
        }
        
        


        /// <summary>
        /// Returns null for an unknown access number instead of throwing.
        /// </summary>
        private VoiceMailBox GetMailBox(string number)
        {
            if (VoiceMailBundle.ContainsKey(number))
            {
                return VoiceMailBundle[number];
            } 
            return null;
        }

        /// <summary>
        /// Deactivates the mailboxes of the media registered for the protocol but keeps them in the
        /// bundle with their counts. If the protocol is not in Medias, mediatarget stays null and
        /// the loop matches every mailbox whose media is null, which includes boxes that so far
        /// come only from configuration.
        /// </summary>
        private void RemoveAllMailBoxesForMedia(IProtocol prot)
        {
            IMediaVoice mediatarget = null;
            if (Medias.ContainsKey(prot))
            {
                mediatarget = Medias[prot].Media;
            }
            foreach (var vmb in VoiceMailBundle.Values)
            {
                if (vmb.media == mediatarget)
                { 
                    vmb.IsActive = false;
                }
            }
            // "MailBoxBundleChanged" is only a notification name; no property of that name exists
            // here.
            OnPropertyChanged("MailBoxBundleChanged");
        }

        /// <summary>
        /// A null media is ignored. For a protocol that is already known, the method returns before
        /// subscribing, so Received and Closed are attached at most once per protocol.
        /// </summary>
        public void RegisterChannel(IMediaVoice mv)
        {
            if (mv != null)
            {
                log.DebugFormat("RegisterChannel on VoiceMailBox {0} channel state:\"{1}\"", mv != null ? mv.Name : "NoMadia", mv.Channel.State.ToString());
                if (Medias.ContainsKey(mv.Channel.Protocol))
                {
                    return;
                }
                mv.Channel.Protocol.Received += Protocol_Received;
                mv.Channel.Protocol.Closed += Protocol_Closed;
                // The stored ConnectedMedia carries the media and the LoggedIn flag that
                // SetLoginState and GetLoginState read and write.
                Medias.Add(mv.Channel.Protocol, new ConnectedMedia(mv));
            }
        }

        /// <summary>
        /// Builds a multi-line dump of Medias and VoiceMailBundle, but only when debug logging is
        /// on; any exception inside is swallowed, so the diagnostics cannot break the event
        /// handling that triggers them.
        /// </summary>
        private void PrintMediaBundleContent()
        {
            if (log.IsDebugEnabled)
            {
                try
                {
                    StringBuilder strm = new StringBuilder("DEBUG VOICEMAIL ::\nMediaCollection:\n");
                    foreach (var p in Medias.Keys)
                    {
                        if (p != null && p.Endpoint!=null && Medias[p]!=null && Medias[p].Media!=null)
                        {
                            // The placeholders are out of order: {3} is the channel name and {2}
                            // the media state, which matches the order of the text.
                            strm.Append(string.Format("\tProtocol {0}:{1} has MediaVoice {3} in state {2} Psdk-{4}\n",
                                p.Endpoint.Host,
                                p.Endpoint.Port,
                                Medias[p].Media.MediaState != null ? Medias[p].Media.MediaState.State.ToString() : "null",
                                Medias[p].Media.Channel.Name != null ? Medias[p].Media.Channel.Name : "null",
                                GetLoginState(p) ? "PSDKLoggedIn" : "PSDKLoggedOut"));
                        }
                        else
                        {
                            strm.Append("unknown\n");
                        }
                    }
                    strm.Append("MailBoxes:\n");
                    foreach (var m in VoiceMailBundle.Keys)
                    {
                        var vmb = VoiceMailBundle[m];
                        // The literal "null" serves as a marker: it survives only when the mailbox
                        // has no media or channel, and then the "from configuration" line is
                        // written instead.
                        var channelName = "null";
                        var state = "unknown";
                        var vmbstatus = "Unknown";
                        if (vmb != null)
                        {
                            if (vmb != null && vmb.media != null && vmb.media.Channel != null)
                            {
                                channelName = vmb.media.Channel.Name;
                                state = vmb.media.Channel.State.ToString(); 
                                vmbstatus = vmb.IsActive ? "Active" : "Passive";
                            }
                            if (channelName != "null")
                            {
                                strm.Append(string.Format("{2} Mailbox '{4}'({5}-based) Access: {0} Messages:{6}/{7} Channel {1} in state {3} \n",
                                    m,
                                    channelName,
                                    vmbstatus,
                                    state,
                                    vmb.GroupName,
                                    vmb.PersonalType.ToString(),
                                    vmb.UnredMessages,
                                     vmb.OldMessages))
                                    ;
                            }
                            else
                            {
                                strm.Append(string.Format("{2} Mailbox '{4}'({5}-based) Access: {0} Messages:{6}/{7} from configuration \n",
                                    m,
                                    channelName,
                                    vmbstatus,
                                    state,
                                    vmb.GroupName,
                                    vmb.PersonalType.ToString(),
                                    vmb.UnredMessages,
                                     vmb.OldMessages))
                                    ;
                            };
                        }
                    }
                    log.Debug(strm.ToString());
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Detaches the handlers and drops the Medias entry only for a known protocol; mailboxes
        /// that point to this media keep their reference and their active flag.
        /// </summary>
        public void UnRegisterChannel(IMediaVoice mv)
        {
            if (mv != null && mv.Channel != null && mv.Channel.Protocol != null && Medias.ContainsKey(mv.Channel.Protocol))
            {
                mv.Channel.Protocol.Received -= Protocol_Received;
                mv.Channel.Protocol.Closed -= Protocol_Closed;
                Medias.Remove(mv.Channel.Protocol);
            }
        }

        /// <summary>
        /// Only media that have the "voice" capacity and are SIP media are registered. The
        /// CollectionChanged handler is attached after the loop, so the initial media are
        /// registered once, here, and later additions go through ListOfMedia_CollectionChanged.
        /// </summary>
        private void InitializeMBPerMedia()
        {
            foreach (var m in agent.Place.ListOfMedia)
            {
                IMediaVoice mediaVoice = m as IMediaVoice;
                if (mediaVoice != null)
                {
                    if (!mediaVoice.MediaCapacities.Contains("voice"))
                    {
                        log.DebugFormat("Media {0} does not contain voice capacity, Skipped...", mediaVoice.LogSet);
                        continue;
                    }

                    if (!mediaVoice.IsSIPMedia)
                    {
                        continue;
                    }

                    RegisterChannel(mediaVoice);
                }
            }
            agent.Place.ListOfMedia.CollectionChanged += new NotifyCollectionChangedEventHandler(ListOfMedia_CollectionChanged);
        }

        
        /// <summary>
        /// Runs on every change to the place's media list, whatever the action: it first prunes
        /// tracked media that are gone and then registers new items.
        /// </summary>
        private void ListOfMedia_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // old, may have released medias
            IList<ConnectedMedia> oldmediacollection = Medias.Values.ToList<ConnectedMedia>();

            //remove mediavoice if not on new collection
            IMediaVoice mediavoice;
            // The loop goes over a copied list because UnRegisterChannel removes entries from
            // Medias during the loop.
            foreach (ConnectedMedia connectedmedia in oldmediacollection)
            {
                mediavoice = connectedmedia.Media;
                if (mediavoice != null && !agent.Place.ListOfMedia.Contains(mediavoice))
                {
                    UnRegisterChannel(mediavoice);
                }
            }
            

            //accept new  mediavoice
            if (e.NewItems != null)
            {
                foreach (IMedia mm in e.NewItems)
                { 
                    // New items are registered when they are SIP voice media not already tracked;
                    // IsMediaPresent checks by media instance, and RegisterChannel also skips a
                    // protocol that is already known.
                    if (mm is IMediaVoice && mm.IsSIPMedia && !IsMediaPresent((IMediaVoice)mm))
                    {
                        RegisterChannel((IMediaVoice)mm);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first active "Personal" mailbox. Failing that, it returns the first inactive
        /// one in dictionary enumeration order, or null when there is none.
        /// </summary>
        private VoiceMailBox GetPersonalMailBox()
        {
            List<VoiceMailBox> l=new List<VoiceMailBox>();
            foreach (var vmb in VoiceMailBundle.Values)
            {
                if (vmb.GroupName == "Personal")
                {
                    if (vmb.IsActive)
                    {
                        return vmb;
                    }
                    else
                    {
                        l.Add(vmb);
                    }
                }
            }
            if (l.Count > 0)
            {
                return l[0];
            }
            return null;
        }
        /// <summary>
        /// Unlike GetPersonalMailBox, this never falls back to an inactive mailbox, so null means
        /// no personal mailbox is active.
        /// </summary>
        private VoiceMailBox GetActivePersonalMailBox()
        {
            foreach (var vmb in VoiceMailBundle.Values)
            {
                if (vmb.GroupName == "Personal" && vmb.IsActive)
                {
                    return vmb;
                }
            }
            return null;
        }

        /// <summary>
        /// Creates inactive, media-less mailboxes from the "gvm_mailbox" value in the "TServer"
        /// user properties. The person's mailbox is read first, and only when person-based
        /// mailboxes are allowed; it is named "First.Last" and marked PERSON. Then each agent group
        /// holding the key adds a mailbox named after the group. Because AddVoiceMailBox keeps the
        /// first entry for an access number, a group sharing the person's number is logged as an
        /// error and dropped.
        /// </summary>
        private void ReadMailBoxesConfiguration()
        {
            if (agent != null)
            {
                if (VoiceMailOptions.Default.AllowPersonBasedMailBox)
                {
                    var personName = string.Format("{0}.{1}", agent.ConfPerson.FirstName, agent.ConfPerson.LastName);
                    log.DebugFormat("Agent '{0}' checking for person's mailBox .", personName);
                    var kvpersonProperties = agent.ConfPerson.UserProperties["TServer"] as Torravan.Platform.Commons.Collections.KeyValueCollection;
                    if (kvpersonProperties != null)
                    {
                        if (kvpersonProperties.ContainsKey("gvm_mailbox"))
                        {
                            string kvperson_mailbox = kvpersonProperties.GetAsString("gvm_mailbox");
                            if (kvperson_mailbox != null)
                            {
                                log.DebugFormat("VoiceMailbox read from configuration person's box \"{0}\" with id \"{1}\"", personName, kvperson_mailbox);
                                AddVoiceMailBox(null, false, null, personName, kvperson_mailbox, false, 0, 0);
                                // The guard covers the case where AddVoiceMailBox did not add the
                                // entry, so PersonalType is never set on a missing key.
                                if (VoiceMailBundle.ContainsKey(kvperson_mailbox))
                                {
                                    VoiceMailBundle[kvperson_mailbox].PersonalType = PersonalMailboxType.PERSON;
                                }
                            }
                        }
                    }
                }
                log.DebugFormat("Agent belong to {0} groups ... scan them for mailboxes.", agent.AgentGroupsForAgent.Count);
                foreach (var p in agent.AgentGroupsForAgent)
                {

                    if (p.GroupInfo != null && p.GroupInfo.UserProperties != null && p.GroupInfo.UserProperties.ContainsKey("TServer"))
                    {
                        Torravan.Platform.Commons.Collections.KeyValueCollection kvTServer = p.GroupInfo.UserProperties["TServer"] as Torravan.Platform.Commons.Collections.KeyValueCollection;
                        if (kvTServer != null)
                        {
                            if (kvTServer.ContainsKey("gvm_mailbox"))
                            {
                                string kvMbNumber = kvTServer.GetAsString("gvm_mailbox");
                                if (kvMbNumber != null)
                                {
                                    log.DebugFormat("VoiceMailbox read from configuration group box \"{0}\" with id \"{1}\"", p.GroupInfo.Name, kvMbNumber);
                                    AddVoiceMailBox(null, false, null, p.GroupInfo.Name, kvMbNumber, false, 0, 0);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The mailbox is inactive when it has no media. A true login state makes it active even
        /// with a null media, and otherwise IsActive stays as the constructor leaves it. A
        /// duplicate access number is not replaced: the new box is discarded after an error is
        /// logged. "VoiceMailBoxes" is raised only for a box that was added active.
        /// </summary>
        public void AddVoiceMailBox(IMediaVoice media, bool isLoginState, string messageAccount, string groupName, string accessNumber, bool messageWaiting, int unredMessages, int oldMessages)
        {
            VoiceMailBox voicemailbox = new VoiceMailBox(media, messageAccount, groupName, accessNumber, messageWaiting, unredMessages, oldMessages);
            if (media == null)
            {
                voicemailbox.IsActive = false;
            }
            if (isLoginState)
            {
                voicemailbox.IsActive = true;
            }
            if (!VoiceMailBundle.ContainsKey(accessNumber))
            {
                VoiceMailBundle.Add(accessNumber, voicemailbox);
            }
            else
            {
                log.Error("Error: Access Number is in use by another Agent Group, check the configuration...");
                return;
            }
            if (voicemailbox.IsActive)
            {
                OnPropertyChanged("VoiceMailBoxes");
            }
        }
        /// <summary>
        /// Sums the counts of active mailboxes only. Personal and public boxes count toward the new
        /// and old totals only when the matching window option permits them, while the raw total
        /// takes every active box. For example, an active permitted personal box with 3 new and 2
        /// old, plus an active group box with 4 new and 1 old while public boxes are not permitted,
        /// gives new 3, old 2 and raw 10. The return value is the permitted new count.
        /// </summary>
        private int GetTotalNewMessages()
        {
            int total_oldmessages = 0;
            int total_newmessages = 0;
            int total_rawmessages = 0;
            foreach (var vmb in VoiceMailBundle.Values)
            {
                if (vmb.IsActive)
                {
                    if ((vmb.GroupName == "Personal" && Torravan.Desktop.Modules.Windows.WindowsOptions.Default.IsPersonalBoxPermitted)
                        || (vmb.GroupName != "Personal" && Torravan.Desktop.Modules.Windows.WindowsOptions.Default.IsPublicBoxPermitted))
                    {
                        total_oldmessages += vmb.OldMessages;
                        total_newmessages += vmb.UnredMessages;
                    }
                    total_rawmessages += vmb.OldMessages + vmb.UnredMessages;

                }
            }
            // When anything differs, the setters each raise their own notifications and then
            // "TotalMessages" is raised, which in debug mode also writes the bundle dump.
            if (RawTotalNewMessages != total_rawmessages || TotalNewMessages != total_rawmessages || TotalNewMessages != total_newmessages || TotalOldMessages != total_oldmessages)
            {
                RawTotalNewMessages = total_rawmessages;
                TotalNewMessages = total_newmessages;
                TotalOldMessages = total_oldmessages;
                log.DebugFormat("Get Message Count : Total:{0} ; New:{1} ; Old:{2}", TotalNewMessages + TotalOldMessages, TotalNewMessages, TotalOldMessages);
                OnPropertyChanged("TotalMessages");
            }
            return total_newmessages;
        }


        /// <summary>
        /// Marks the protocol logged out and deactivates its mailboxes. Totals are recomputed here
        /// only inside the debug check; when this is reached from Protocol_Received, the
        /// recomputation after the switch covers it.
        /// </summary>
        private void Protocol_Closed(object sender, EventArgs e)
        {
            IProtocol iproto = sender as IProtocol;
            SetLoginState(iproto, false);
            RemoveAllMailBoxesForMedia(iproto);
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("Protocol Closed refresh hamburger {0} messages waiting", GetTotalNewMessages());
            }
        }

        /// <summary>
        /// An unknown protocol is ignored, so the flag exists only for registered channels.
        /// </summary>
        private void SetLoginState(IProtocol prot, bool state)
        {
            if (Medias.ContainsKey(prot))
            {
                Medias[prot].LoggedIn = state;
            }
        }
        /// <summary>
        /// An unregistered protocol reads as logged out, which makes mailbox additions from its
        /// events inactive unless they come with media.
        /// </summary>
        private bool GetLoginState(IProtocol prot)
        {
            return ( Medias.ContainsKey(prot) ? Medias[prot].LoggedIn : false);
        }
        /// <summary>
        /// Compares media by reference against every tracked entry; an empty or null dictionary
        /// means not present.
        /// </summary>
        private bool IsMediaPresent(IMediaVoice mv)
        {
            if (Medias == null || Medias.Count == 0)
            {
                return false;
            }
            foreach (ConnectedMedia connectedmedia in Medias.Values)
            {
                if (connectedmedia.Media == mv)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Handles agent login: the protocol is marked logged in, which lets later user events on
        /// this channel update mailboxes again. The loop only logs the matching GROUP, AGENT, or
        /// DN-without-agent-mailbox boxes; it changes no mailbox, so counts wait for the next user
        /// event.
        /// </summary>
        private void RefreshMailBoxes(object sender, EventArgs e)
        {
            IProtocol iproto = sender as IProtocol;
            if (iproto == null)
            {
                return;
            }
            SetLoginState(iproto, true);
            IMediaVoice mv = null;
            if (Medias.ContainsKey(iproto))
            {
                mv = Medias[iproto].Media;
            }
            if (mv != null)
            {
                foreach (var vmb in VoiceMailBundle.Values)
                {
                    if (vmb.media == mv)
                    {
                        
                        if (vmb.PersonalType == PersonalMailboxType.GROUP ||
                            vmb.PersonalType == PersonalMailboxType.AGENT || 
                            (vmb.PersonalType == PersonalMailboxType.DN && string.IsNullOrEmpty(mv.AgentMailBox)))
                        {
                            log.DebugFormat("Relogin to the same channel {0} Mailbox found with lat seen {1} unread messages, waiting for confirmation",
                                mv.Channel.Name, vmb.UnredMessages);
                        }
                    }
                }
            }
            OnPropertyChanged("MailBoxBundleChanged");
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("RefreshMailBoxes refresh hamburger {0} messages waiting", GetTotalNewMessages());
            }
        }

        /// <summary>
        /// Subscribers are notified first; the "TotalMessages" name then also triggers the debug
        /// dump of the bundle.
        /// </summary>
        private void OnPropertyChanged(string propName)
        {
            if (log.IsDebugEnabled)
            {
                log.DebugFormat("OnProperyChanged {0}",propName);
            }
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
            if (propName == "TotalMessages")
            {
                PrintMediaBundleContent();
            }
        }
        #region Events&Handlers

        /// <summary>
        /// Notifies clients that a property value has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Everything in Protocol_Received after the media lookup runs under this lock, so mailbox
        /// and total updates triggered by different protocols do not interleave.
        /// </summary>
        object EventLocker = new object();
        /// <summary>
        /// Dispatches messages from registered channel protocols: EventUserEvent updates mailboxes,
        /// EventAgentLogout takes the close path, and EventAgentLogin takes the refresh path; any
        /// other message only gets logged.
        /// </summary>
        void Protocol_Received(object sender, EventArgs e)
        {
            IProtocol iproto = sender as IProtocol;
            MessageEventArgs m = e as MessageEventArgs;
            IMediaVoice mediavoice = null;

            if (Medias.ContainsKey(iproto))
            {
                mediavoice = Medias[iproto].Media;
            }

            // Messages from protocols that are not in Medias are dropped before any logging or
            // locking.
            if (mediavoice == null)
            {
                return;
            }
            if (m != null && m.Message != null)
            {
                var channelName = "null";
                if (mediavoice != null && mediavoice.Channel != null)
                {
                    channelName = mediavoice.Channel.Name;
                }
                if (log.IsDebugEnabled)
                {
                    log.DebugFormat("Event Received {0} on Channel {1}", m.Message.Name, channelName);
                }


                lock (EventLocker)
                {
                    try
                    {
                        // Set only for the three recognized message types, so totals are
                        // recomputed only after one of them is handled.
                        bool etype = false;
                        switch (m.Message.Id)
                        {
                            case EventUserEvent.MessageId:
                                EventUserEvent ue = m.Message as EventUserEvent;
                                if (ue != null)
                                {
                                    etype = true;
                                    if (log.IsDebugEnabled)
                                    {
                                        log.DebugFormat("Event EventUserEvent Received  on Channel {0}", channelName);
                                    }
                                    var kv_UserData = ue.UserData;
                                    if (kv_UserData != null)
                                    {
                                        // The "gsipmwi" entry is a nested collection carrying the
                                        // access number ("Mailbox"), an optional "GroupName",
                                        // "Messages-Waiting" as a boolean string, the new and old
                                        // counts, and "Message-Account". An unparseable
                                        // "Messages-Waiting" makes Boolean.Parse throw; the catch
                                        // below logs it and the event is dropped.
                                        if (kv_UserData.ContainsKey("gsipmwi"))
                                        {
                                            string groupName = "";
                                            kv_UserData = kv_UserData.GetAsKeyValueCollection("gsipmwi");
                                            string accessNumber = kv_UserData.GetAsString("Mailbox");
                                            if (kv_UserData.ContainsKey("GroupName"))
                                            {
                                                groupName = kv_UserData.GetAsString("GroupName");
                                            }
                                            bool isNew = Boolean.Parse(kv_UserData.GetAsString("Messages-Waiting"));
                                            int newMessages = kv_UserData.GetAsInt("NewMessages");
                                            int oldMessages = kv_UserData.GetAsInt("OldMessages");
                                            string messageAccount = kv_UserData.GetAsString("Message-Account");
                                            // Three cases: an unknown access number with a group
                                            // name adds a group mailbox; a known access number
                                            // updates that mailbox; an unknown one without a group
                                            // name is handled as the personal mailbox.
                                            VoiceMailBox vmb = GetMailBox(accessNumber);
                                            if (vmb == null && !string.IsNullOrEmpty(groupName))
                                            {
                                                log.DebugFormat("Adding  VoiceMailbox \"{3}\" ({0}) with {1} new messages, {2} old messages when {4}", accessNumber, newMessages, oldMessages, groupName, GetLoginState(iproto) ? "LoggedIn" : "LoggedOut");
                                                AddVoiceMailBox(mediavoice, GetLoginState(iproto), messageAccount, groupName, accessNumber, isNew, newMessages, oldMessages);
                                            }
                                            else if (vmb != null)
                                            {
                                                if (vmb.media != null)
                                                {
                                                    
                                                    // For a known mailbox that already has media, an
                                                    // event arriving while the channel is Ready or
                                                    // NotReady but the protocol is not marked logged in
                                                    // is discarded. For example, a count update received
                                                    // before EventAgentLogin is ignored. The return also
                                                    // skips the total recomputation below.
                                                    if (mediavoice.MediaState.State == Status.Ready || mediavoice.MediaState.State == Status.NotReady)
                                                    {
                                                            if (!GetLoginState(iproto))
                                                            {
                                                                if (log.IsDebugEnabled)
                                                                {
                                                                    log.DebugFormat("Event Received for MB {0} on Channel {1} in state {2}! Update Skipped ...",
                                                                      vmb.GroupName,
                                                                      channelName,
                                                                      mediavoice.MediaState.State.ToString());
                                                                }
                                                                return;
                                                            }
                                                    }
                                                    
                                                }
                                                if (log.IsDebugEnabled)
                                                {
                                                    log.DebugFormat("Updating {3} VoiceMailbox ({0}) on Channel {4} in state {5} with {1} new messages, {2} old messages", accessNumber,
                                                    newMessages, oldMessages, vmb.IsActive ? "Active" : "Passive", channelName, mediavoice != null ? mediavoice.MediaState.State.ToString() : "null");
                                                }
                                                // A null group name is passed for an existing
                                                // mailbox, along with the current media and login
                                                // state.
                                                vmb.UpdateVoiceMailBox(mediavoice, GetLoginState(iproto), messageAccount, null, accessNumber, isNew, newMessages, oldMessages);
                                                log.DebugFormat("MailBox {0} is now {1}", accessNumber, vmb.IsActive ? "Active" : "Passive");
                                            }
                                            else // controls personal MB
                                            {
                                                // The event named no group, so the mailbox is taken
                                                // to be personal and is stored under the event's
                                                // access number with the group name "Personal".
                                                vmb = GetPersonalMailBox();
                                                if (vmb != null)
                                                {
                                                    if (VoiceMailBundle.ContainsKey(accessNumber))
                                                    {
                                                        log.DebugFormat("Updating Personal VoiceMailbox  on DN ('{0}') with {1} new messages, {2} old messages", accessNumber, newMessages, oldMessages);
                                                        vmb.UpdateVoiceMailBox(mediavoice, GetLoginState(iproto), messageAccount, "Personal", accessNumber, isNew, newMessages, oldMessages);
                                                         log.DebugFormat("MailBox {0} is now {1}", accessNumber, vmb.IsActive ? "Active" : "Passive");
                                                    }
                                                    else
                                                    {
                                                        log.DebugFormat("Adding Personal VoiceMailbox ('{0}') with {1} new messages, {2} old messages", accessNumber, newMessages, oldMessages);
                                                        AddVoiceMailBox(mediavoice, GetLoginState(iproto), messageAccount, "Personal", accessNumber, isNew, newMessages, oldMessages);
                                                    }
                                                }
                                                else
                                                {
                                                    log.DebugFormat("Adding Personal VoiceMailbox ('{0}') with {1} new messages, {2} old messages", accessNumber, newMessages, oldMessages);
                                                    AddVoiceMailBox(mediavoice, GetLoginState(iproto), messageAccount, "Personal", accessNumber, isNew, newMessages, oldMessages);
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                            case EventAgentLogout.MessageId:
                                EventAgentLogout ael = m.Message as EventAgentLogout;
                                if (ael != null)
                                {
                                    etype = true;
                                    if (log.IsDebugEnabled)
                                    {
                                        log.DebugFormat("Event Agent Logout received on Channel {0}, Touch Mailboxes...", channelName);
                                    }
                                    // Logout reuses the protocol-close path: the channel is marked
                                    // logged out and its mailboxes are deactivated.
                                    Protocol_Closed(sender, e);
                                }
                                break;
                            case EventAgentLogin.MessageId:
                                EventAgentLogin ail = m.Message as EventAgentLogin;
                                if (ail != null)
                                {
                                    etype = true;
                                    if (log.IsDebugEnabled)
                                    {
                                        log.DebugFormat("Event Agent Login received on Channel {0}, Unactivate corresponding Mailboxes...", channelName);
                                    }
                                    // Login marks the protocol logged in, so subsequent user
                                    // events on this channel are no longer skipped by the
                                    // Ready/NotReady check.
                                    RefreshMailBoxes(sender, e);
                                }
                                break;
                        }
                        // Totals and hamburger counts are refreshed once per recognized message,
                        // after all the mailbox changes for that message are made.
                        if (etype)
                        {
                            log.DebugFormat("End Event {0} Processing ...", m.Message.Name);
                            GetTotalNewMessages();
                        }
                    }
                    catch(Exception ex)
                    {
                        // Any failure while handling a message is logged and that message is
                        // dropped; the handler itself does not throw to the protocol.
                        log.Error("VoiceMailMonitor Exception in Event processing:\n", ex);
                    }
                }
            }
        }
        #endregion
    }

}
