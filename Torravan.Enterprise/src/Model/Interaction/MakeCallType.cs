using Torravan.Enterprise.Model.Attributes;

namespace Torravan.Enterprise.Model.Interaction
{
	/// <summary>
	/// This defines potential valid types of Outgoing Calls.
	/// </summary>
	/// <remarks>
	/// <para>Supervisors can initiate calls using the direct agent option.</para>
	/// <para>Supervisors can escalate calls in agent's Hold-Ringing virtual state using the supervisor assist option.</para>
	/// <para>To be acceptable at the routing stage, priority calls must be sent with the priority option.</para>
	/// <para>Supervisors can initiate calls with priority with the direct priority option.</para>
	/// </remarks>
	[EnterpriseAssemblyEnumMapping("Torravan.Platform.Voice.Protocols")]
	public enum MakeCallType
	{
		/// <summary>
		/// Maps by name to the platform MakeCallType; the default (0) is a regular call.
		/// </summary>
		[EnterpriseEnumMapping("Torravan.Platform.Voice.Protocols.TServer.MakeCallType", "Regular")]
		Regular = 0,
		/// <summary>
		/// Value 1.
		/// </summary>
		[EnterpriseEnumMapping("Torravan.Platform.Voice.Protocols.TServer.MakeCallType", "DirectAgent")]
		DirectAgent = 1,
		/// <summary>
		/// Value 2.
		/// </summary>
		[EnterpriseEnumMapping("Torravan.Platform.Voice.Protocols.TServer.MakeCallType", "SupervisorAssist")]
		SupervisorAssist = 2,
		/// <summary>
		/// Value 3.
		/// </summary>
		[EnterpriseEnumMapping("Torravan.Platform.Voice.Protocols.TServer.MakeCallType", "Priority")]
		Priority = 3,
		/// <summary>
		/// Value 4.
		/// </summary>
		[EnterpriseEnumMapping("Torravan.Platform.Voice.Protocols.TServer.MakeCallType", "DirectPriority")]
		DirectPriority = 4
	}
}
