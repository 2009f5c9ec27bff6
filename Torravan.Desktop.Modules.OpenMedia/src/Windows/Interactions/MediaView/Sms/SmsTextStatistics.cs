
/*
 * Holds, in public fields set by the constructor, the statistics for an SMS text: the number of
 * messages, the characters remaining, the maximum size of the current message, and the encoding
 * type.
 */
namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Sms
{
	public class SmsTextStatistics
	{
		public int numberOfSms;
		public int numberOfCharRemaining;
		public int currentSmsMaxSize;
		public GSMCharset.EncodingType encodingType;

		public SmsTextStatistics(int nbSms, int nbChars, int maxSize, GSMCharset.EncodingType encodingType)
		{
			numberOfSms = nbSms;
			numberOfCharRemaining = nbChars;
			currentSmsMaxSize = maxSize;
			this.encodingType = encodingType;
		}
	}
}
