/*
 * Voice call forwarding modes. Each member but Unknown carries a mapping attribute naming the
 * same-named member of the voice protocol's ForwardMode enum, in the assembly the type-level
 * attribute names. Unknown (-1) has no mapping, so it has no counterpart there. DataContract and
 * EnumMember make the member names part of the serialized contract, so renaming a member changes
 * the serialized form.
 */
using Torravan.Enterprise.Model.Attributes;
using System.Runtime.Serialization;

namespace Torravan.Enterprise.Model.Device
{
	[DataContractAttribute(Namespace = "http://torravan.com/enterprise/xsd/2009/05", Name = "ForwardModeType")]
	[EnterpriseAssemblyEnumMapping("Torravan.Platform.Voice.Protocols")]
	public enum ForwardModeType
	{
		[EnumMember()]
		Unknown = -1,
		[EnumMember()]
		[EnterpriseEnumMapping("Torravan.Platform.Voice.Protocols.TServer.ForwardMode", "None")]
		None = 0,
		[EnumMember()]
		[EnterpriseEnumMapping("Torravan.Platform.Voice.Protocols.TServer.ForwardMode", "Unconditional")]
		Unconditional = 1,
		[EnumMember()]
		[EnterpriseEnumMapping("Torravan.Platform.Voice.Protocols.TServer.ForwardMode", "OnBusy")]
		OnBusy = 2,
		[EnumMember()]
		[EnterpriseEnumMapping("Torravan.Platform.Voice.Protocols.TServer.ForwardMode", "OnNoAnswer")]
		OnNoAnswer = 3,
		[EnumMember()]
		[EnterpriseEnumMapping("Torravan.Platform.Voice.Protocols.TServer.ForwardMode", "OnBusyAndNoAnswer")]
		OnBusyAndNoAnswer = 4,
		[EnumMember()]
		[EnterpriseEnumMapping("Torravan.Platform.Voice.Protocols.TServer.ForwardMode", "SendAllCalls")]
		SendAllCalls = 5
	}
}
