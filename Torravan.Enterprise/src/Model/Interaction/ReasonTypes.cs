/*
 * Defines flag values for the reasons attached to interaction objects; values combine with bitwise
 * OR, and several names share one number, so None, Unknown, Undefined, Undifined and NONE are all
 * 0.
 */
namespace Torravan.Enterprise.Model.Interaction
{
	using System;

	[Flags]
	public enum ReasonTypes
	{
		None, // 0

		ObjectState = 0x0001,
		ObjectComposition = 0x0002,
		ObjectSubscriber = 0x0004,
		ObjectListener = 0x0008,
		ObjectContainer = 0x0010,
		ObjectForwardMode = 0x0020,
		ObjectDndMode = 0x0040,

		/// <summary>
		/// Every value from here to SubSystem sets the 0x0100 bit plus low bits, so 0x0101 equals
		/// ObjectAttribute | ObjectState, and HasFlag(ObjectAttribute) is true for each of them.
		/// </summary>
		ObjectAttribute = 0x0100,
		StrategyAttribute = 0x0101,
		ContextAttribute = 0x0102,
		CapableAttribute = 0x0103,
		AliasAttribute = 0x0104,
		RoleAttribute = 0x0105,
		MediaProtocolAttribute = 0x0106,
		ConfigurableAttribute = 0x0107,
		FilterAttribute = 0x0108,
		ControllerAttribute = 0x0109,
		CredentialAttribute = 0x010A,
		ExtensionAttribute = 0x010B,
		PartyAttribute = 0x010C,
		SubscriberAttribute = 0x010D,
		CustomDataAttribute = 0x010E,

		SubSystem = 0x010F,

		ReasonState = 0x0120,

		ForcedAgentState = 0x0140,



		/// <summary>
		/// 0xffff covers only the low 16 bits, so Device (0x10000) and every higher value is not
		/// contained in ALL.
		/// </summary>
		ALL = 0xffff,
		Unknown = None,
		Undefined = None,
		Undifined = None,
		ChannelMessageOut = 0x0080,
		Channels = 0x0200,
		ConnectionClear = 0x0400,
		Created = 0x0800,
		Creation = 0x1000,
		Data = 0x2000,
		DataProcessed = 0x4000,
		Default = 0x8000,
		Device = 0x10000,
		Error = 0x20000,
		Initial = 0x40000,
		InnerSpawn = 0x80000,
		Ins = 0x100000,
		NodeInfo = 0x200000,
		Parameter = 0x400000,
		PartyChanged = 0x800000,
		RemoteState = 0x1000000,
		RouteInfo = 0x2000000,
		Spawn = 0x4000000,
		State = 0x8000000,
		CallState = 0x10000000,
		NONE = None,
		RoutingEvent = 0x20000000,
		Native = 0x40000000,
		NormalCompletion = Default,
		Success = Default,
		OUTBOUNDERROR = Error,
		Acquired = Ins,
	}

}
