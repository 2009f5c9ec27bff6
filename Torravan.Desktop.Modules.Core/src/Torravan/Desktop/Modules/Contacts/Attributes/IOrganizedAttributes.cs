/*
 * Declares grouped access to attribute fields. init receives the searchable field array and a
 * history context, and the other methods look up groups and their member fields by group name or
 * by field.
 */
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Contacts.Requests;

namespace Torravan.Desktop.Modules.Contacts.Attributes
{
	public interface IOrganizedAttributes
	{
        void init(IContactAttributeField[] _listOfSearchableInteractionAttributeValue, IHistoryContext _historyContext);
        IContactAttributeField[] GetGroupAttributeFields(string name);
        string[] GetGroupAttributeFieldsNames(string name);
        IContactAttributeField[] GetValidGroups();
        string[] GetValidGroupFieldsNames();
        IContactAttributeField GetAttributeForGroupFromName(IContactAttributeField[] group, string name);
        IContactAttributeField GetGroupFromName(string name);
        /// <summary>
        /// The two overloads give a group's search type from either a field object or a name
        /// string.
        /// </summary>
        AttributeSearchType GetGroupSearchType(IContactAttributeField field);
        AttributeSearchType GetGroupSearchType(string field);
        IContactAttributeField[] GetGroups(IContactAttributeField field);
	}
}
