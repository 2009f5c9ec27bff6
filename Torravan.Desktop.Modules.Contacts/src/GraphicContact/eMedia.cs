/*
 * Lists contact media kinds; None comes first, so it is the default zero value.
 */
namespace Torravan.Desktop.Modules.Contacts.GraphicContact
{
    /// <summary>
    /// enum eMedia.
    /// </summary>
    public enum eMedia
    {
        None,

        PhoneCall,

        Email,

        Chat,

        IM,

        Video,

        Sms
    }
}
