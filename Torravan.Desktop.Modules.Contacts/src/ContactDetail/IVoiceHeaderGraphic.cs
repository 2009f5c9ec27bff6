
/*
 * Four settable strings for a voice header; Date and Duration are plain strings, not date or time
 * types.
 */
namespace Torravan.Desktop.Modules.Contacts.ContactDetail
{
    public interface IVoiceHeaderGraphic
    {        
        string Date { get; set; }
        string Contact { get; set; }
        string PhoneNumber { get; set; }
        string Duration { get; set; }
    }
}
