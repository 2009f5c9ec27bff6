/*
 * Agent work modes for the voice channel. Every member, Unknown included, maps by attribute to the
 * same-named member of the voice protocol's AgentWorkMode enum, in the assembly the type-level
 * attribute names. The data contract publishes the type as AgentWorkMode rather than WorkMode, so
 * serialized data carries that name. Members serialize by name, so renaming or removing one breaks
 * existing serialized data, and the explicit numbers 0 to 8 keep the values stable.
 */
using System.Runtime.Serialization;
using
	Torravan.Enterprise.Model.Attributes;

namespace Torravan.Enterprise.Model.Identity
{
	[DataContractAttribute(Namespace = "http://torravan.com/enterprise/xsd/2009/05", Name = "AgentWorkMode")]
	[EnterpriseAssemblyEnumMapping("Torravan.Platform.Voice.Protocols")]
	public enum WorkMode
	{
		[EnumMember()]
		[EnterpriseEnumMapping("Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode", "Unknown")]
		Unknown = 0,
		[EnumMember()]
		[EnterpriseEnumMapping("Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode", "ManualIn")]
		ManualIn = 1,
		[EnumMember()]
		[EnterpriseEnumMapping("Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode", "AutoIn")]
		AutoIn = 2,
		[EnumMember()]
		[EnterpriseEnumMapping("Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode", "LegalGuard")]
		LegalGuard = 3,
		[EnumMember()]
		[EnterpriseEnumMapping("Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode", "AfterCallWork")]
		AfterCallWork = 4,
		[EnumMember()]
		[EnterpriseEnumMapping("Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode", "AuxWork")]
		AuxWork = 5,
		[EnumMember()]
		[EnterpriseEnumMapping("Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode", "NoCallDisconnect")]
		NoCallDisconnect = 6,
		[EnumMember()]
		[EnterpriseEnumMapping("Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode", "WalkAway")]
		WalkAway = 7,
		[EnumMember()]
		[EnterpriseEnumMapping("Torravan.Platform.Voice.Protocols.TServer.AgentWorkMode", "ReturnBack")]
		ReturnBack = 8
	}
}
