/*
 * Forms into which a party can be translated, as passed to IParty.Translate.
 */
namespace Torravan.Enterprise.Model.Interaction
{
	public enum PartyTranslationType
	{
		Unknown = 0,
		Physical = 1,
		AgentLogin = 2,
		PersonId = 3,
		UserId = 4,
		Substitute = 5,
		Agent = 6,
		Alias = 7,
		ApplicationId = 8,
		DN = 9,
		DnNumber = 10,
		EsdkUserId = 11,
		ExtensionValue = 12,
		GIH = 13,
		UserData = 14,
		UserProperties = 15
	}
}
