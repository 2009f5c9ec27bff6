/*
 * Holds one MIME part's text and its char offset within the whole message.
 */
namespace Torravan.Desktop.Modules.Contacts.Decoder.Sms
{
    internal class MmsPart
    {
        public string Part { get; set; }
        public int Index { get; set; }
    }
}
