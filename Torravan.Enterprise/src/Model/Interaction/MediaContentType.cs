/*
 * Media kinds. The names after WebCallback alias 0 or 5, while FixedMsg through WebCallback count
 * up from 128 (129 to 132).
 */
namespace Torravan.Enterprise.Model.Interaction
{
	public enum MediaContentType
	{
		MediaVoice=0,
		MediaIM=5,
		Multimedia=128,
		FixedMsg,
		TelephonyIp,
		Background,
		WebCallback,
		Voice = MediaVoice,
		ContactphoneVoice = MediaVoice,
		ContactimTextImmediate = MediaIM,
		Classic = MediaVoice,
	}
}
