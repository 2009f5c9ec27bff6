/*
 * Roles a party plays in an interaction; Customer onward continue from 7, so Connected is 12.
 */
namespace Torravan.Enterprise.Model.Interaction
{
	public enum PartyInfoType
	{
		Unknown = 0,
		Caller = 1,
		Callee = 2,
		ConferenceMember = 3,
		ConferenceMaster = 4,
		Supervisor = 5,
		Originator = 6,
		Target = 7,
		Customer,
		IVR,
		CallingParty,
		Routing,
		Connected,
	};
}
