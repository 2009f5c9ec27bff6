/*
 * Phone and contact kinds numbered 0 to 11; NoContactType is 0, so an unset PhoneType defaults to
 * it.
 */
namespace Torravan.Platform.Outbound.Protocols.OutboundDesktop
{
	public enum PhoneType
	{
	  NoContactType = 0,
	  HomePhone = 1,
	  DirectBusinessPhone = 2,
	  BusinessWithExt = 3,
	  Mobile = 4,
	  VacationPhone = 5,
	  Pager = 6,
	  Modem = 7,
	  VoiceMail = 8,
	  PinPager = 9,
	  EmailAddress = 10,
	  InstantMessaging = 11,
	}
}
