/*
 * Plain data holders for an SMS message and its sending party. SmsMessage also acts as a comparer
 * that orders messages by Date.
 */
using System.Collections.Generic;
using Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Sms.InteractionSmsView;


namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Sms.InteractionSmsView.Message
{
	internal class SmsMessage : ISmsMessage, IComparer<ISmsMessage>
	{
		public string Content { get; set; }
		public IDictionary<string, byte[]> ImagesContent { get; set; }
		public System.DateTime Date { get; set; }
		public ISmsMessageParty Party { get; set; }
		public SmsMessageType Type { get; set; }

		 /// <summary>
		 /// Ignores this instance's own Date; it compares the two arguments, giving a negative
		 /// result when x is earlier than y.
		 /// </summary>
		 public int Compare(ISmsMessage x, ISmsMessage y)
		{
			   return x.Date.CompareTo(y.Date);
		}
	}

	internal class SmsMessageParty : ISmsMessageParty
	{
		public string NickName { get; set; }
		public SmsMessagePartyType PartyType { get; set; }
	}
}
