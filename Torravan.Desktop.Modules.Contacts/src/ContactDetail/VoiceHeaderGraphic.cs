/*
 * Plain data holder for a voice header: date, contact, phone number and duration, all strings with
 * no change notification.
 */
namespace Torravan.Desktop.Modules.Contacts.ContactDetail
{
    public class VoiceHeaderGraphic : IVoiceHeaderGraphic
    {
        public string Date { get; set; }
        public string Contact { get; set; }
        public string PhoneNumber { get; set; }
        public string Duration { get; set; }
    }
}
