/*
 * Declares IMediaVoice, which extends the core media and disaster recovery contracts with login,
 * switch, DN and forwarding data, per-media disaster recovery objects, call and IM requests, and
 * handlers for DN and agent events. MediaVoiceAction lists the actions IsPossible can be asked
 * about. ISuperHA describes a failover helper that is initialized with a DN configuration object.
 * It exposes a list of servers and the current one, and returns the newly chosen application from
 * SuperSwitchover.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Services;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Commons.Protocols;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ObjectFormat;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.BusinessAttributes;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Interaction;

using Microsoft.Practices.Unity;
using Torravan.Platform.Reporting.Protocols.StatServer;
using Torravan.Platform.Configuration.Protocols.Types;
using System.Collections.ObjectModel;
using System.Threading;
using Torravan.Desktop.Modules.Voice.DisasterRecovery;
using Torravan.Desktop.Modules.Voice.DisplayFormat;
using Torravan.Desktop.Infrastructure.Commands;

namespace Torravan.Desktop.Modules.Voice.Model.Agents
{
    /// <summary>
    /// VOICE related actions of Infrastructure.MediaVoice
    /// </summary>
    public enum MediaVoiceAction
    {
        /// <summary>
        /// Only member, so it is also the default value of MediaVoiceAction.
        /// </summary>
        DnLessLogin
    }

    public interface IMediaVoice : IMedia, INotifyPropertyChanged, IMediaDisasterRecovery
    {
        /// <summary>
        /// A ManualResetEvent stays signaled until it is reset, so every thread waiting on it is
        /// released once it is set.
        /// </summary>
        ManualResetEvent ClusterLoginAvailabilityEvent { get; set; }

        CfgDN ConfDN { get; set; }

        void NameFromDictionary(String nameKey, String nameTarget);

        #region New properties (expasion IMedia Voice)
        int InternalIndex { get; set; }


        String LoginId { get; set; }

        String AgentMailBox { get; set; }
        String DNMailBox { get; set; }

        String Password { get; set; }

        String Queue { get; set; }

        String SIPPhoneNumber { get; set; }

        String InitialSIPPhoneNumber { get; set; }

        // Derived properties

        String SwitchName { get; }
        /// <summary>
        /// Switch data is derived and read-only, while TServer next to it can be set.
        /// </summary>
        Int32 SwitchDbid { get; }

        CfgSwitchType SwitchType { get; }

        CfgSwitch Switch { get; }

        CfgApplication TServer { get; set; }
        #endregion

        #region Disaster Recovery - for EACH mediaVoice (protocol)
        /// <summary>
        /// Each voice media carries its own pair element and cluster recovery object, and getDRPair
        /// returns the IMediaVoice linked to it through the pair.
        /// </summary>
        Torravan.Desktop.Modules.Voice.DisasterRecovery.ISIPDisasterRecovery disasterRecovery { get; set; }
        Torravan.Desktop.Modules.Voice.DisasterRecovery.ISIPClusterDisasterRecovery ClusterDisasterRecovery { get; set; }

        //Method to connect MediaVoice object to DR Pair

        IMediaVoice getDRPair();

        /// <summary>
        /// Holds the failover helper described by ISuperHA below.
        /// </summary>
        ISuperHA SIPSuperHA { get; set; }

        #endregion

        Torravan.Enterprise.Services.IIMService IMService { get; set; }
        Torravan.Enterprise.Services.IVoiceService VoiceService { get; set; }

        void RegisterDevice(IChannelService channelService);

        Boolean IsVoiceMediaCapacity { get; }

        Boolean IsIMMediaCapacity { get; }

        Boolean IsPossibleDnLessLogin { get; }

        Boolean IsPossible(MediaVoiceAction mediaVoiceAction);
        /// <summary>
        /// The two MakeCall overloads differ only by the trailing Boolean, and keyed data travels
        /// in three separate collections for user data, reasons and extensions.
        /// </summary>
        Boolean MakeCall(String phoneNumber, String location, MakeCallType makeTypeCall, KeyValueCollection userData, KeyValueCollection reasons, KeyValueCollection extensions, String correlatorData);
        Boolean MakeCall(String phoneNumber, String location, MakeCallType makeTypeCall, KeyValueCollection userData, KeyValueCollection reasons, KeyValueCollection extensions, String correlatorData, Boolean syncrhone);
        Boolean MakeIM(String destination, String location, MakeCallType makeTypeCall, KeyValueCollection userData, KeyValueCollection reasons, KeyValueCollection extensions, String CorrelatorData);

        /// <summary>
        /// DN and agent events each arrive wrapped in an IEnvelope.
        /// </summary>
        void DnEvent(IEnvelope<IDN> eventDn);

        void AgentEvent(IEnvelope<Torravan.Enterprise.Agent.IAgent> eventAgent);

        ObservableCollection<String> AgentLoginId { get; set; }


        ObservableCollection<IFormattedObject> LoginQueue { get; set; }

        /// <summary>
        /// Read-only companion to the settable LoginQueue collection.
        /// </summary>
        Boolean IsEmptyLoginQueue { get; }

        String SwitchPolicyLabel { get; set; }
        IFormattedDisplayMediaVoice DisplayMediaVoice { get; }

        //keep object inside mediavoice
        IUnityContainer Container { get; }

        #region Forwarding
        /// <summary>
        /// Forward state is read-only, and the IsItPossible flags tell whether setting or
        /// cancelling a forward is currently allowed.
        /// </summary>
        Boolean IsItCapableForward { get; }
        String Forward { get; }
        Boolean IsItPossibleSetForward { get; }
        Boolean IsItPossibleCancelForward { get; }
        #endregion

        Boolean IsCiscoCallManagerMedia { get; set; }
        /// <summary>
        /// Plain EventHandler, so handlers must read this media's disaster recovery properties to
        /// learn the new active pair.
        /// </summary>
        event EventHandler DisasterRecoverySwitchedActivePairChanged;

        Boolean IsSIPCluster { get; set; }

        String SIPClusterPhoneNumber { get; set; }

        void CancelAfterCallWork();


        Boolean MustReload { get; set; }
        Boolean AskReload { get; set; }

        /// <summary>
        /// Exposed read-only; the manager's own MediaVoice property links back to a media voice.
        /// </summary>
        IAgentReservationManager AgentReservationManager { get; }
        void SetConfigDictionaryPlace(Torravan.Desktop.Infrastructure.Configuration.IConfigDictionary configDictionary);
    }

    /// <summary>
    /// Super HA class - hadoling of tservers failover
    /// </summary>
    public interface ISuperHA
    {
        /// <summary>
        /// Takes a CfgDN, the same type as ConfDN on IMediaVoice.
        /// </summary>
        void Initialize(CfgDN dn);

        /// <summary>
        /// Method initiates SuperSwitchover
        /// </summary>
        /// <returns></returns>
        CfgApplication SuperSwitchover();

        /// <summary>
        /// Current TServer instance
        /// </summary>
        CfgApplication TServer { get; set; }

        /// <summary>
        /// List of TServers
        /// </summary>
        CfgApplication[] SIPServerList { get; }


    }

}
