/*
 * Plain data holder for the media type, interaction type and subtype strings of a work item
 * header.
 */
namespace Torravan.Desktop.Modules.Contacts.ContactDetail
{
	public class WorkItemHeaderGraphic : IWorkItemHeaderGraphic
	{
		public string MediaType { get; set; }

		public string InteractionType { get; set; }

		public string InteractionSubType { get; set; }
	}
}
