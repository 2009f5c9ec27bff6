
/*
 * Three settable strings for a work item's media type, interaction type and subtype.
 */
namespace Torravan.Desktop.Modules.Contacts.ContactDetail
{
    public interface IWorkItemHeaderGraphic
    {
        string MediaType { get; set; }
        string InteractionType { get; set; }
        string InteractionSubType { get; set; } 
    }
}
