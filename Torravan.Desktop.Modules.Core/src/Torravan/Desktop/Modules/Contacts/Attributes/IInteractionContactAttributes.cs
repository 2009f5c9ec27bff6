/*
 * Declares the queries for interaction history attributes: displayed columns, tree attributes,
 * search fields and search types. Each is offered both as IContactAttributeField entries and as
 * plain field-name strings. Several queries have two overloads, one scoped by an IHistoryContext
 * and one without. Loading, media type loading and unloading are declared alongside.
 */
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Unity;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Contacts.Requests;
using System.Collections;

namespace Torravan.Desktop.Modules.Contacts.Attributes
{
    public interface IInteractionContactAttributes
    {
        /// <summary>
        /// The overload pairs here and below differ only in whether an IHistoryContext is passed to
        /// narrow the result.
        /// </summary>
        IContactAttributeField[] GetValidHistoryDisplayedColumns(IHistoryContext historyContext);
        IContactAttributeField[] GetValidHistoryDisplayedColumns();
        IContactAttributeField[] GetValidHistoryTreeDisplayedColumns(IHistoryContext historyContext);
        string[] GetValidHistoryDisplayedColumnsFieldNames(IHistoryContext historyContext);
        string[] GetValidHistoryDisplayedColumnsFieldNames();
        /// <summary>
        /// Maps the attribute key given in inxAttr to one displayed column string rather than an
        /// array.
        /// </summary>
        string GetHistoryDisplayedColumn(string inxAttr);
        string[] GetHistoryAttributesForTree(IHistoryContext historyContext);
        string[] GetHistoryAttributesForTree();
        IContactAttributeField[] GetValidHistorySearchAttributes();
        string[] GetValidHistorySearchAttributesFieldNames();
        IContactAttributeField[] GetValidHistoryAdvancedDefaultSearchAttributes();
        string[] GetValidHistoryAdvancedDefaultSearchAttributesFieldNames();
        IContactAttributeField[] GetValidHistorySearchTypes();
        string[] GetValidHistorySearchTypesFieldNames();
        IContactAttributeField[] GetValidHistoryDateSearchTypes();
        string[] GetValidHistoryDateSearchTypesFieldNames();
        IContactAttributeField[] GetValidHistoryStatusSearchTypes();
        string[] GetValidHistoryStatusSearchTypesFieldNames();
        /// <summary>
        /// Returns an untyped Hashtable, so callers must cast both keys and values themselves.
        /// </summary>
        Hashtable GetConditionByMediaType();

        /// <summary>
        /// Exposes the grouped attribute view declared by IOrganizedAttributes, read-only here.
        /// </summary>
        IOrganizedAttributes AttributeGroups { get; }

        void LoadInteractionAttributes(IHistoryContext historyContext);
        void LoadMediaType(IHistoryContext historyContext);
        void UnloadInteractionAttributes();

        /// <summary>
		/// This method allow the search on some attributes. The user can specify the default search.
		/// </summary>
		/// <param name="attributeName"></param>
		/// <returns></returns>
		bool IsValidSearchableAttribute(string attributeName);
    }
}
