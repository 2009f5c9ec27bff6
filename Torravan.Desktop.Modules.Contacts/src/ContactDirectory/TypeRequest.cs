/*
 * Search kinds SimpleSearch (0, the default) and AdvancedSearch (1), as read through
 * LastRequestSearch.
 */
namespace Torravan.Desktop.Modules.Contacts.ContactDirectory
{
	public enum TypeRequest
	{
		SimpleSearch,
		AdvancedSearch
	}
}
