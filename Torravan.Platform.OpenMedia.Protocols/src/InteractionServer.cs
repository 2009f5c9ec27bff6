/*
 * Declares the value sets of the Interaction Server protocol: client types, error codes, actor and
 * party kinds, agent and workbin changes, interaction operations and states, media readiness,
 * visibility modes and transfer targets. Every member has an explicit integer value, so each name
 * keeps its number even if members are reordered or added. The types hold no state or logic.
 */
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.OpenMedia.Protocols.OpenMediaAttributes;


namespace Torravan.Platform.OpenMedia.Protocols.InteractionServer
{
    /// Specifies how the Interaction Server considers a client. The Interaction Server uses the value to process the client's request. 
    public enum InteractionClient
    { 
        /// <summary>
        /// Unknown is 0, so a default or zero-initialized InteractionClient reads as Unknown; the
        /// other values run from 1 to 8 without gaps.
        /// </summary>
        Unknown = 0,
        Proxy = 1,
        AgentApplication = 2,
        MediaServer = 3,
        ReportingEngine = 4,
        RoutingEngine = 5,
        ThirdPartyServer = 6,
        UniversalRouter = 7,
        ThirdPartyClient = 8
    }

    /// Specifies the error type. 
    public enum Errors
    { 
        /// <summary>
        /// NoError is 0, so a zeroed Errors value means no error; the codes then run from 1 to 100
        /// in steps of one, each name bound to its number explicitly.
        /// </summary>
        NoError = 0,
        ErrorNotRegistered = 1,
        ErrorUnknownClientType = 2,
        ErrorUnknownClientId = 3,
        ErrorUnsupportedProtocolElement = 4,
        /// <summary>
        /// From here the names take an Error_ prefix with underscores, while the numbering carries
        /// on without a break from the names above.
        /// </summary>
        Error_proxy_through_proxy = 5,
        Error_tenant_not_specified = 6,
        Error_unknown_tenant_in_request = 7,
        Error_place_not_specified = 8,
        Error_unknown_place_in_request = 9,
        Error_unknown_agent_in_request = 10,
        Error_place_disabled = 11,
        Error_place_occupied = 12,
        Error_agent_disabled = 13,
        Error_already_logged_in = 14,
        Error_place_not_occupied = 15,
        Error_place_not_occupied_by_agent = 16,
        Error_incorrect_media_list = 17,
        Error_unsupported_media_type = 18,
        Error_interaction_id_not_specified = 19,
        Error_queue_not_specified = 20,
        Error_unknown_queue_in_request = 21,
        Error_media_type_not_specified = 22,
        Error_interaction_type_not_specified = 23,
        Error_interaction_subtype_not_specified = 24,
        Error_unsupported_interaction_type = 25,
        Error_unsupported_interaction_subtype = 26,
        Error_dbmanager_failed = 27,
        Error_database_failed = 28,
        Error_view_id_not_specified = 29,
        Error_pull_failed = 30,
        Error_invalid_time_format = 31,
        Error_wrong_tenant = 32,
        Error_workbin_not_specified = 33,
        Error_client_not_logged_in = 34,
        Error_not_an_owner = 35,
        Error_tenancy_violation = 36,
        Error_itx_manager_internal = 37,
        Error_agent_not_specified = 38,
        Error_place_group_not_specified = 39,
        Error_agent_group_not_specified = 40,
        Error_workbin_inaccessible = 41,
        Error_unknown_view_in_request = 42,
        Error_unknown_interaction = 43,
        Error_target_is_not_specified = 44,
        Error_ambiguous_target_specified = 45,
        Error_party_unavailable = 46,
        Error_not_invited = 47,
        Error_pull_parameter_absent = 48,
        Error_pull_parameter_invalid = 49,
        Error_routing_target_invalid = 50,
        Error_transfer_target_invalid = 51,
        Error_already_participating = 52,
        Error_snapshot_view_failed = 53,
        Error_snapshot_dbrequest_failed = 54,
        Error_snapshot_dbrequest_error = 55,
        Error_snapshot_getparam_invalid = 56,
        Error_snapshot_posparam_invalid = 57,
        Error_snapshot_countparam_invalid = 58,
        Error_snapshot_no_interaction_id = 59,
        Error_snapshot_no_record = 60,
        Error_snapshot_limit_reached = 61,
        Error_snapshot_can_not_lock_interaction = 62,
        Error_snapshot_interaction_locked = 63,
        Error_snapshot_interaction_unlocked = 64,
        Error_invalid_property_type = 65,
        Error_read_only_property = 66,
        Error_duplicate_media_types = 67,
        Error_license_unavailable = 68,
        Error_do_not_have_media = 69,
        Error_already_have_media = 70,
        Error_dnd_already_on = 71,
        Error_dnd_already_off = 72,
        Error_already_ready_for_media = 73,
        Error_already_not_ready_for_media = 74,
        Error_have_to_contact_primary = 75,
        Error_have_to_contact_secondary = 76,
        Error_invalid_interaction_identifier = 77,
        Error_transfer_in_progress = 78,
        Error_invalid_protocol_message = 79,
        Error_invalid_interaction_data = 80,
        Error_duplicated_interaction_id = 81,
        Error_dbmanager_no_dbconnections = 82,
        Error_view_definition_invalid = 83,
        Error_not_implemented = 84,
        Error_duplicated_properties = 85,
        Error_limit_proxy_clients_reached = 86,
        Error_dnd_on = 87,
        Error_snapshot_releasing = 88,
        Error_invalid_interaction_state = 89,
        Error_conditional_stop_failed = 90,
        Error_cannot_resolve_queue = 91,
        Error_cannot_resolve_tenant = 92,
        Error_already_held = 93,
        Error_not_held = 94,
        Error_locked_by_snapshot = 95,
        Error_find_dbrequest_failed = 96,
        Error_find_condition_or_order_failed = 97,
        Error_custom_eventid_out_of_range = 98,
        Error_interaction_cached_not_available = 99,
        /// <summary>
        /// 100 is the highest code; a larger integer still converts to Errors without an exception
        /// but matches no named member.
        /// </summary>
        Error_already_in_the_same_queue = 100,    
    }

    /// Specifies the type of actor (such as the Routing Strategy). 
    public enum ActorType
    { 
        /// <summary>
        /// ActorType has no member for 0, so a default ActorType value is 0 and matches none of the
        /// three names.
        /// </summary>
        Strategy = 1,
        Agent = 2,
        MediaServer = 3
    }

    /// Specifies a change in an agent's state. 
    public enum AgentStateChangeOperation
    { 
        /// <summary>
        /// Reserved takes 0, so a zeroed AgentStateChangeOperation reads as Reserved; the other
        /// operations run from 1 to 5.
        /// </summary>
        Reserved = 0,
        NotReadyForMedia = 1,
        ReadyForMedia = 2,
        MediaRemoved = 3,
        MediaAdded = 4,
        LoggedOut = 5
    }

    /// Specifies the type of interaction. 
    public enum InteractionOperation
    { 
        /// <summary>
        /// Unknown is 0 and the operations run from 1 to 13, with PlaceInWorkbin and PlaceInQueue
        /// as separate codes 11 and 12.
        /// </summary>
        Unknown = 0,
        Transfer = 1,
        Conference = 2,
        Intrude = 3,
        Route = 4,
        Pull = 5,
        Create = 6,
        Reject = 7,
        Timeout = 8,
        Leave = 9,
        Stop = 10,
        PlaceInWorkbin = 11,
        PlaceInQueue = 12,
        PartyDisconnect = 13
    }

    /// <summary>
    /// Holds four visibility modes; Unknown is the zero value, so an unset field reads as Unknown,
    /// and Conference, Monitor and Coach take 1 to 3.
    /// </summary>
    public enum VisibilityMode
    { 
        Unknown = 0,
        Conference = 1,
        Monitor = 2,
        Coach = 3
    }

    /// Specifies the type of party. 
    public enum PartyType
    { 
        /// <summary>
        /// Like ActorType, PartyType starts at 1, so a default value of 0 names no member.
        /// </summary>
        StrategyParty = 1,
        ResourceParty = 2
    }

    /// Specifies a state change in a workbin. 
    public enum WorkbinContentOperation
    { 
        /// <summary>
        /// Unknown is 0; TakenOut, PlacedIn and PropertiesChanged are 1 to 3.
        /// </summary>
        Unknown = 0,
        TakenOut = 1,
        PlacedIn = 2,
        PropertiesChanged = 3
    }

    /// Specifies the available state of a media channel. 
    public enum MediaState
    { 
        /// <summary>
        /// NotReady is 0, so a default MediaState reads as not ready.
        /// </summary>
        NotReady = 0,
        Ready = 1
    }

    /// Specifies the state of an interaction. 
    public enum InteractionState
    { 
        /// <summary>
        /// Queued is 0, so a default InteractionState reads as Queued; this enum has no Unknown
        /// member.
        /// </summary>
        Queued = 0,
        Cached = 1,
        Routing = 2,
        Handling = 3
    }

    /// Specifies the type of object to or from which an interaction is transferred or conferenced. 
    public enum TargetType
    { 
        /// <summary>
        /// TargetTypeNone is 0, so a zeroed TargetType means no target; TargetTypeStop is the
        /// highest value, 4.
        /// </summary>
        TargetTypeNone = 0,
        TargetTypeAgent = 1,
        TargetTypeQueue = 2,
        TargetTypeWorkbin = 3,
        TargetTypeStop = 4
    }

} //Torravan.Platform.OpenMedia.Protocols.InteractionServer
