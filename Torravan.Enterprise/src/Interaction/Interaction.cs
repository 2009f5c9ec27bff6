using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Core.Commons;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Protocol;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Enterprise.Core
{
  /// <summary>
  /// A data section of an interaction (its attached data and the like).
  /// </summary>
  [Serializable]
  public class InteractionData : AttributeDataManager
  {
    public InteractionData(object owner, string section) : base(owner, section) { }
  }
}

namespace Torravan.Enterprise.Interaction
{
  /// <summary>
  /// The kind of an interaction: its media and direction.
  /// </summary>
  [Serializable]
  public class InteractionType : IInteractionType
  {
    public InteractionType(MediaContentType mediaType, MediaDirectionType direction, bool? isInternal, string subtype, string subMediaType)
      : this(mediaType, direction, isInternal, subtype)
    {
      SubMediaType = subMediaType;
    }

    public InteractionType(MediaContentType mediaType, MediaDirectionType direction, bool? isInternal = null, string subtype = null)
    {
      Internal = isInternal;
      Subtype = subtype;
      MediaType = mediaType;
      Direction = direction;
    }
    public MediaContentType MediaType { get; private set; }
    public MediaDirectionType Direction { get; set; }
    public bool? Internal { get; set; }
    public string Subtype { get; set; }
    public string SubMediaType { get; set; }
    public IInteractionType ShallowCopy() { return (IInteractionType)MemberwiseClone(); }
    public IInteractionType DeepCopy() { return ShallowCopy(); }
  }

  /// <summary>
  /// A name of a party under one of its translations.
  /// </summary>
  [Serializable]
  public class PartyDescription
  {
    public string Name { get; set; }
    public PartyTranslationType Description { get; set; }
  }

  /// <summary>
  /// A party of an interaction: a device owner or a remote number.
  /// </summary>
  [Serializable]
  public class Party : IParty
  {
    private readonly List<PartyDescription> descriptions;

    public Party(string name, string displayName, PartyInfoType partyType, bool isIdentified, IDevice[] devices, bool isOwner,
      bool isMonitored, IContext context, IRole role, IEnumerable<PartyDescription> descriptions)
    {
      Name = name;
      DisplayName = displayName ?? name;
      PartyType = partyType;
      IsIdentified = isIdentified;
      Device = devices ?? new IDevice[0];
      IsOwner = isOwner;
      IsMonitored = isMonitored;
      Context = context;
      Role = role;
      this.descriptions = descriptions != null ? descriptions.ToList() : new List<PartyDescription>();
      Attributes = new SafeIDictionary<string, IDynamicAttribute>();
      Extensions = new SafeIDictionary<string, IExtension>();
    }

    public string Name { get; private set; }
    public string DisplayName { get; private set; }
    public PartyInfoType PartyType { get; internal set; }
    public IDictionary<string, IDynamicAttribute> Attributes { get; private set; }
    public IContext Context { get; set; }
    public IDevice[] Device { get; private set; }
    public IInteraction Interaction { get; internal set; }
    public IDictionary<string, IExtension> Extensions { get; private set; }
    public bool IsOwner { get; private set; }
    public bool IsMonitored { get; private set; }
    public bool IsIdentified { get; private set; }
    public bool IsSuspended { get; set; }
    public IRole Role { get; internal set; }
    public bool IsUserEventParty { get; set; }
    public bool IsTlibExtensionParty { get { return false; } }
    public bool IsValidatedByUserEvent { get; set; }

    public string Translate(PartyTranslationType description)
    {
      var d = descriptions.FirstOrDefault(x => x.Description == description);
      return d != null ? d.Name : Name;
    }

    public IParty ShallowCopy() { return (IParty)MemberwiseClone(); }
    public IParty DeepCopy() { return ShallowCopy(); }
  }

  /// <summary>
  /// A supervisor's role in a call it monitors: the visibility its monitoring mode gives.
  /// </summary>
  [Serializable]
  public class SupervisorRole : IRole
  {
    public SupervisorRole(Visibility visibility) { Visibility = visibility; }
    public string Name { get { return "Supervisor"; } }
    public string Description { get { return Name; } }
    public PartyType RoleProfile { get { return PartyType.Supervisor; } }
    public Visibility Visibility { get; set; }
    public IDictionary<string, ICapability> Capabilities { get; } = new Dictionary<string, ICapability>();
    public object[] Parameters { get { return new object[0]; } }
  }

  /// <summary>
  /// A voice interaction on devices. Its id, state, remote party and dates follow the call
  /// events it is given.
  /// </summary>
  [Serializable]
  public class Interaction : IInteraction, ISubscribeable<IEnvelope<IRequest>>
  {
    private readonly List<IParty> parties = new List<IParty>();
    private bool[] actionsTransitions;

    public Interaction(IEnumerable<IDevice> devices)
    {
      FQName = Guid.NewGuid().ToString();
      Channels = new SafeIDictionary<string, IClientChannel>();
      Strategy = new SafeICollection<IStrategy>();
      Data = new InteractionDataBag(this);
      IdType = new InteractionType(MediaContentType.MediaVoice, MediaDirectionType.Unknown);
      // A virtual device (a switch policy's DN grouping the DNs) owns its calls through its member DNs.
      var owned = devices != null ? devices.SelectMany(d => d is Core.IDN && d.Group.Count > 0 ? d.Group.Values : new[] { d }).ToArray() : new IDevice[0];
      Owner = new Party(owned.Length > 0 ? owned[0].Name : null, null, PartyInfoType.Unknown, true, owned, true, false, null, null, null);
      AddParty(Owner);
      StartDate = DateTime.Now;
    }

    public Interaction(IInteraction currentInteraction, IEnumerable<IDevice> devices) : this(devices)
    {
      if (currentInteraction == null) return;
      Id = currentInteraction.Id;
      RelatedId = currentInteraction.RelatedId;
      ActiveChannel = currentInteraction.ActiveChannel;
      foreach (var c in currentInteraction.Channels) Channels[c.Key] = c.Value;
      State = currentInteraction.State;
      // The call's other parties, its type (taken from its first events) and its profile go on in the record spawned from it
      // (an event tells only the party it adds, deletes or changes; a party added later spawns from the profile).
      foreach (var p in currentInteraction.Parties.Where(p => !p.IsOwner)) AddParty(p);
      Target = currentInteraction.Target;
      Customer = currentInteraction.Customer;
      IdType = currentInteraction.IdType;
      Profile = currentInteraction.Profile;
    }

    public Interaction(IInteraction relatedInteraction, IEnumerable<IDevice> devices, IParty customer) : this(devices)
    {
      if (relatedInteraction != null)
      {
        RelatedId = new[] { relatedInteraction.Id };
        ActiveChannel = relatedInteraction.ActiveChannel;
      }
      Customer = customer;
      if (customer != null) AddParty(customer);
    }

    private sealed class InteractionDataBag : DataBag
    {
      public InteractionDataBag(object owner) : base(owner) { }
      protected override IAttributeDataManager<IDynamicAttribute> CreateSection(string section) { return new InteractionData(Owner, section); }
    }

    private void AddParty(IParty party)
    {
      var p = party as Party;
      if (p != null) p.Interaction = this;
      lock (parties) parties.Add(party);
    }

    public IDictionary<string, IClientChannel> Channels { get; private set; }
    public IClientChannel ActiveChannel { get; set; }
    public object this[string name] { get { return Data["UserData"].GetElementAsObject(name); } }
    public string FQName { get; private set; }
    public string Id { get; protected set; }
    /// <summary>The id the call had before the switch renamed it by a party change (null when never renamed).</summary>
    public string PreviousId { get; private set; }
    public IParty Owner { get; private set; }
    public IParty Originator { get; set; }
    public IEnumerable<IDevice> Devices { get { return Owner.Device; } }
    public IParty PresentedInOriginator { get { return Originator; } }
    public IParty Target { get; private set; }
    public IParty Customer { get; private set; }
    public IInteractionType IdType { get; protected set; }
    public string[] RelatedId { get; set; }
    public InteractionStateType State { get; protected set; }
    public ProfileType Profile { get; private set; }
    public IParty[] Parties { get { lock (parties) return parties.ToArray(); } }
    public object Controller { get { return null; } }
    public ICollection<IStrategy> Strategy { get; private set; }
    public IDataBag<IAttributeDataManager<IDynamicAttribute>> Data { get; private set; }
    public DateTime StartDate { get; private set; }
    public DateTime EndDate { get; private set; }
    public string[] Queue { get; private set; }
    public bool IsDone() { return State == InteractionStateType.Ended || State == InteractionStateType.Abandonned || State == InteractionStateType.Completed; }
    public bool IsArchive { get { return IsDone(); } }
    public bool[] ActionsTransitions { get { return actionsTransitions; } }
    public void SetActionsTransitions(bool[] transitions) { actionsTransitions = transitions; }

    public IPredicatable<IEnvelope<IRequest>> Filter { get { return null; } }

    private static readonly Dictionary<string, InteractionStateType> States = new Dictionary<string, InteractionStateType>
    {
      { "EventRinging", InteractionStateType.PresentedIn }, { "EventDialing", InteractionStateType.PresentedOut },
      { "EventEstablished", InteractionStateType.Connected }, { "EventRetrieved", InteractionStateType.Connected },
      { "EventHeld", InteractionStateType.Held }, { "EventReleased", InteractionStateType.Ended },
      { "EventAbandoned", InteractionStateType.Abandonned }, { "EventQueued", InteractionStateType.Queued },
      { "EventDiverted", InteractionStateType.Redirected }, { "EventDestinationBusy", InteractionStateType.Busy },
      { "EventPartyAdded", InteractionStateType.Connected }
    };

    /// <summary>The visibility of a supervisor in each monitoring mode a request names (MonitorMode).</summary>
    private static readonly Dictionary<string, Visibility> MonitorModes = new Dictionary<string, Visibility>
    {
      { "mute", Visibility.SilentMonitoring }, { "coach", Visibility.CoachingOnly }, { "connect", Visibility.MonitoringAndCoachingAllowed }
    };

    /// <summary>
    /// Takes a call event: the connection id names the interaction, the event gives its state,
    /// the other party (identified by its number, as every party the switch names) becomes its target and customer, a party added, deleted or changed joins or leaves its parties
    /// and the attached data is kept. A call the device
    /// observes (a supervisor's monitoring) makes its owner the supervisor, in the event's MonitorMode,
    /// beside the monitored DN (its other party) and the call's other party (its third party).
    /// </summary>
    public virtual void Handle(IEnvelope<IRequest> obj)
    {
      var msg = obj != null && obj.Header != null && obj.Header.CurrentContext != null ? obj.Header.CurrentContext.msg : null;
      if (msg == null) return;
      var connId = msg.Contains("ConnID") ? msg["ConnID"] : null;
      // The switch's type of the call in its first event: internal (a consultation too) or with the outside.
      var callType = msg.Contains("CallType") ? Convert.ToString(msg["CallType"]) : null;
      if (Id == null && connId != null && callType != null && callType != "Unknown") ((InteractionType)IdType).Internal = callType == "Internal" || callType == "Consult";
      if (Id == null && connId != null) Id = connId.ToString();
      // A party change naming the call's id as its previous one (a transfer completed by the other party) gives the call the switch's new id:
      // a consultation is then the call it was made from, no longer a consultation.
      else if (connId != null && msg.Name == "EventPartyChanged" && Id == Convert.ToString(msg["PreviousConnID"]) && Id != connId.ToString())
      {
        PreviousId = Id;
        Id = connId.ToString();
        if (Profile == ProfileType.Consult) { Profile = ((InteractionType)IdType).Direction == MediaDirectionType.Out ? ProfileType.IClientInboundAgentPlacing : ProfileType.EnterpriseInbound; RelatedId = null; }
      }
      InteractionStateType state;
      if (States.TryGetValue(msg.Name, out state))
      {
        State = state;
        // A call placed from the desktop, or rung in (the profiles a party added to it spawns from).
        if (msg.Name == "EventDialing") { ((InteractionType)IdType).Direction = MediaDirectionType.Out; Profile = ProfileType.IClientInboundAgentPlacing; }
        if (msg.Name == "EventRinging") { ((InteractionType)IdType).Direction = MediaDirectionType.In; Profile = ProfileType.EnterpriseInbound; }
        // A consultation names the held call it was made from.
        if ((msg.Name == "EventDialing" || msg.Name == "EventRinging") && msg.Contains("PreviousConnID") && msg["PreviousConnID"] != null)
        {
          RelatedId = new[] { msg["PreviousConnID"].ToString() };
          Profile = ProfileType.Consult;
        }
        if (IsDone()) EndDate = DateTime.Now;
      }
      var other = msg.Contains("OtherDN") ? msg["OtherDN"] as string : null;
      var third = msg.Contains("ThirdPartyDN") ? msg["ThirdPartyDN"] as string : null;
      // The call's parties as the switch tells them: one deleted (ThirdPartyDN) leaves, one changed (ThirdPartyDN) gives its place to OtherDN, one added (OtherDN) joins.
      if (third != null && (msg.Name == "EventPartyDeleted" || msg.Name == "EventPartyChanged"))
        lock (parties) parties.RemoveAll(p => !p.IsOwner && p.Name == third);
      if (other != null && (Target == null || msg.Name == "EventPartyAdded" || msg.Name == "EventPartyChanged") && Parties.All(p => p.Name != other))
      {
        var party = new Party(other, null, PartyInfoType.Unknown, true, null, false, false, null, null, null);
        // The party a change replaces (ThirdPartyDN) gives its place as target and customer too.
        Target = Target == null || msg.Name == "EventPartyChanged" && Target.Name == third ? party : Target;
        Customer = Customer == null || msg.Name == "EventPartyChanged" && Customer.Name == third ? party : Customer;
        AddParty(party);
      }
      var extensions = msg.Contains("Extensions") ? msg["Extensions"] as Torravan.Platform.Commons.Collections.KeyValueCollection : null;
      Visibility mode;
      if (msg.Contains("ThisDNRole") && Convert.ToString(msg["ThisDNRole"]) == "RoleObserver" && MonitorModes.TryGetValue((extensions != null ? extensions.GetAsString("MonitorMode") : null) ?? "mute", out mode))
      {
        ((Party)Owner).PartyType = PartyInfoType.Supervisor;
        ((Party)Owner).Role = new SupervisorRole(mode);
        // The monitored call's other party (ThirdPartyDN): the desktop counts three parties while the monitored leg lasts.
        if (third != null && Parties.All(p => p.Name != third)) AddParty(new Party(third, null, PartyInfoType.Unknown, true, null, false, false, null, null, null));
      }
      if (msg.Contains("ThisQueue") && msg["ThisQueue"] is string) Queue = new[] { (string)msg["ThisQueue"] };
      // The call's attached data, as the case data and the outbound chain read it.
      var userData = msg.Contains("UserData") ? msg["UserData"] as Torravan.Platform.Commons.Collections.KeyValueCollection : null;
      if (userData != null)
        foreach (string key in userData.AllKeys) Data["UserData"].SetElement(key, userData[key]);
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      info.AddValue("Id", Id);
      info.AddValue("FQName", FQName);
      info.AddValue("State", State);
    }

    public virtual IInteraction ShallowCopy() { return (IInteraction)MemberwiseClone(); }
    public virtual IInteraction DeepCopy() { return ShallowCopy(); }

    public override string ToString() { return Id ?? FQName; }
  }

  /// <summary>
  /// An open media interaction (e.g. a work item) offered to a place by the interaction
  /// server: its id and state follow the server's events.
  /// </summary>
  [Serializable]
  public class OpenMediaInteraction : Interaction, IOpenMediaInteraction
  {
    public OpenMediaInteraction() : this((IEnumerable<IDevice>)null) { }
    public OpenMediaInteraction(IEnumerable<IDevice> devices) : base(devices) { Devices = devices; }
    public OpenMediaInteraction(IInteraction interaction, IEnumerable<IDevice> devices) : base(interaction, devices) { Devices = devices; }

    /// <summary>The devices (places) the interaction is offered on.</summary>
    public IEnumerable<IDevice> Devices { get; private set; }

    /// <summary>The id and kind, for subclasses that name the interaction themselves.</summary>
    protected string m_Id { get { return Id; } set { Id = value; } }
    protected IInteractionType m_IdType { get { return IdType; } set { IdType = value; } }

    private static readonly Dictionary<string, InteractionStateType> OpenMediaStates = new Dictionary<string, InteractionStateType>
    {
      { "EventInvite", InteractionStateType.PresentedIn }, { "EventRevoked", InteractionStateType.Ended },
      { "EventPartyRemoved", InteractionStateType.Ended }, { "EventProcessingStopped", InteractionStateType.Ended }
    };

    /// <summary>
    /// The state the acknowledgement of each request of the agent gives, under the names the
    /// desktop's close contexts wait for (a text message reports leaving the agent as NotReady):
    /// placed in a queue it is Queued (Completed when not outbound, see Handle), placed in a workbin it has left the agent (Unknown), left it is Closed.
    /// </summary>
    protected virtual IDictionary<string, InteractionStateType> AcknowledgedStates { get { return Acknowledged; } }
    protected static readonly Dictionary<string, InteractionStateType> Acknowledged = new Dictionary<string, InteractionStateType>
    {
      { "RequestAccept", InteractionStateType.Connected }, { "RequestStopProcessing", InteractionStateType.Completed }, { "RequestTransfer", InteractionStateType.Done },
      { "RequestPlaceInQueue", InteractionStateType.Queued }, { "RequestPlaceInWorkbin", InteractionStateType.Unknown },
      { "RequestLeaveInteraction", InteractionStateType.Closed }
    };

    /// <summary>
    /// The interaction id of an interaction server message: its own, or that of the interaction
    /// properties it carries.
    /// </summary>
    public static string InteractionIdOf(IMessage msg)
    {
      if (msg == null) return null;
      if (msg.Contains("InteractionId") && msg["InteractionId"] is string) return (string)msg["InteractionId"];
      var properties = msg.Contains("Interaction") ? msg["Interaction"] as Platform.Commons.Protocols.Internal.IDataSupport : null;
      return properties != null ? properties.Properties["InteractionId"] as string : null;
    }

    /// <summary>
    /// Takes an interaction server event: the interaction id names it; an invite presents it,
    /// the acknowledgement of a request gives the state it means, a revoke or a stop ends it.
    /// </summary>
    public override void Handle(IEnvelope<IRequest> obj)
    {
      var context = obj != null && obj.Header != null ? obj.Header.CurrentContext : null;
      var msg = context != null ? context.msg : null;
      if (msg == null) return;
      if (Id == null) Id = InteractionIdOf(msg);
      var properties = msg.Contains("Interaction") ? msg["Interaction"] as Platform.Commons.Protocols.Internal.IDataSupport : null;
      if (properties != null) SetProperties(properties.Properties);
      // The queues an invite names: the workflow takes the interaction on to them when it is done.
      Fill(InputQueues, msg, "InQueues");
      Fill(OutputQueues, msg, "OutQueues");
      InteractionStateType state;
      if (OpenMediaStates.TryGetValue(msg.Name, out state)) State = state;
      else if (msg.Name == "EventAck" && context.RawRequest != null && AcknowledgedStates.TryGetValue(context.RawRequest.Name, out state))
        // Placed in a queue, the agent's own outbound one (a sent reply) waits there Queued; one it handled is done with
        // (marked done, it goes on to its next queue): Completed, as the workflow's close context waits for.
        State = state == InteractionStateType.Queued && IdType.Direction != MediaDirectionType.Out ? InteractionStateType.Completed : state;
      // Pulled (from a workbin), it is the agent's again: as an accepted one is, its own outbound one (a draft) as a submitted one is.
      else if (msg.Name == "EventPulledInteractions") State = IdType.Direction == MediaDirectionType.Out ? InteractionStateType.Held : InteractionStateType.Connected;
    }

    private static void Fill(ICollection<string> queues, IMessage msg, string name)
    {
      var named = msg.Contains(name) ? msg[name] as Platform.Commons.Collections.KeyValueCollection : null;
      if (named == null) return;
      queues.Clear();
      foreach (string queue in named.AllKeys) queues.Add(queue);
    }

    /// <summary>The interaction server's properties of the interaction, by their names in any case (the server names the media InteractionMediatype).</summary>
    public System.Collections.Hashtable Properties { get; } = new System.Collections.Hashtable(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Takes the properties the server gave: they name the interaction's media and subtype, and
    /// its type its direction (Inbound, Outbound) or that it is internal.
    /// </summary>
    public void SetProperties(System.Collections.IDictionary properties)
    {
      foreach (System.Collections.DictionaryEntry p in properties) Properties[p.Key] = p.Value;
      if (Id == null) Id = Properties["InteractionId"] as string;
      var type = InteractionType;
      var direction = type == "Inbound" ? MediaDirectionType.In : type == "Outbound" ? MediaDirectionType.Out : IdType.Direction;
      IdType = new InteractionType(MediaContentType.Multimedia, direction, type != null ? type == "Internal" : IdType.Internal, InteractionSubtype) { SubMediaType = MediaType };
    }

    private string Property(string name) { return Properties[name] as string; }

    public string MediaType { get { return Property("InteractionMediatype"); } }
    public string InteractionSubtype { get { return Property("InteractionSubtype"); } }
    public string ParentID { get { return Property("InteractionParentInteractionId"); } set { Properties["InteractionParentInteractionId"] = value; } }
    /// <summary>The server's type of the interaction (its "InteractionType" property).</summary>
    public string InteractionType { get { return Property("InteractionType"); } }
    /// <summary>The id another system gave the interaction.</summary>
    public string ExternalID { get { return GetAttributeInteraction("ExternalId") as string; } }
    public int TimeShift { get { return GetAttributeInteraction("TimeShift") as int? ?? 0; } }
    /// <summary>The user data key of the contact the interaction belongs to.</summary>
    public const string INTERACTION_CONTACTID = "ContactId";
    public string AgentId { get { return Property("InteractionAgentId"); } }
    public string PlaceId { get { return Property("InteractionPlaceId"); } }
    string IOpenMediaInteraction.Queue { get { return Property("InteractionQueue"); } }

    /// <summary>The server's state of the interaction (its "InteractionState" property, by name).</summary>
    public IxnServerInteractionState IxnServerInteractionState
    {
      get
      {
        var state = Properties["InteractionState"];
        IxnServerInteractionState value;
        return state != null && Enum.TryParse("OpenMediaIxn" + state, out value) ? value : IxnServerInteractionState.OpenMediaIxnUnknown;
      }
    }

    public string AgentGroupId { get { return Property("InteractionGroupId"); } }
    public string PlaceGroupId { get { return Property("InteractionPlaceGroupId"); } }
    public string AssignedTo { get { return Property("InteractionAssignedTo"); } }
    public string Workbin { get { return Property("InteractionWorkbinTypeId"); } }
    public virtual bool IsOnline { get { return Properties["InteractionIsOnline"] as bool? ?? false; } }

    public Platform.Commons.Collections.KeyValueCollection AllAttributes
    {
      get
      {
        var all = new Platform.Commons.Collections.KeyValueCollection();
        foreach (System.Collections.DictionaryEntry p in Properties)
          if (p.Value is string || p.Value is int || p.Value is Platform.Commons.Collections.KeyValueCollection) all.Add((string)p.Key, p.Value);
        return all;
      }
    }
    public string ThreadID { get; set; }
    public int OwnerID { get; set; }
    public string Subject { get { return AttachedDataInformation["Subject"] as string; } set { AttachedDataInformation["Subject"] = value; } }

    /// <summary>Whether the interaction is in the server's workflow (in a queue).</summary>
    public bool IsInWorkflow { get { return !string.IsNullOrEmpty(Property("InteractionQueue")) && !IsDone(); } }
    public Visibility VisibilityMode { get { return Visibility.All; } }
    /// <summary>The queues the workflow takes the interaction on to when it is done, as its invite names them (none: it stops; the queue it came from would offer it again).</summary>
    public ICollection<string> InputQueues { get; } = new List<string>();
    public ICollection<string> OutputQueues { get; } = new List<string>();
    public string CategoryId { get { return AttachedDataInformation["CategoryId"] as string; } }
    public string CategoryRelevancy { get { return AttachedDataInformation["CategoryRelevancy"] as string; } }
    public IDictionary<string, string> SuggestedCategories { get; } = new Dictionary<string, string>();
    public string CategoryIdUCS { get; set; }
    public bool IsCategoryApproved { get; set; }

    public Platform.Commons.Collections.KeyValueCollection AttachedDataInformation
    {
      get
      {
        var data = Properties["InteractionUserData"] as Platform.Commons.Collections.KeyValueCollection;
        if (data == null) Properties["InteractionUserData"] = data = new Platform.Commons.Collections.KeyValueCollection();
        return data;
      }
    }

    /// <summary>The server property of that name (with or without its "Interaction" prefix), else the user data's.</summary>
    public object GetAttributeInteraction(string name)
    {
      return Properties[name] ?? Properties["Interaction" + name] ?? AttachedDataInformation[name];
    }
  }

  /// <summary>
  /// An instant messaging interaction: a voice interaction with its messages.
  /// </summary>
  [Serializable]
  public class IMInteraction : Interaction, IIMInteraction
  {
    public IMInteraction(IEnumerable<IDevice> devices) : base(devices) { Init(); }
    public IMInteraction(IInteraction currentInteraction, IEnumerable<IDevice> devices) : base(currentInteraction, devices) { Init(); }

    private void Init()
    {
      IMEvent = new SafeICollection<IIMEvent>();
      Transcript = new SafeICollection<IIMEvent>();
      IdType = new InteractionType(MediaContentType.MediaIM, IdType.Direction);
    }

    public ICollection<IIMEvent> IMEvent { get; private set; }
    public ICollection<IIMEvent> Transcript { get; private set; }

    /// <summary>
    /// Takes a call event; a user event carrying a "Message" becomes the message of this copy's
    /// IMEvent (each published copy holds the messages of its own event).
    /// </summary>
    public override void Handle(IEnvelope<IRequest> obj)
    {
      base.Handle(obj);
      var msg = obj != null && obj.Header != null && obj.Header.CurrentContext != null ? obj.Header.CurrentContext.msg : null;
      var userData = msg != null && msg.Name == "EventUserEvent" && msg.Contains("UserData") ? msg["UserData"] as Platform.Commons.Collections.KeyValueCollection : null;
      if (userData == null || userData.GetAsString("Message") == null) return;
      // The answer to the agent's own send carries its reference; other messages come from the other party.
      var own = msg.Contains("ReferenceID") && msg["ReferenceID"] is int && (int)msg["ReferenceID"] > 0;
      var sender = userData.GetAsString("Nickname") ?? (own ? msg["ThisDN"] as string : Target != null ? Target.Name : msg["OtherDN"] as string);
      IMEvent = new SafeICollection<IIMEvent> { new IMMessage(userData.GetAsString("Message"), userData.GetAsString("ContentType"), new IMParty(sender, own ? PartyType.Agent : PartyType.External)) };
    }
  }

  /// <summary>A party of an IM session as a message names it.</summary>
  [Serializable]
  public class IMParty : IIMParty
  {
    public IMParty(string nickname, PartyType type) { Nickname = nickname; Type = type; }
    public string Nickname { get; private set; }
    public Visibility Visibility { get { return Visibility.All; } }
    public PartyType Type { get; private set; }
    public IIMParty ShallowCopy() { return (IIMParty)MemberwiseClone(); }
    public IIMParty DeepCopy() { return ShallowCopy(); }
  }

  /// <summary>A message of an IM session: its text, content type, sender and arrival.</summary>
  [Serializable]
  public class IMMessage : IIMMessage
  {
    public IMMessage(string content, string contentType, IIMParty party) { Content = content; ContentType = contentType; Party = party; Date = DateTime.Now; }
    public string Content { get; private set; }
    public string ContentType { get; private set; }
    public DateTime Date { get; private set; }
    public IIMParty Party { get; private set; }
    public IIMEvent ShallowCopy() { return (IIMEvent)MemberwiseClone(); }
    public IIMEvent DeepCopy() { return ShallowCopy(); }
  }
}
