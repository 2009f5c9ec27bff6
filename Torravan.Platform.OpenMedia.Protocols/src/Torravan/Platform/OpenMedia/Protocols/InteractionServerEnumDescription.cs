/*
 * Turns an enum type and an integer value into a human-readable description string. GetDescription
 * compares the given Type against a fixed series of enum types, one after another. On a match it
 * casts the integer to that enum, takes the member's name with ToString, and switches on that name
 * to pick a literal string. Most branches return an empty string; only a few members of
 * InteractionClient and TargetType have text. Every path returns a string literal, so callers
 * always get a string and never null.
 */
using System;
using Torravan.Platform.OpenMedia.Protocols.InteractionServer.Events;

namespace Torravan.Platform.OpenMedia.Protocols
{
	namespace InteractionServer
	{
		/// <summary>
		/// Has no fields. Its only method is static, so no instance is needed and no state is
		/// shared between calls.
		/// </summary>
		public class InteractionServerEnumDescription
		{
			/// <summary>
			/// The caller must pass the enum's own Type, not the Type of some other value, because
			/// each branch matches one exact type. A null enumType fails every Equals check and
			/// falls through to the final empty-string return. Any int can be passed: casting to an
			/// enum never throws.
			/// </summary>
			public static string GetDescription(Type enumType, int value)
			{
// Each matched block returns from every case, so at most one block runs. The listed types are all
// distinct, so the order of these checks does not change the result.
if( typeof( Errors ).Equals( enumType ) )
{
// The switch is on the member's name, not its numeric value. If an enum member is renamed, it
// stops matching its case and quietly reaches the default. An integer with no defined member
// becomes its digits, so 9999 gives "9999" and lands in the default.
string errorName = ( (Errors)value ).ToString( );
switch (errorName)
{
// A success value still returns an empty string, the same as every error name below.
case "NoError":
return "";
case "ErrorNotRegistered":
return "";
case "ErrorUnknownClientType":
return "";
case "ErrorUnknownClientId":
return "";
case "ErrorUnsupportedProtocolElement":
return "";
case "Error_proxy_through_proxy":
return "";
case "Error_tenant_not_specified":
return "";
case "Error_unknown_tenant_in_request":
return "";
case "Error_place_not_specified":
return "";
case "Error_unknown_place_in_request":
return "";
case "Error_unknown_agent_in_request":
return "";
case "Error_place_disabled":
return "";
case "Error_place_occupied":
return "";
case "Error_agent_disabled":
return "";
case "Error_already_logged_in":
return "";
case "Error_place_not_occupied":
return "";
case "Error_place_not_occupied_by_agent":
return "";
case "Error_incorrect_media_list":
return "";
case "Error_unsupported_media_type":
return "";
case "Error_interaction_id_not_specified":
return "";
case "Error_queue_not_specified":
return "";
case "Error_unknown_queue_in_request":
return "";
case "Error_media_type_not_specified":
return "";
case "Error_interaction_type_not_specified":
return "";
case "Error_interaction_subtype_not_specified":
return "";
case "Error_unsupported_interaction_type":
return "";
case "Error_unsupported_interaction_subtype":
return "";
case "Error_dbmanager_failed":
return "";
case "Error_database_failed":
return "";
case "Error_view_id_not_specified":
return "";
case "Error_pull_failed":
return "";
case "Error_invalid_time_format":
return "";
case "Error_wrong_tenant":
return "";
case "Error_workbin_not_specified":
return "";
case "Error_client_not_logged_in":
return "";
case "Error_not_an_owner":
return "";
case "Error_tenancy_violation":
return "";
case "Error_itx_manager_internal":
return "";
case "Error_agent_not_specified":
return "";
case "Error_place_group_not_specified":
return "";
case "Error_agent_group_not_specified":
return "";
case "Error_workbin_inaccessible":
return "";
case "Error_unknown_view_in_request":
return "";
case "Error_unknown_interaction":
return "";
case "Error_target_is_not_specified":
return "";
case "Error_ambiguous_target_specified":
return "";
case "Error_party_unavailable":
return "";
case "Error_not_invited":
return "";
case "Error_pull_parameter_absent":
return "";
case "Error_pull_parameter_invalid":
return "";
case "Error_routing_target_invalid":
return "";
case "Error_transfer_target_invalid":
return "";
case "Error_already_participating":
return "";
case "Error_snapshot_view_failed":
return "";
case "Error_snapshot_dbrequest_failed":
return "";
case "Error_snapshot_dbrequest_error":
return "";
case "Error_snapshot_getparam_invalid":
return "";
case "Error_snapshot_posparam_invalid":
return "";
case "Error_snapshot_countparam_invalid":
return "";
case "Error_snapshot_no_interaction_id":
return "";
case "Error_snapshot_no_record":
return "";
case "Error_snapshot_limit_reached":
return "";
case "Error_snapshot_can_not_lock_interaction":
return "";
case "Error_snapshot_interaction_locked":
return "";
case "Error_snapshot_interaction_unlocked":
return "";
case "Error_invalid_property_type":
return "";
case "Error_read_only_property":
return "";
case "Error_duplicate_media_types":
return "";
case "Error_license_unavailable":
return "";
case "Error_do_not_have_media":
return "";
case "Error_already_have_media":
return "";
case "Error_dnd_already_on":
return "";
case "Error_dnd_already_off":
return "";
case "Error_already_ready_for_media":
return "";
case "Error_already_not_ready_for_media":
return "";
case "Error_have_to_contact_primary":
return "";
case "Error_have_to_contact_secondary":
return "";
case "Error_invalid_interaction_identifier":
return "";
case "Error_transfer_in_progress":
return "";
case "Error_invalid_protocol_message":
return "";
case "Error_invalid_interaction_data":
return "";
case "Error_duplicated_interaction_id":
return "";
case "Error_dbmanager_no_dbconnections":
return "";
case "Error_view_definition_invalid":
return "";
case "Error_not_implemented":
return "";
case "Error_duplicated_properties":
return "";
case "Error_limit_proxy_clients_reached":
return "";
case "Error_dnd_on":
return "";
case "Error_snapshot_releasing":
return "";
case "Error_invalid_interaction_state":
return "";
case "Error_conditional_stop_failed":
return "";
case "Error_cannot_resolve_queue":
return "";
case "Error_cannot_resolve_tenant":
return "";
case "Error_already_held":
return "";
case "Error_not_held":
return "";
case "Error_locked_by_snapshot":
return "";
case "Error_find_dbrequest_failed":
return "";
case "Error_find_condition_or_order_failed":
return "";
case "Error_custom_eventid_out_of_range":
return "";
case "Error_interaction_cached_not_available":
return "";
case "Error_already_in_the_same_queue":
return "";
// Handles numeric values with no defined member, and any member added to Errors without a case
// here.
default:
return "";
}
}
// Checked only after Errors fails to match. Names shared across enums are told apart by this type
// test, not by the name alone.
if( typeof( InteractionClient ).Equals( enumType ) )
{
string clientName = ( (InteractionClient)value ).ToString( );
switch (clientName)
{
case "Unknown":
return "";
case "Proxy":
// One of the few names in this method with descriptive text.
return "This is special type of client that is intended to represent many clients through a single connection to Interaction Server.";
case "AgentApplication":
return "";
case "MediaServer":
// Suppose enumType is InteractionClient and value converts to MediaServer. Then this text is
// returned. The same name under ActorType returns an empty string further down.
return "The set of requests available to Media Server client is limited to requests that allow submission of new interaction, changing the interaction properties and stopping the interaction";
case "ReportingEngine":
return "";
case "RoutingEngine":
return "";
case "ThirdPartyServer":
return "";
case "UniversalRouter":
return "";
case "ThirdPartyClient":
return "";
default:
return "";
}
}
// Its MediaServer case is separate from InteractionClient's, so the two results can differ even
// though the names match.
if( typeof( ActorType ).Equals( enumType ) )
{
string actorName = ( (ActorType)value ).ToString( );
switch (actorName)
{
case "Strategy":
return "";
case "Agent":
return "";
case "MediaServer":
return "";
default:
return "";
}
}
if( typeof( InteractionOperation ).Equals( enumType ) )
{
// Switches on ToString directly instead of storing it in a local. It behaves the same as the other
// blocks.
switch( ( (InteractionOperation)value ).ToString( ) )
{
case "Unknown":
return "";
case "Transfer":
return "";
case "Conference":
return "";
case "Intrude":
return "";
case "Route":
return "";
case "Pull":
return "";
case "Create":
return "";
case "Reject":
return "";
case "Timeout":
return "";
case "Leave":
return "";
case "Stop":
return "";
case "PlaceInWorkbin":
return "";
case "PlaceInQueue":
return "";
case "PartyDisconnect":
return "";
default:
return "";
}
}
// Like the other blocks, an unknown or undefined value gives the same empty result as a defined
// one.
if( typeof( VisibilityMode ).Equals( enumType ) )
{
string modeName = ( (VisibilityMode)value ).ToString( );
switch (modeName)
{
case "Unknown":
return "";
case "Conference":
return "";
case "Monitor":
return "";
case "Coach":
return "";
default:
return "";
}
}
if( typeof( WorkbinContentOperation ).Equals( enumType ) )
{
string operationName = ( (WorkbinContentOperation)value ).ToString( );
switch (operationName)
{
case "Unknown":
return "";
case "TakenOut":
return "";
case "PlacedIn":
return "";
case "PropertiesChanged":
return "";
default:
return "";
}
}
// Lists four state names. Any other member or undefined value goes to the default.
if( typeof( InteractionState ).Equals( enumType ) )
{
string stateName = ( (InteractionState)value ).ToString( );
switch (stateName)
{
case "Queued":
return "";
case "Cached":
return "";
case "Routing":
return "";
case "Handling":
return "";
default:
return "";
}
}
if( typeof( PartyType ).Equals( enumType ) )
{
string partyName = ( (PartyType)value ).ToString( );
switch (partyName)
{
case "StrategyParty":
return "";
case "ResourceParty":
return "";
default:
return "";
}
}
// The only block in which every named case returns text. Undefined values still return an empty
// string.
if( typeof( TargetType ).Equals( enumType ) )
{
string targetName = ( (TargetType)value ).ToString( );
switch (targetName)
{
case "TargetTypeNone":
	return "No new target for the interaction";
case "TargetTypeAgent":
	return "Interaction target is an agent, agent identification attributes are present in the event";
case "TargetTypeQueue":
	return "Interaction target is a queue, queue name is present in event attributes";
case "TargetTypeWorkbin":
	// The returned sentence tells the caller which attributes to expect on the event for this
	// target kind.
	return "Interaction target is a workbin, queue name, workbin name and workbin owner identification attributes are present in the event";
case "TargetTypeStop":
	return "Interaction is being stopped";
default:
return "";
}
}
if( typeof( MediaState ).Equals( enumType ) )
{
string mediaStateName = ( (MediaState)value ).ToString( );
switch (mediaStateName)
{
case "NotReady":
return "";
case "Ready":
return "";
default:
return "";
}
}
// Handled last among the enum types. Any type not listed reaches the final return below.
if( typeof( AgentStateChangeOperation ).Equals( enumType ) )
{
string changeName = ( (AgentStateChangeOperation)value ).ToString( );
switch (changeName)
{
case "Reserved":
return "";
case "NotReadyForMedia":
return "";
case "ReadyForMedia":
return "";
case "MediaRemoved":
return "";
case "MediaAdded":
return "";
case "LoggedOut":
return "";
default:
return "";
}
}
// Reached only when enumType matches none of the listed types, including when it is null.
return "";
			}
		}
	}
}
