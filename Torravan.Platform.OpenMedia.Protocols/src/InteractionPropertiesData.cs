/*
 * Holds the attribute values of one interaction record in a single name-keyed dictionary and
 * exposes them through typed overrides, a string indexer and raw dictionary accessors. A static
 * table is built once for the type and shared by every instance. It pairs each of the thirty
 * property names with its value type, an attribute name and further settings. Values are written
 * by the constructors, the typed setters or the indexer, and reads look in the dictionary first.
 * Only InteractionUserData and the indexer ask the lazy parser to supply a missing entry on first
 * read, so later reads find it stored.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Internal;

namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer {
  /// <summary>
  /// Declares data exchange object InteractionProperties
  /// </summary>
  [Serializable]
  internal sealed class InteractionPropertiesData : InteractionProperties, IDataSupport {
    /// <summary>
    /// Name-to-AttributeInfo table filled by the static constructor. One instance serves all
    /// objects of this class and is handed out through AttrsInfo, so a change made through that
    /// property is seen by every instance.
    /// </summary>
    private static readonly Hashtable attrsInfo;

    /// <summary>
    /// Created in the parameterless constructor with this object as its argument. HasAttribute
    /// tells whether a value can still be produced for a name, and Parse is called for that name
    /// when a read finds no stored entry.
    /// </summary>
    private readonly CodecLazyParser _lazyParser;

    /// <summary>
    /// Returned by reference through CustomPackagers, not copied.
    /// </summary>
    private ArrayList packagers;

    /// <summary>
    /// Returns the same parser instance that InteractionUserData, the indexer and Contains consult,
    /// so work done through it affects what those members see.
    /// </summary>
    public CodecLazyParser LazyParser { get { return _lazyParser; } }

    /// <summary>
    /// Delegates entirely to InteractionServerEnumDescription, passing the enum type and the raw
    /// integer through unchanged.
    /// </summary>
    public string GetEnumDescription(Type enumType, int val) {
      return InteractionServerEnumDescription.GetDescription(enumType, val);
    }

    /// <summary>
    /// Describes properties of data exchange object in key-value matching form
    /// </summary>
    private readonly IDictionary _properties = new HybridDictionary();

    /// <summary>
    /// Class constructor.
    /// </summary>
    public InteractionPropertiesData() {
      // The other constructor chains here, so the parser exists before any property is stored.
      // _properties is already usable because field initializers run before any constructor body.
      _lazyParser = new CodecLazyParser(this);
    }

    /// <summary>
    /// Chains to the parameterless constructor, then stores all thirty arguments under their
    /// property names. Each argument becomes a dictionary entry even when it is null, so Contains
    /// reports every name afterwards. The typed getters then return the passed value instead of a
    /// NullValues default. For example, passing null as interactionUserData makes
    /// InteractionUserData return null without asking the lazy parser.
    /// </summary>
    public InteractionPropertiesData(string interactionId, string interactionParentInteractionId, string interactionType, string interactionSubtype, string interactionMediatype, int interactionTenantId, InteractionState interactionState, string interactionQueue, string interactionAgentId, string interactionGroupId, string interactionPlaceId, string interactionPlaceGroupId, DateTime interactionReceivedAt, DateTime interactionSubmittedAt, DateTime interactionDeliveredAt, DateTime interactionPlacedInQueueAt, DateTime interactionMovedToQueueAt, DateTime interactionAbandonedAt, string interactionSubmittedBy, bool interactionIsOnline, bool interactionIsLocked, string interactionWorkbinTypeId, KeyValueCollection interactionUserData, string interactionSubmitSeq, string interactionPlaceInQueueSeq, DateTime interactionCompletedAt, string interactionAssignedTo, DateTime interactionAssignedAt, bool interactionIsHeld, DateTime interactionHeldAt) :this() {
      this._properties["InteractionId"] = interactionId;
      this._properties["InteractionParentInteractionId"] = interactionParentInteractionId;
      this._properties["InteractionType"] = interactionType;
      this._properties["InteractionSubtype"] = interactionSubtype;
      this._properties["InteractionMediatype"] = interactionMediatype;
      // Stored boxed as an int. The InteractionTenantId getter unboxes with an Int32 cast, which
      // needs exactly this type in the dictionary, so a long or short here would fail on read.
      this._properties["InteractionTenantId"] = interactionTenantId;
      this._properties["InteractionState"] = interactionState;
      this._properties["InteractionQueue"] = interactionQueue;
      this._properties["InteractionAgentId"] = interactionAgentId;
      this._properties["InteractionGroupId"] = interactionGroupId;
      this._properties["InteractionPlaceId"] = interactionPlaceId;
      this._properties["InteractionPlaceGroupId"] = interactionPlaceGroupId;
      this._properties["InteractionReceivedAt"] = interactionReceivedAt;
      this._properties["InteractionSubmittedAt"] = interactionSubmittedAt;
      this._properties["InteractionDeliveredAt"] = interactionDeliveredAt;
      this._properties["InteractionPlacedInQueueAt"] = interactionPlacedInQueueAt;
      this._properties["InteractionMovedToQueueAt"] = interactionMovedToQueueAt;
      this._properties["InteractionAbandonedAt"] = interactionAbandonedAt;
      this._properties["InteractionSubmittedBy"] = interactionSubmittedBy;
      this._properties["InteractionIsOnline"] = interactionIsOnline;
      this._properties["InteractionIsLocked"] = interactionIsLocked;
      this._properties["InteractionWorkbinTypeId"] = interactionWorkbinTypeId;
      this._properties["InteractionUserData"] = interactionUserData;
      this._properties["InteractionSubmitSeq"] = interactionSubmitSeq;
      this._properties["InteractionPlaceInQueueSeq"] = interactionPlaceInQueueSeq;
      this._properties["InteractionCompletedAt"] = interactionCompletedAt;
      this._properties["InteractionAssignedTo"] = interactionAssignedTo;
      this._properties["InteractionAssignedAt"] = interactionAssignedAt;
      this._properties["InteractionIsHeld"] = interactionIsHeld;
      this._properties["InteractionHeldAt"] = interactionHeldAt;
    }

    /// <summary>
    /// Runs once before the type is first used and fills attrsInfo. Each key here matches the key
    /// used in _properties, in the typed properties and in the indexer setter, so renaming a
    /// property means changing all four places together.
    /// </summary>
    static InteractionPropertiesData() {
      attrsInfo = new Hashtable();
      // Each entry records the CLR type of the value, an attribute name, a second string argument
      // and four flags. The flags are false, false, true, false for every entry in this table.
      attrsInfo["InteractionId"] = new AttributeInfo(typeof(string), "attr_itx_id", "3", false, false, true, false);// Id of the Multi-Channel Interaction (also the object dbid).
      attrsInfo["InteractionParentInteractionId"] = new AttributeInfo(typeof(string), "attr_itx_prnt_itx_id", "72", false, false, true, false);// Id of the parent Multi-Channel Interaction.
      attrsInfo["InteractionType"] = new AttributeInfo(typeof(string), "attr_itx_type", "4", false, false, true, false);// Type of the Interaction (email/jms/chat/workitem).
      attrsInfo["InteractionSubtype"] = new AttributeInfo(typeof(string), "attr_itx_subtype", "5", false, false, true, false);// Interaction Subtype.
      attrsInfo["InteractionMediatype"] = new AttributeInfo(typeof(string), "attr_itx_media_type", "74", false, false, true, false);// The Type of the Channel through which the Interaction is received
      attrsInfo["InteractionTenantId"] = new AttributeInfo(typeof(int), "attr_itx_tenant_id", "76", false, false, true, false);
      attrsInfo["InteractionState"] = new AttributeInfo(typeof(InteractionState), "attr_itx_state", "77", false, false, true, false);// The state of the Interaction.
      attrsInfo["InteractionQueue"] = new AttributeInfo(typeof(string), "attr_itx_queue", "73", false, false, true, false);// The Dbid of Iworkbasket (Queue for Processing).
      attrsInfo["InteractionAgentId"] = new AttributeInfo(typeof(string), "attr_itx_agent_id", "78", false, false, true, false);// The agent ID  of the agent that owns the Interaction.
      attrsInfo["InteractionGroupId"] = new AttributeInfo(typeof(string), "attr_itx_group_id", "79", false, false, true, false);// The ID of the group the agent is in
      attrsInfo["InteractionPlaceId"] = new AttributeInfo(typeof(string), "attr_itx_place_id", "80", false, false, true, false);// The agent 'place', which is where the agent’s work is done.
      attrsInfo["InteractionPlaceGroupId"] = new AttributeInfo(typeof(string), "attr_itx_place_group_id", "81", false, false, true, false);// The ID of the placegroup the agent is in
      attrsInfo["InteractionReceivedAt"] = new AttributeInfo(typeof(DateTime), "attr_itx_received_at", "82", false, false, true, false);// Time when the Interaction was received.
      attrsInfo["InteractionSubmittedAt"] = new AttributeInfo(typeof(DateTime), "attr_itx_submitted_at", "83", false, false, true, false);// Time the ix was submitted by the external application
      attrsInfo["InteractionDeliveredAt"] = new AttributeInfo(typeof(DateTime), "attr_itx_delivered_at", "84", false, false, true, false);// Time of assigning the ix to the agent
      attrsInfo["InteractionPlacedInQueueAt"] = new AttributeInfo(typeof(DateTime), "attr_itx_placed_in_queue_at", "85", false, false, true, false);// Time the ix was placed on The queue
      attrsInfo["InteractionMovedToQueueAt"] = new AttributeInfo(typeof(DateTime), "attr_itx_moved_to_queue_at", "102", false, false, true, false);// Time the Interaction was moved to a queue
      attrsInfo["InteractionAbandonedAt"] = new AttributeInfo(typeof(DateTime), "attr_abandoned_at", "117", false, false, true, false);// Indicates the time when Interaction was Abandoned
      attrsInfo["InteractionSubmittedBy"] = new AttributeInfo(typeof(string), "attr_itx_submitted_by", "86", false, false, true, false);// The person which submitted an interaction.
      attrsInfo["InteractionIsOnline"] = new AttributeInfo(typeof(bool), "attr_itx_is_online", "87", false, false, true, false);// Online/offline indication of the interaction
      attrsInfo["InteractionIsLocked"] = new AttributeInfo(typeof(bool), "attr_itx_is_locked", "88", false, false, true, false);// Locked/unlocked indication of the interaction
      attrsInfo["InteractionWorkbinTypeId"] = new AttributeInfo(typeof(string), "attr_itx_workbin_type_id", "101", false, false, true, false);// Workbin Id that Iwd belongs to (work basket container)
      // The only entry built as CodecAttributeInfo with KeyValueCodec rather than plain
      // AttributeInfo. It pairs with the only typed getter that consults the lazy parser, and its
      // value type is KeyValueCollection.
      attrsInfo["InteractionUserData"] = new CodecAttributeInfo<KeyValueCodec>(typeof(KeyValueCollection), "attr_itx_user_data", "75", false, false, true, false);
      attrsInfo["InteractionSubmitSeq"] = new AttributeInfo(typeof(string), "attr_itx_submit_seq", "135", false, false, true, false);
      attrsInfo["InteractionPlaceInQueueSeq"] = new AttributeInfo(typeof(string), "attr_itx_place_in_queue_seq", "136", false, false, true, false);
      attrsInfo["InteractionCompletedAt"] = new AttributeInfo(typeof(DateTime), "attr_itx_completed_at", "153", false, false, true, false);
      attrsInfo["InteractionAssignedTo"] = new AttributeInfo(typeof(string), "attr_itx_assigned_to", "150", false, false, true, false);
      attrsInfo["InteractionAssignedAt"] = new AttributeInfo(typeof(DateTime), "attr_itx_assigned_at", "146", false, false, true, false);
      attrsInfo["InteractionIsHeld"] = new AttributeInfo(typeof(bool), "attr_itx_is_held", "144", false, false, true, false);
      attrsInfo["InteractionHeldAt"] = new AttributeInfo(typeof(DateTime), "attr_itx_held_at", "145", false, false, true, false);
    }


    /// <summary>
    /// Pattern shared by the typed properties. The getter returns the stored value cast to the
    /// property type when the key is present, otherwise the NullValues default for that type. The
    /// setter writes straight into _properties, replacing any earlier value.
    /// </summary>
    public override String InteractionId {
      get {
        // Contains checks only for the key, so a key stored with a null value still takes this
        // branch and returns that null rather than the default.
        if (_properties.Contains("InteractionId")) {
          return (String)_properties["InteractionId"];
        }
        return (String)NullValues.GetDefault(typeof(String));
      }
      set { _properties["InteractionId"] = value; }
    }


    public override String InteractionParentInteractionId {
      get {
        if (_properties.Contains("InteractionParentInteractionId")) {
          return (String)_properties["InteractionParentInteractionId"];
        }
        return (String)NullValues.GetDefault(typeof(String));
      }
      set { _properties["InteractionParentInteractionId"] = value; }
    }


    public override String InteractionType {
      get {
        if (_properties.Contains("InteractionType")) {
          return (String)_properties["InteractionType"];
        }
        return (String)NullValues.GetDefault(typeof(String));
      }
      set { _properties["InteractionType"] = value; }
    }


    public override String InteractionSubtype {
      get {
        if (_properties.Contains("InteractionSubtype")) {
          return (String)_properties["InteractionSubtype"];
        }
        return (String)NullValues.GetDefault(typeof(String));
      }
      set { _properties["InteractionSubtype"] = value; }
    }


    public override String InteractionMediatype {
      get {
        if (_properties.Contains("InteractionMediatype")) {
          return (String)_properties["InteractionMediatype"];
        }
        return (String)NullValues.GetDefault(typeof(String));
      }
      set { _properties["InteractionMediatype"] = value; }
    }


    public override Int32 InteractionTenantId {
      get {
        if (_properties.Contains("InteractionTenantId")) {
          // This cast unboxes, so the stored object must be a boxed Int32. The typed setter and
          // the indexer setter both store only an int under this name, but raw writes through
          // Properties are not converted.
          return (Int32)_properties["InteractionTenantId"];
        }
        return (Int32)NullValues.GetDefault(typeof(Int32));
      }
      set { _properties["InteractionTenantId"] = value; }
    }


    public override InteractionState InteractionState {
      get {
        if (_properties.Contains("InteractionState")) {
          return (InteractionState)_properties["InteractionState"];
        }
        return (InteractionState)NullValues.GetDefault(typeof(InteractionState));
      }
      set { _properties["InteractionState"] = value; }
    }


    public override String InteractionQueue {
      get {
        if (_properties.Contains("InteractionQueue")) {
          return (String)_properties["InteractionQueue"];
        }
        return (String)NullValues.GetDefault(typeof(String));
      }
      set { _properties["InteractionQueue"] = value; }
    }


    public override String InteractionAgentId {
      get {
        if (_properties.Contains("InteractionAgentId")) {
          return (String)_properties["InteractionAgentId"];
        }
        return (String)NullValues.GetDefault(typeof(String));
      }
      set { _properties["InteractionAgentId"] = value; }
    }


    public override String InteractionGroupId {
      get {
        if (_properties.Contains("InteractionGroupId")) {
          return (String)_properties["InteractionGroupId"];
        }
        return (String)NullValues.GetDefault(typeof(String));
      }
      set { _properties["InteractionGroupId"] = value; }
    }


    public override String InteractionPlaceId {
      get {
        if (_properties.Contains("InteractionPlaceId")) {
          return (String)_properties["InteractionPlaceId"];
        }
        return (String)NullValues.GetDefault(typeof(String));
      }
      set { _properties["InteractionPlaceId"] = value; }
    }


    public override String InteractionPlaceGroupId {
      get {
        if (_properties.Contains("InteractionPlaceGroupId")) {
          return (String)_properties["InteractionPlaceGroupId"];
        }
        return (String)NullValues.GetDefault(typeof(String));
      }
      set { _properties["InteractionPlaceGroupId"] = value; }
    }


    public override DateTime InteractionReceivedAt {
      get {
        if (_properties.Contains("InteractionReceivedAt")) {
          return (DateTime)_properties["InteractionReceivedAt"];
        }
        return (DateTime)NullValues.GetDefault(typeof(DateTime));
      }
      set { _properties["InteractionReceivedAt"] = value; }
    }


    public override DateTime InteractionSubmittedAt {
      get {
        if (_properties.Contains("InteractionSubmittedAt")) {
          return (DateTime)_properties["InteractionSubmittedAt"];
        }
        return (DateTime)NullValues.GetDefault(typeof(DateTime));
      }
      set { _properties["InteractionSubmittedAt"] = value; }
    }


    public override DateTime InteractionDeliveredAt {
      get {
        if (_properties.Contains("InteractionDeliveredAt")) {
          return (DateTime)_properties["InteractionDeliveredAt"];
        }
        return (DateTime)NullValues.GetDefault(typeof(DateTime));
      }
      set { _properties["InteractionDeliveredAt"] = value; }
    }


    public override DateTime InteractionPlacedInQueueAt {
      get {
        if (_properties.Contains("InteractionPlacedInQueueAt")) {
          return (DateTime)_properties["InteractionPlacedInQueueAt"];
        }
        return (DateTime)NullValues.GetDefault(typeof(DateTime));
      }
      set { _properties["InteractionPlacedInQueueAt"] = value; }
    }


    public override DateTime InteractionMovedToQueueAt {
      get {
        if (_properties.Contains("InteractionMovedToQueueAt")) {
          return (DateTime)_properties["InteractionMovedToQueueAt"];
        }
        return (DateTime)NullValues.GetDefault(typeof(DateTime));
      }
      set { _properties["InteractionMovedToQueueAt"] = value; }
    }


    public override DateTime InteractionAbandonedAt {
      get {
        if (_properties.Contains("InteractionAbandonedAt")) {
          return (DateTime)_properties["InteractionAbandonedAt"];
        }
        return (DateTime)NullValues.GetDefault(typeof(DateTime));
      }
      set { _properties["InteractionAbandonedAt"] = value; }
    }


    public override String InteractionSubmittedBy {
      get {
        if (_properties.Contains("InteractionSubmittedBy")) {
          return (String)_properties["InteractionSubmittedBy"];
        }
        return (String)NullValues.GetDefault(typeof(String));
      }
      set { _properties["InteractionSubmittedBy"] = value; }
    }


    public override Boolean InteractionIsOnline {
      get {
        if (_properties.Contains("InteractionIsOnline")) {
          return (Boolean)_properties["InteractionIsOnline"];
        }
        return (Boolean)NullValues.GetDefault(typeof(Boolean));
      }
      set { _properties["InteractionIsOnline"] = value; }
    }


    public override Boolean InteractionIsLocked {
      get {
        if (_properties.Contains("InteractionIsLocked")) {
          return (Boolean)_properties["InteractionIsLocked"];
        }
        return (Boolean)NullValues.GetDefault(typeof(Boolean));
      }
      set { _properties["InteractionIsLocked"] = value; }
    }


    public override String InteractionWorkbinTypeId {
      get {
        if (_properties.Contains("InteractionWorkbinTypeId")) {
          return (String)_properties["InteractionWorkbinTypeId"];
        }
        return (String)NullValues.GetDefault(typeof(String));
      }
      set { _properties["InteractionWorkbinTypeId"] = value; }
    }


    /// <summary>
    /// The only typed getter that consults the lazy parser before reading the dictionary.
    /// </summary>
    public override KeyValueCollection InteractionUserData {
      get {
        // Parse runs only when the parser has the attribute and nothing is stored yet. A value set
        // earlier, even null, is therefore never overwritten by parsing. Once parsing stores the
        // key, later reads skip this step.
        if (_lazyParser.HasAttribute("InteractionUserData") && !_properties.Contains("InteractionUserData")) {
          _lazyParser.Parse("InteractionUserData");
        }
        // Checks the dictionary again after parsing. If Parse added no entry, the NullValues
        // default for KeyValueCollection is returned.
        if (_properties.Contains("InteractionUserData")) {
          return (KeyValueCollection)_properties["InteractionUserData"];
        }
        return (KeyValueCollection)NullValues.GetDefault(typeof(KeyValueCollection));
      }
      // Setting this property, even to null, stores the key and so prevents any later lazy parse
      // of the attribute.
      set { _properties["InteractionUserData"] = value; }
    }


    public override String InteractionSubmitSeq {
      get {
        if (_properties.Contains("InteractionSubmitSeq")) {
          return (String)_properties["InteractionSubmitSeq"];
        }
        return (String)NullValues.GetDefault(typeof(String));
      }
      set { _properties["InteractionSubmitSeq"] = value; }
    }


    public override String InteractionPlaceInQueueSeq {
      get {
        if (_properties.Contains("InteractionPlaceInQueueSeq")) {
          return (String)_properties["InteractionPlaceInQueueSeq"];
        }
        return (String)NullValues.GetDefault(typeof(String));
      }
      set { _properties["InteractionPlaceInQueueSeq"] = value; }
    }


    public override DateTime InteractionCompletedAt {
      get {
        if (_properties.Contains("InteractionCompletedAt")) {
          return (DateTime)_properties["InteractionCompletedAt"];
        }
        return (DateTime)NullValues.GetDefault(typeof(DateTime));
      }
      set { _properties["InteractionCompletedAt"] = value; }
    }


    public override String InteractionAssignedTo {
      get {
        if (_properties.Contains("InteractionAssignedTo")) {
          return (String)_properties["InteractionAssignedTo"];
        }
        return (String)NullValues.GetDefault(typeof(String));
      }
      set { _properties["InteractionAssignedTo"] = value; }
    }


    public override DateTime InteractionAssignedAt {
      get {
        if (_properties.Contains("InteractionAssignedAt")) {
          return (DateTime)_properties["InteractionAssignedAt"];
        }
        return (DateTime)NullValues.GetDefault(typeof(DateTime));
      }
      set { _properties["InteractionAssignedAt"] = value; }
    }


    public override Boolean InteractionIsHeld {
      get {
        if (_properties.Contains("InteractionIsHeld")) {
          return (Boolean)_properties["InteractionIsHeld"];
        }
        return (Boolean)NullValues.GetDefault(typeof(Boolean));
      }
      set { _properties["InteractionIsHeld"] = value; }
    }


    public override DateTime InteractionHeldAt {
      get {
        if (_properties.Contains("InteractionHeldAt")) {
          return (DateTime)_properties["InteractionHeldAt"];
        }
        return (DateTime)NullValues.GetDefault(typeof(DateTime));
      }
      set { _properties["InteractionHeldAt"] = value; }
    }

    /// <summary>
    /// Returns the live dictionary rather than a copy. Callers that add or remove entries change
    /// what the typed getters and Contains see, and writes made here skip the casts that the
    /// indexer setter performs.
    /// </summary>
    public IDictionary Properties { get { return _properties; } }

    /// <summary>
    /// Every instance returns the same static table built in the static constructor.
    /// </summary>
    public IDictionary AttrsInfo { get { return attrsInfo; } }

    /// <summary>
    /// Hands out the packagers field itself, so callers share the list with this object.
    /// </summary>
    public IList CustomPackagers { get { return packagers; } }

    /// <param name="name">Attribute name </param>
    /// <returns>Attribute value</returns>
    public override object this [string name] {
      get {
        if (_properties.Contains(name)) {
          return _properties[name];
        }
        // Any name the parser knows is parsed on first read here, not just InteractionUserData. A
        // parsed value stored in _properties is found directly on the next read.
        if (_lazyParser.HasAttribute(name)) {
          _lazyParser.Parse(name);
        }
        // Unlike the typed getters, this returns no type default. A name that is neither stored
        // nor supplied by the parser yields null, because the non-generic dictionary indexer
        // returns null for a missing key.
        return _properties[name];
      }
      set {
        // Names are matched with string.Compare, which is case-sensitive, so "interactionid"
        // matches nothing. A name outside the thirty listed falls through every test and the value
        // is dropped without any error.
        if (string.Compare(name, "InteractionId") == 0) { _properties[name] = (string)value; return; } 
        if (string.Compare(name, "InteractionParentInteractionId") == 0) { _properties[name] = (string)value; return; } 
        if (string.Compare(name, "InteractionType") == 0) { _properties[name] = (string)value; return; } 
        if (string.Compare(name, "InteractionSubtype") == 0) { _properties[name] = (string)value; return; } 
        if (string.Compare(name, "InteractionMediatype") == 0) { _properties[name] = (string)value; return; } 
        // Each branch casts value to the declared type before storing. A boxed long given for
        // InteractionTenantId throws InvalidCastException, and null for a value-type name throws
        // NullReferenceException, so nothing is stored in either case.
        if (string.Compare(name, "InteractionTenantId") == 0) { _properties[name] = (int)value; return; } 
        if (string.Compare(name, "InteractionState") == 0) { _properties[name] = (InteractionState)value; return; } 
        if (string.Compare(name, "InteractionQueue") == 0) { _properties[name] = (string)value; return; } 
        if (string.Compare(name, "InteractionAgentId") == 0) { _properties[name] = (string)value; return; } 
        if (string.Compare(name, "InteractionGroupId") == 0) { _properties[name] = (string)value; return; } 
        if (string.Compare(name, "InteractionPlaceId") == 0) { _properties[name] = (string)value; return; } 
        if (string.Compare(name, "InteractionPlaceGroupId") == 0) { _properties[name] = (string)value; return; } 
        if (string.Compare(name, "InteractionReceivedAt") == 0) { _properties[name] = (DateTime)value; return; } 
        if (string.Compare(name, "InteractionSubmittedAt") == 0) { _properties[name] = (DateTime)value; return; } 
        if (string.Compare(name, "InteractionDeliveredAt") == 0) { _properties[name] = (DateTime)value; return; } 
        if (string.Compare(name, "InteractionPlacedInQueueAt") == 0) { _properties[name] = (DateTime)value; return; } 
        if (string.Compare(name, "InteractionMovedToQueueAt") == 0) { _properties[name] = (DateTime)value; return; } 
        if (string.Compare(name, "InteractionAbandonedAt") == 0) { _properties[name] = (DateTime)value; return; } 
        if (string.Compare(name, "InteractionSubmittedBy") == 0) { _properties[name] = (string)value; return; } 
        if (string.Compare(name, "InteractionIsOnline") == 0) { _properties[name] = (bool)value; return; } 
        if (string.Compare(name, "InteractionIsLocked") == 0) { _properties[name] = (bool)value; return; } 
        if (string.Compare(name, "InteractionWorkbinTypeId") == 0) { _properties[name] = (string)value; return; } 
        // Null passes a reference-type cast such as this one and is stored. The stored key then
        // stops the lazy parser from supplying the attribute on later reads.
        if (string.Compare(name, "InteractionUserData") == 0) { _properties[name] = (KeyValueCollection)value; return; } 
        if (string.Compare(name, "InteractionSubmitSeq") == 0) { _properties[name] = (string)value; return; } 
        if (string.Compare(name, "InteractionPlaceInQueueSeq") == 0) { _properties[name] = (string)value; return; } 
        if (string.Compare(name, "InteractionCompletedAt") == 0) { _properties[name] = (DateTime)value; return; } 
        if (string.Compare(name, "InteractionAssignedTo") == 0) { _properties[name] = (string)value; return; } 
        if (string.Compare(name, "InteractionAssignedAt") == 0) { _properties[name] = (DateTime)value; return; } 
        if (string.Compare(name, "InteractionIsHeld") == 0) { _properties[name] = (bool)value; return; } 
        if (string.Compare(name, "InteractionHeldAt") == 0) { _properties[name] = (DateTime)value; return; } 
      }
    }

    /// <summary>
    /// Returns true for an attribute the parser could still supply, without parsing it, so Contains
    /// can be true while Properties lacks the key. In that case every typed getter except
    /// InteractionUserData still returns the NullValues default, because none of them consults the
    /// parser.
    /// </summary>
    public override bool Contains(string name) {
      return _properties.Contains(name) || _lazyParser.HasAttribute(name);
    }

    /// <summary>
    /// Delegates formatting to ToStringHelper, passing this object and both flags through
    /// unchanged.
    /// </summary>
    public override String ToString(bool hide, bool truncate) {
      return ToStringHelper.ToString(this, hide, truncate);
    }
  }
}
