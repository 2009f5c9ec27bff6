/*
 * Plain data holder for the From, To, CC, BCC, Subject and Date strings shown in an email header.
 */
namespace Torravan.Desktop.Modules.Contacts.ContactDetail
{
	public class EmailHeaderGraphic : IEmailHeaderGraphic
	{
		public string From { get; set; }

		public string To { get; set; }

		public string CC { get; set; }

		public string BCC { get; set; }

		public string Subject { get; set; }

		public string Date { get; set; }
	}
}
