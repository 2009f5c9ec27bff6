/*
 * Six settable strings for an email header; Date is a string too, so any date formatting happens
 * before it is set.
 */
namespace Torravan.Desktop.Modules.Contacts.ContactDetail
{
    public interface IEmailHeaderGraphic
    {
        string From { get; set; }
        string To { get; set; }
        string CC { get; set; }
        string BCC { get; set; }
        string Subject { get; set; }
        string Date { get;  set; }
    }
}
