
/*
 * Pairs an SMS thread identifier with the messages in that thread.
 */
namespace Torravan.Desktop.Modules.OpenMedia.Windows.Interactions.MediaView.Sms.InteractionSmsView.Message
{
	internal class SmsThreadMessage : ISmsThreadMessage
	{
		private System.Collections.Generic.IList<ISmsMessage> list = new System.Collections.Generic.List<ISmsMessage>();

		public string ThreadId { get; set; }

		/// <summary>
		/// Callers fill this same list in place; it starts empty and is never replaced.
		/// </summary>
		public System.Collections.Generic.IList<ISmsMessage> SmsMessages
		{
			get { return list; }
		}
	}

}
