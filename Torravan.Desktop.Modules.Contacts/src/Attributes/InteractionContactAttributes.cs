/*
 * Builds and caches the interaction-attribute lists that the contact history, my-history,
 * global-history and search views use as columns, tree columns, search fields, comparators and
 * media filters. It draws on ContactsOptions and on enumerators read from the configuration
 * server. LoadInteractionAttributes reads the interaction business attribute, splits its values
 * into all, searchable and sortable collections, and then runs the private Load* builders in a
 * fixed order. LoadMediaType does the same for media types and then builds the media filters. Each
 * builder turns option names into IContactAttributeField objects resolved from the Unity
 * container, matched first against the loaded values and then against hard-coded default attribute
 * names. Most public Get* methods only return these caches, so they yield null or stale data until
 * a load has run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;
using Torravan.Desktop.Modules.Contacts.Filter;
using Torravan.Desktop.Modules.Contacts.Requests;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Model.BusinessAttributes;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Contacts.Attributes
{
    /// <summary>
    /// Holds per-instance caches that are filled by LoadInteractionAttributes and LoadMediaType and
    /// emptied by UnloadInteractionAttributes. Every IContactAttributeField and
    /// IContactAttributeValue it creates is resolved from the injected container, so the concrete
    /// types and their default property values come from the container registrations.
    /// Scope-dependent arrays come in pairs: the "validHistory..." fields serve ContactScope. The
    /// "validMyHistory..." fields serve every other scope, global history included.
    /// </summary>
    public class InteractionContactAttributes : IInteractionContactAttributes
    {
        private readonly IAgent agent;
        private readonly IUnityContainer container;
        private readonly ILogger log;
        private string label;
        /// <summary>
        /// Every enabled value of the interaction business attribute, in the order the
        /// configuration server returned them. The global-history columns read from it, and so does
        /// the validity check for tree fields.
        /// </summary>
        private ObservableCollection<IContactAttributeValue> listOfInteractionAttributeValue;
        /// <summary>
        /// The subset of loaded values flagged is-searchable in their settings, or whose name is on
        /// the default searchable list. Search attributes are matched against this subset.
        /// </summary>
        private ObservableCollection<IContactAttributeValue> listOfSearchableInteractionAttributeValue;
        /// <summary>
        /// The subset flagged is-sortable, or whose name is on the default sortable list.
        /// Contact-history and my-history columns and tree columns take their display names from
        /// it.
        /// </summary>
        private ObservableCollection<IContactAttributeValue> listOfSortableInteractionAttributeValue;
        /// <summary>
        /// Enabled values of the media-type business attribute. LoadValidHistoryMediaFilters uses
        /// their names and display names.
        /// </summary>
        private ObservableCollection<IContactAttributeValue> listOfMediaTypeValue;
        /// <summary>
        /// One IAdvancedFilterMediaType per configured media filter that has a definition. It is
        /// handed out by reference through GetListOfFiltersLoading.
        /// </summary>
        private ObservableCollection<IAdvancedFilterMediaType> listOfFiltersLoading;
        /// <summary>
        /// Maps each filter name to the raw condition string it was built from. For a dollar-sign
        /// filter that is the whole definition; otherwise it is the comma-joined media list.
        /// </summary>
        private Hashtable listOfConditionbyMedia;

        private IContactAttributeField[] validHistorySearchAttributes;
        private IContactAttributeField[] validHistoryAdvancedDefaultSearchAttributes;
        private IContactAttributeField[] validHistoryDisplayedColumns;
        private IContactAttributeField[] validMyHistoryDisplayedColumns;
        private IContactAttributeField[] validHistoryTreeDisplayedColumns;
        private IContactAttributeField[] validMyHistoryTreeDisplayedColumns;
        private IContactAttributeField[] validHistorySearchTypes;
        private IContactAttributeField[] validHistorySearchTypesForCustomAttributes;
        private IContactAttributeField[] validHistoryDateSearchTypes;
        private IContactAttributeField[] validHistoryStatusSearchTypes;
        private string[] validHistoryDisplayedColumnsFieldNames;
        private string[] validMyHistoryDisplayedColumnsFieldNames;
        private string[] validHistorySearchAttributesFieldNames;
        private string[] validHistoryAdvancedDefaultSearchAttributesFieldNames;
        private string[] validHistorySearchTypesFieldNames;
        private string[] validHistoryDateSearchTypesFieldNames;
        private string[] validHistoryStatusSearchTypesFieldNames;
        private IOrganizedAttributes attributeGroups;
        private IContactAttributeField[] validContactSearchAttributes;
        private string[] validContactSearchAttributesFieldNames;

        /// <summary>
        /// Maps a custom search attribute name to its enumerated value fields. It is recreated on
        /// each LoadValidHistoryCustomSearchTypes call and stays null before the first one.
        /// </summary>
        private Dictionary<string, IContactAttributeField[]> valdHistoryCustomAttributeFields;
        /// <summary>
        /// Maps a custom attribute name to the FieldName values of its enumerated entries. It is
        /// built by LoadValidHistoryCustomSearchTypesFieldNames from the dictionary above.
        /// </summary>
        private Dictionary<string, string[]> validHistoryCustomSearchTypesFieldNames; 


        #region IInteractionContactAttributes Members


        /// <summary>
        /// Set only at the end of a successful LoadInteractionAttributes. It stays null if the
        /// business attribute is missing, empty or fails to load.
        /// </summary>
        public IOrganizedAttributes AttributeGroups
        {
            get { return attributeGroups; }
        }


        /// <summary>
        /// Returns the live collection rather than a copy, so later loads and unloads show up in
        /// whatever holds the reference.
        /// </summary>
        public ObservableCollection<IContactAttributeValue> GetListOfSearchableInteractionAttributeValue()
        {
            return listOfSearchableInteractionAttributeValue;
        }


        /// <summary>
        /// The collections and the hashtable are created once here and never replaced. Later
        /// reloads clear and refill these same instances, so references obtained through the
        /// getters stay valid. The logger is a child logger named after this class.
        /// </summary>
        public InteractionContactAttributes(IUnityContainer container, IAgent agent, ILogger log)
        {
            this.container = container;
            this.agent = agent;
            this.log = log.CreateChildLogger("InteractionContactAttributes");


            listOfInteractionAttributeValue = new ObservableCollection<IContactAttributeValue>();
            listOfSearchableInteractionAttributeValue = new ObservableCollection<IContactAttributeValue>();
            listOfSortableInteractionAttributeValue = new ObservableCollection<IContactAttributeValue>();
            listOfMediaTypeValue = new ObservableCollection<IContactAttributeValue>();
            listOfFiltersLoading = new ObservableCollection<IAdvancedFilterMediaType>();
            listOfConditionbyMedia = new Hashtable();
        }


        /// <summary>
        /// Clears the six collections in place, which raises a reset notification to anything bound
        /// to them, and sets most cached arrays back to null. validContactSearchAttributes and its
        /// field names, attributeGroups, the two custom-type dictionaries and label are not touched
        /// here. Because the load methods append to the collections, this clearing is what stops a
        /// second load from duplicating their entries.
        /// </summary>
        public void UnloadInteractionAttributes()
        {
            listOfInteractionAttributeValue.Clear();
            listOfSearchableInteractionAttributeValue.Clear();
            listOfSortableInteractionAttributeValue.Clear();
            listOfMediaTypeValue.Clear();
            listOfFiltersLoading.Clear();
            listOfConditionbyMedia.Clear();

            if(validHistorySearchAttributes != null)
                validHistorySearchAttributes = null;

            if(validHistoryAdvancedDefaultSearchAttributes != null)
                validHistoryAdvancedDefaultSearchAttributes = null;

            if(validHistoryDisplayedColumns != null)
                validHistoryDisplayedColumns = null;

            if (validMyHistoryDisplayedColumns != null)
                validMyHistoryDisplayedColumns = null;

            if(validHistoryTreeDisplayedColumns != null)
                validHistoryTreeDisplayedColumns = null;

            if (validMyHistoryTreeDisplayedColumns != null)
                validMyHistoryTreeDisplayedColumns = null;

            if(validHistorySearchTypes != null)
                validHistorySearchTypes = null;

            if(validHistorySearchTypesForCustomAttributes != null)
                validHistorySearchTypesForCustomAttributes = null;

            if(validHistoryStatusSearchTypes != null)
                validHistoryStatusSearchTypes = null;

            if(validHistoryDateSearchTypes != null)
                validHistoryDateSearchTypes = null;

            if(validHistoryDisplayedColumnsFieldNames != null)
                validHistoryDisplayedColumnsFieldNames = null;

            if(validMyHistoryDisplayedColumnsFieldNames != null)
                validMyHistoryDisplayedColumnsFieldNames = null;

            if(validHistorySearchAttributesFieldNames != null)
                validHistorySearchAttributesFieldNames = null;

            if(validHistoryAdvancedDefaultSearchAttributesFieldNames != null)
                validHistoryAdvancedDefaultSearchAttributesFieldNames = null;

            if(validHistorySearchTypesFieldNames != null)
                validHistorySearchTypesFieldNames = null;

            if(validHistoryDateSearchTypesFieldNames != null)
                validHistoryDateSearchTypesFieldNames = null;

            if(validHistoryStatusSearchTypesFieldNames != null)
                validHistoryStatusSearchTypesFieldNames = null;
        }

        /// <summary>
        /// Uses the contact-history tree option, because a null context is treated as ContactScope.
        /// </summary>
        public string[] GetHistoryAttributesForTree()
        {
            return GetHistoryAttributesForTree(null);
        }
        
        
        /// <summary>
        /// Builds the ordered list of field names the history tree needs. The configured tree
        /// fields come first, then any missing name from the forced list, and each name is kept
        /// once and only if isValidInteractionAttribute accepts it. Example: with the option set to
        /// {"Subject","Foo"} and Foo neither a default name nor a loaded value, the result is
        /// Subject followed by the ten other forced names, 11 entries in all.
        /// </summary>
        public string[] GetHistoryAttributesForTree(IHistoryContext historyContext)
        {
            // These names are always added when absent. Every one of them is on the
            // isDefaultAttribute list, so the validity check never drops them.
            string[] forcedFields = {"Status", "Subject", "StartDate", "EndDate", "OwnerId", "ParentId", "ThreadId", "ContactId", "MediaTypeId", "SubtypeId", "TypeId" } ;

            string[] resultFields = new string[] { };
            string[] fields;
            // Any non-null context other than ContactScope reads the my-history tree option; a
            // null context reads the contact-history option.
            if (historyContext != null && historyContext.type != HistoryContextType.ContactScope)
            {
                fields = ContactsOptions.Default.MyHistoryDisplayedTree;
            }
            else
            {
                fields = ContactsOptions.Default.HistoryDisplayedTree;
            }

            foreach (string field in fields)
            {
                // Contains here is the LINQ extension on the array. The array grows by one element
                // per accepted name, which keeps the configured order and removes duplicates.
                if (!resultFields.Contains(field) && isValidInteractionAttribute(field))
                {
                    Array.Resize(ref resultFields, resultFields.Length + 1);
                    resultFields[resultFields.Length - 1] = field;
                }
            }

            foreach (string field in forcedFields)
            {
                if (!resultFields.Contains(field) && isValidInteractionAttribute(field))
                {
                    Array.Resize(ref resultFields, resultFields.Length + 1);
                    resultFields[resultFields.Length - 1] = field;
                }
            }

            return resultFields;
        }

        /// <summary>
        /// Resolves the column header for one attribute name. The display name of a matching
        /// sortable value wins. Otherwise a default searchable name is translated with the key
        /// prefix "Contacts.ContactHistoryView.Interaction" and the name itself as fallback. Any
        /// other name is logged as an error and returned unchanged, so the caller always gets a
        /// non-null string when the input is non-null.
        /// </summary>
        public string GetHistoryDisplayedColumn(string inxAttr)
        {
            string attributeName = inxAttr;
            bool found = false;
            foreach (IContactAttributeValue attr in listOfSortableInteractionAttributeValue)
            {
                if (attr.Name == inxAttr)
                {
                    attributeName = attr.DisplayName;
                    found = true;
                    break;
                }
            }
            if (!found)
            {
                LanguageDictionary languageDictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);


                AttributeDisplayType type;
                if (isDefaultSearchable(inxAttr, out type))
                {
                    attributeName =  languageDictionary.Translate( @"Contacts.ContactHistoryView.Interaction" + inxAttr, @"String", inxAttr, typeof(string) ) as string;
                }
                else
                {
                    log.ErrorFormat( @"value {0} is not a valid sortable attribute for option contact.history-displayed-columns", inxAttr );
                }
            }
            return attributeName;
        }

        public IContactAttributeField[] GetValidHistoryDisplayedColumns()
        {
            return GetValidHistoryDisplayedColumns(null);
        }

        /// <summary>
        /// Returns the contact-history array for a null or ContactScope context and the my-history
        /// array otherwise. The global-scope columns are written into that same my-history array by
        /// LoadValidHistoryDisplayedColumns.
        /// </summary>
        public IContactAttributeField[] GetValidHistoryDisplayedColumns(IHistoryContext historyContext)
        {
            if (historyContext != null && historyContext.type != HistoryContextType.ContactScope)
                return validMyHistoryDisplayedColumns;
            return validHistoryDisplayedColumns;
        }

        /// <summary>
        /// Builds the column definitions for the given scope from that scope's option.
        /// historyContext must not be null, because its type is read straight away.
        /// </summary>
        private void LoadValidHistoryDisplayedColumns(IHistoryContext historyContext)
        {
            LanguageDictionary languageDictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
            List<IContactAttributeField> listOfValidAttributeField = new List<IContactAttributeField>();



            string[] fieldNamesList;
            bool isSearchableMandatory = true;
            string historyContext_str = "";
            ObservableCollection<IContactAttributeValue> listOfValueSearchable = null;
            // ContactScope and the my-history fallback only accept sortable values and mark every
            // matching column as sortable. GlobalScope matches against all loaded values and marks
            // a column sortable only if the same value object is also in the sortable collection.
            if (historyContext.type == HistoryContextType.ContactScope)
            {
                fieldNamesList = ContactsOptions.Default.HistoryDisplayedColumns;
                isSearchableMandatory = true;
                listOfValueSearchable = listOfSortableInteractionAttributeValue;
                historyContext_str = "Contact History";
            }
            else if(historyContext.type == HistoryContextType.GlobalScope)
            {
                // Global history is the only scope that accepts a name that is neither a loaded
                // value nor a default searchable name. Such a name becomes an unsortable text
                // column, provided it is not a default interaction attribute.
                fieldNamesList = ContactsOptions.Default.GlobalHistoryDisplayedColumns;
                isSearchableMandatory = false;
                listOfValueSearchable = listOfInteractionAttributeValue;
                historyContext_str = "Global History";
            }
            else
            {
                fieldNamesList = ContactsOptions.Default.MyHistoryDisplayedColumns;
                isSearchableMandatory = true;
                listOfValueSearchable = listOfSortableInteractionAttributeValue;
                historyContext_str = "My History";
            }

            if (fieldNamesList != null)
            {
                // Distinct drops repeated names, so an option such as {"Subject","Subject"} yields
                // one column in first-seen order.
                foreach (string att in fieldNamesList.Distinct())
                {
                    bool isChecked = false;
                    foreach (IContactAttributeValue value in listOfValueSearchable)
                    {
                        if (value.Name == att)
                        {
                            IContactAttributeField newCField = container.Resolve<IContactAttributeField>();
                            newCField.FieldName = att;
                            newCField.DisplayName = value.DisplayName;
                            newCField.DisplayType = AttributeDisplayType.Text;

                            // The business attribute's display type is mapped case-insensitively:
                            // "date" gives Date, "int" gives Int, and anything else, null
                            // included, stays Text.
                            if (string.Compare( @"date", value.DisplayType, true ) == 0)
                            {
                                newCField.DisplayType = AttributeDisplayType.Date;
                            }
                            if (string.Compare( @"int", value.DisplayType, true ) == 0)
                            {
                                newCField.DisplayType = AttributeDisplayType.Int;
                            }
                            if (isSearchableMandatory)
                            {
                                newCField.IsSortable = true;
                            }
                            else
                            {
                                // Contains compares against the sortable collection, which holds
                                // the same value objects added during LoadInteractionAttributes. A
                                // value that is searchable-only therefore gives an unsortable
                                // column.
                                newCField.IsSortable =listOfSortableInteractionAttributeValue.Contains(value);
                            }
                            listOfValidAttributeField.Add(newCField);
                            isChecked = true;
                            break;
                        }
                    }
                    if (!isChecked)
                    {
                        // Names on the InteractionHelper blacklist are logged and dropped in every
                        // scope, before any default-name check.
                        if (
                            !InteractionHelper.IsBlackListedInteractionColumn(att))
                        {
                            AttributeDisplayType type;
                            // A default searchable name uses the display type from the switch, so
                            // StartDate and EndDate become Date columns. It is sortable unless
                            // isDefaultSortable says otherwise, and only OwnerId is searchable but
                            // not sortable.
                            if (isDefaultSearchable(att, out type))
                            {
                                IContactAttributeField newCField = container.Resolve<IContactAttributeField>();
                                newCField.FieldName = att;
                                newCField.DisplayName =  languageDictionary.Translate( @"Contacts.ContactHistoryView.Interaction" + att, @"String", att, typeof(string) ) as string;
         
                                newCField.DisplayType = type;
                                newCField.IsSortable = isDefaultSortable(att, out type);
                         
                                listOfValidAttributeField.Add(newCField);
                            }
                            else if (!isSearchableMandatory && !InteractionHelper.IsDefaultInteractionAttribute(att))
                            {
                                // Reached only for global history and only when
                                // InteractionHelper.IsDefaultInteractionAttribute rejects the
                                // name.
                                IContactAttributeField newCField = container.Resolve<IContactAttributeField>();
                                newCField.FieldName = att;
                                newCField.DisplayName = languageDictionary.Translate( @"Contacts.ContactHistoryView.Interaction" + att, @"String", att, typeof(string) ) as string;
                                newCField.DisplayType = AttributeDisplayType.Text;
                                newCField.IsSortable = false;
                                listOfValidAttributeField.Add(newCField);
                            }
                            else
                            {
                                log.ErrorFormat(
                                    @"value {0} is not a valid attribute for defining a column in '{1}' view",
                                    att, historyContext_str);
                            }
                        }
                        else
                        {
                            log.ErrorFormat( @"value {0} is not a valid attribute for defining a column in '{1}' view", att, historyContext_str );
                        }
                    }
                }
            }

            // The list is copied into a freshly allocated array of exactly its size. ContactScope
            // writes the contact array; every other scope, GlobalScope included, overwrites the
            // shared my-history array.
            int count = listOfValidAttributeField.Count;
            if (historyContext.type == HistoryContextType.ContactScope)
            {
                validHistoryDisplayedColumns = new IContactAttributeField[count];
            }
            else
            {
                validMyHistoryDisplayedColumns = new IContactAttributeField[count];
            }
            int offset = 0;
            foreach (IContactAttributeField cField in listOfValidAttributeField)
            {
                if (historyContext.type == HistoryContextType.ContactScope)
                {
                    validHistoryDisplayedColumns[offset] = cField;
                }
                else
                {
                    validMyHistoryDisplayedColumns[offset] = cField;
                }
                offset += 1;
            }
        }

        /// <summary>
        /// Unlike the columns getter, this dereferences historyContext, so a null context is not
        /// accepted here.
        /// </summary>
        public IContactAttributeField[] GetValidHistoryTreeDisplayedColumns(IHistoryContext historyContext)
        {
            if (historyContext.type == HistoryContextType.ContactScope)
            {
                return validHistoryTreeDisplayedColumns;
            }
            return validMyHistoryTreeDisplayedColumns;
        }

        /// <summary>
        /// Builds the tree column definitions for ContactScope or, for any other scope, the
        /// my-history tree option. Only sortable loaded values and default searchable names are
        /// kept; anything else is logged against the history-displayed-columns option name.
        /// </summary>
        private void LoadValidHistoryTreeDisplayedColumns(IHistoryContext historyContext)
        {
            LanguageDictionary languageDictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
            List<IContactAttributeField> listOfValidAttributeField = new List<IContactAttributeField>();

            string[] fieldNamesList;
            if (historyContext.type == HistoryContextType.ContactScope)
            {
                fieldNamesList = ContactsOptions.Default.HistoryDisplayedTree;
            }
            else
            {
                fieldNamesList = ContactsOptions.Default.MyHistoryDisplayedTree;
            }
            
            if (fieldNamesList != null)
            {
                // Duplicates are removed with Distinct. Matching stops at the first sortable value
                // of the same name, and a column found this way is always sortable.
                foreach (string att in fieldNamesList.Distinct())
                {
                    bool isChecked = false;
                    foreach (IContactAttributeValue value in listOfSortableInteractionAttributeValue)
                    {
                        if (value.Name == att)
                        {
                            IContactAttributeField newCField = container.Resolve<IContactAttributeField>();
                            newCField.FieldName = att;
                            newCField.DisplayName = value.DisplayName;
                            newCField.DisplayType = AttributeDisplayType.Text;

                            if (string.Compare( @"date", value.DisplayType, true ) == 0)
                            {
                                newCField.DisplayType = AttributeDisplayType.Date;
                            }
                            if (string.Compare( @"int", value.DisplayType, true ) == 0)
                            {
                                newCField.DisplayType = AttributeDisplayType.Int;
                            }
                            newCField.IsSortable = true;

                            listOfValidAttributeField.Add(newCField);
                            isChecked = true;
                            break;
                        }
                    }
                    if (!isChecked)
                    {
                        AttributeDisplayType type;
                        if (isDefaultSearchable(att, out type))
                        {
                            IContactAttributeField newCField = container.Resolve<IContactAttributeField>();
                            newCField.FieldName = att;
                            newCField.DisplayName =  languageDictionary.Translate( @"Contacts.ContactHistoryView.Interaction" + att, @"String", att, typeof(string) ) as string;
                            newCField.DisplayType = type;
                            newCField.IsSortable = isDefaultSortable(att, out type);
                            listOfValidAttributeField.Add(newCField);
                        }
                        else
                        {
                            log.ErrorFormat( @"value {0} is not a valid sortable attribute for option contact.history-displayed-columns", att );
                        }
                    }
                }
            }

            // As with the columns, any non-contact scope overwrites the single my-history tree
            // array.
            int count = listOfValidAttributeField.Count;
            if (historyContext.type == HistoryContextType.ContactScope)
            {
                validHistoryTreeDisplayedColumns = new IContactAttributeField[count];
            }
            else
            {
                validMyHistoryTreeDisplayedColumns = new IContactAttributeField[count];
            }
            int offset = 0;
            foreach (IContactAttributeField cField in listOfValidAttributeField)
            {
                if (historyContext.type == HistoryContextType.ContactScope)
                {
                    validHistoryTreeDisplayedColumns[offset++] = cField;
                }
                else
                {
                    validMyHistoryTreeDisplayedColumns[offset++] = cField;
                }
            }
        }

        public IContactAttributeField[] GetValidHistoryMediaFilters()
        {
            return validHistoryDisplayedColumns;
        }

        public System.Collections.Hashtable GetConditionByMediaType()
        {
            return listOfConditionbyMedia;
        }

        public ObservableCollection<IAdvancedFilterMediaType> GetListOfFiltersLoading()
        {
            return listOfFiltersLoading;
        }

        /// <summary>
        /// Builds one advanced media filter per name in HistoryMediaFiltersAllowed, using
        /// definitions that ContactsOptions resolves against the loaded media-type names. It needs
        /// listOfMediaTypeValue to be filled first, which LoadMediaType does right before calling
        /// it. Filters are appended to listOfFiltersLoading and listOfConditionbyMedia without
        /// clearing them. Because Hashtable.Add throws on a repeated key, a filter name that
        /// appears twice raises an exception; LoadMediaType catches and logs it.
        /// </summary>
        private void LoadValidHistoryMediaFilters()
        {
            const string msgPositionPopup="Channel.OpenMedia.Bundle.{0}";
            string displayNameFilter = "";
            LanguageDictionary languageDictionary = LanguageDictionary.GetDictionary( LanguageContext.Instance.Culture );

            string[] fieldNamesList=ContactsOptions.Default.HistoryMediaFiltersAllowed;
            if(fieldNamesList != null)
            {
                int countListVal = 0;
                if(listOfMediaTypeValue != null)
                    countListVal = listOfMediaTypeValue.Count;

                // The media names are gathered into an array in collection order and passed to
                // HistoryMediaFilterDefinition for every filter.
                string[] listofMedia = new String[countListVal];
                Hashtable mediaToDisplayName = new Hashtable();

                int j = 0;
                foreach(IContactAttributeValue value in listOfMediaTypeValue)
                {
                    listofMedia[j++] = value.Name;

                    // The display name comes from the current language dictionary under a key
                    // built from the media name. If that lookup yields null or an empty string,
                    // the business attribute's display name is used instead.
                    displayNameFilter= LanguageDictionary.Current.Translate<string>(string.Format(msgPositionPopup, value.Name), "DisplayName");
                    if (string.IsNullOrEmpty(displayNameFilter))
                        displayNameFilter = value.DisplayName;

                    mediaToDisplayName[value.Name] = displayNameFilter;
                }

                foreach(string filterName in fieldNamesList)
                {
                    StringBuilder sb = new StringBuilder();
                    
                    // Only the first entry of the definition decides the mode. With no definition,
                    // or an empty one, the filter is skipped entirely.
                    string[] listOfFilters = ContactsOptions.Default.HistoryMediaFilterDefinition(filterName, listofMedia);
                    if(listOfFilters != null && listOfFilters.Length >= 1)
                    {
                        IAdvancedFilterMediaType newMediaType = container.Resolve<IAdvancedFilterMediaType>();
                        newMediaType.InxAttribute = "MediaTypeId";
                        newMediaType.FilterName = filterName;
                        string value = listOfFilters[0];
                        // A leading dollar sign marks an expression filter. For example, "$abc"
                        // stores "$abc" in the condition table and sets Expression to "abc",
                        // leaving Condition unset.
                        if(value.StartsWith(@"$"))
                        {
                            listOfConditionbyMedia.Add(filterName, value.ToString());
                            newMediaType.Expression = value.Remove(0,1).ToString();
                        }
                        else if(value.Contains(@"$"))
                        {
                            // A dollar sign further in splits a display label from an expression:
                            // "Mail$abc" gives FilterDisplayName "Mail" and Expression "abc". With
                            // two or more dollar signs, as in "a$b$c", the split yields three
                            // parts, so the filter is logged and skipped. Its condition-table
                            // entry has already been added by then.
                            listOfConditionbyMedia.Add(filterName, value.ToString());
                            string[] twoSingleValue = value.Split(new char[]{'$'});
                            if(twoSingleValue.Length != 2)    
                            {
                                log.DebugFormat(@"Contact History: Load MediaFilters fail: The character '$' is used several time for ""{0}""--> ""{1}"" ", filterName, value  );
                                continue;
                            }

                            newMediaType.FilterDisplayName = twoSingleValue[0];
                            newMediaType.Expression = twoSingleValue[1];
                        }
                        else
                        {
                            // Without a dollar sign, every definition entry is joined with commas:
                            // {"email","chat"} gives Condition "email,chat". The condition table
                            // stores the same string.
                            foreach(string filter in listOfFilters)
                            {
                                if (sb.Length != 0)
                                    sb.Append(@",");
                                sb.Append(filter);
                            }
                            listOfConditionbyMedia.Add(filterName, sb.ToString());
                            newMediaType.Condition = sb.ToString();
                        }

                        // case where there is only a value for displaying
                        if(newMediaType.FilterDisplayName == null)
                        {
                            // If no label was taken from a dollar-sign definition, a filter named
                            // exactly like a media type takes that media type's display name. Any
                            // other filter is labelled with its own name.
                            if (mediaToDisplayName.ContainsKey(filterName) && mediaToDisplayName[filterName] is string)
                            {
                                newMediaType.FilterDisplayName = mediaToDisplayName[filterName] as string;
                            }
                            else
                                newMediaType.FilterDisplayName = filterName;
                        }

                        // can be null condition!  2 modes: condition or expression
                        listOfFiltersLoading.Add(newMediaType);
                    }
                }
            }
        }

        public String[] GetValidHistoryDisplayedColumnsFieldNames()
        {
            return GetValidHistoryDisplayedColumnsFieldNames(null);
        }

        /// <summary>
        /// Same scope rule as GetValidHistoryDisplayedColumns: a null or ContactScope context gets
        /// the contact-history names.
        /// </summary>
        public String[] GetValidHistoryDisplayedColumnsFieldNames(IHistoryContext historyContext)
        {
            if (historyContext != null && historyContext.type != HistoryContextType.ContactScope)
                return validMyHistoryDisplayedColumnsFieldNames;
            return validHistoryDisplayedColumnsFieldNames;
        }

        /// <summary>
        /// Copies the FieldName of each cached column into the matching names array. It must run
        /// after LoadValidHistoryDisplayedColumns for the same scope, and it does nothing if that
        /// array is still null.
        /// </summary>
        private void LoadValidHistoryDisplayedColumnsFieldNames(IHistoryContext historyContext)
        {
            IContactAttributeField[] validContactFields = GetValidHistoryDisplayedColumns(historyContext);

            if(validContactFields == null)
                return;
            if (historyContext.type == HistoryContextType.ContactScope)
            {
                validHistoryDisplayedColumnsFieldNames = new string[validContactFields.Length];
            }
            else
            {
                validMyHistoryDisplayedColumnsFieldNames = new string[validContactFields.Length];
            }
                
            for (int i = 0; i < validContactFields.Length; i++)
            {
                if (historyContext.type == HistoryContextType.ContactScope)
                {
                    validHistoryDisplayedColumnsFieldNames[i] = validContactFields[i].FieldName;
                }
                else
                {
                    validMyHistoryDisplayedColumnsFieldNames[i] = validContactFields[i].FieldName;
                }
            }
        }

        public IContactAttributeField[] GetValidContactSearchAttributes()
        {
            return validContactSearchAttributes;
        }

        /// <summary>
        /// Builds the quick-search fields for the contact directory from DirectorySearchAttributes.
        /// Every listed name is kept except one that matches the context type, ignoring case.
        /// Unknown names still become text fields. Any exception is only logged at debug level,
        /// which leaves validContactSearchAttributes as it was before the call.
        /// </summary>
        private void LoadValidContactSearchAttributes(IHistoryContext historyContext)
        {
            var listOfAttCField = new List<IContactAttributeField>();
            try
            {
                string[] listOfSearchFields = ContactsOptions.Default.DirectorySearchAttributes;
                if (listOfSearchFields != null)
                {
                    foreach (string sField in listOfSearchFields)
                    {
                        // string.Compare with ignoreCase true, so a field spelled like the context
                        // type in any case is left out.
                        if (string.Compare(sField, historyContext.type, true) != 0)
                        {
                            bool isChecked = false;
                            // A field is flagged IsEnum when the options define at least one
                            // enumerated value for it. A null or empty enum list leaves the flag
                            // false.
                            string[] customEnums = ContactsOptions.Default.CustomAttributeEnum(sField);
                            foreach (IContactAttributeValue value in listOfSearchableInteractionAttributeValue)
                            {
                                if (value.Name == sField)
                                {
                                    IContactAttributeField newCField = container.Resolve<IContactAttributeField>();
                                    newCField.FieldName = sField;
                                    newCField.DisplayName = value.DisplayName;
                                    newCField.DisplayType = AttributeDisplayType.Text;

                                    if (string.Compare( @"date", value.DisplayType, true ) == 0)
                                    {
                                        newCField.DisplayType = AttributeDisplayType.Date;
                                    }
                                    if (string.Compare( @"int", value.DisplayType, true ) == 0)
                                    {
                                        newCField.DisplayType = AttributeDisplayType.Int;
                                    }
                                    newCField.IsEnum = customEnums != null && customEnums.Length > 0;
                                    newCField.SearchType = AttributeSearchType.QuickSearch;
                                    listOfAttCField.Add(newCField);
                                    isChecked = true;
                                    break;
                                }
                            }
                            if (!isChecked)
                            {
                                LanguageDictionary languageDictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
                                AttributeDisplayType type;
                                // Both fallback branches translate with the
                                // "Contacts.InteractionSearchView.Contact." prefix. They differ
                                // only in display type: Date for StartDate and EndDate, Text for
                                // everything else.
                                if (isDefaultSearchable(sField, out type))
                                {
                                    IContactAttributeField newCField = container.Resolve<IContactAttributeField>();
                                    newCField.FieldName = sField;
                                    newCField.DisplayName = languageDictionary.Translate( @"Contacts.InteractionSearchView.Contact." + sField, @"String", sField, typeof(string) ) as string;
                                    newCField.DisplayType = type;
                                    newCField.SearchType = AttributeSearchType.QuickSearch;
                                    newCField.IsEnum = customEnums != null && customEnums.Length > 0;
                                    listOfAttCField.Add(newCField);
                                }
                                else
                                {
                                    IContactAttributeField newCField = container.Resolve<IContactAttributeField>();
                                    newCField.FieldName = sField;
                                    newCField.DisplayName = languageDictionary.Translate( @"Contacts.InteractionSearchView.Contact." + sField, @"String", sField, typeof(string) ) as string;
                                    newCField.DisplayType = AttributeDisplayType.Text;
                                    newCField.SearchType = AttributeSearchType.QuickSearch;
                                    newCField.IsEnum = customEnums != null && customEnums.Length > 0;
                                    listOfAttCField.Add(newCField);
                                }
                            }
                        }
                    }
                }

                int count = listOfAttCField.Count;
                validContactSearchAttributes = new IContactAttributeField[count];
                int offset = 0;
                foreach (IContactAttributeField cField in listOfAttCField)
                {
                    validContactSearchAttributes[offset++] = cField;
                }
            }
            catch (Exception ex)
            {
                log.Debug(@"LoadContactSearchAttributes:Exception:", ex);
            }
        }

        public String[] GetValidContactSearchAttributesFieldNames()
        {
            return validContactSearchAttributesFieldNames;
        }

        /// <summary>
        /// Must run after LoadValidContactSearchAttributes. If that method failed before its first
        /// success, the source array is null and nothing is built.
        /// </summary>
        private void LoadValidContactSearchAttributesFieldNames()
        {
            IContactAttributeField[] validContactFields = GetValidContactSearchAttributes();

            if(validContactFields == null)
                return;

            validContactSearchAttributesFieldNames = new string[validContactFields.Length];
            for(int i = 0; i < validContactFields.Length; i++)
            {
                validContactSearchAttributesFieldNames[i] = validContactFields[i].FieldName;
            }
        }

        public IContactAttributeField[] GetValidHistorySearchAttributes()
        {
            return validHistorySearchAttributes;
        }

        /// <summary>
        /// Builds the history search fields from HistorySearchAttributes, using the same
        /// context-type exclusion and IsEnum rule as the contact search fields. Names that match
        /// neither a searchable value nor a default name still become text fields, so every listed
        /// name except the excluded one shows up.
        /// </summary>
        private void LoadValidHistorySearchAttributes(IHistoryContext historyContext)
        {
            var listOfAttCField = new List<IContactAttributeField>();
            string[] listOfSearchFields = ContactsOptions.Default.HistorySearchAttributes;
            if (listOfSearchFields != null)
            {
                foreach (string sField in listOfSearchFields)
                {
                    if (string.Compare(sField, historyContext.type, true) != 0)
                    {
                        bool isChecked = false;
                        string[] customEnums = ContactsOptions.Default.CustomAttributeEnum(sField);
                        foreach (IContactAttributeValue value in listOfSearchableInteractionAttributeValue)
                        {
                            if (value.Name == sField)
                            {
                                IContactAttributeField newCField = container.Resolve<IContactAttributeField>();
                                newCField.FieldName = sField;
                                newCField.DisplayName = value.DisplayName;
                                newCField.DisplayType = AttributeDisplayType.Text;

                                if (string.Compare( @"date", value.DisplayType, true ) == 0)
                                {
                                    newCField.DisplayType = AttributeDisplayType.Date;
                                }
                                if (string.Compare( @"int", value.DisplayType, true ) == 0)
                                {
                                    newCField.DisplayType = AttributeDisplayType.Int;
                                }
                                // Only this builder recognises the "custom" display type, mapping
                                // it to AttributeDisplayType.Custom. Since each comparison is
                                // independent and the last match wins, the values "date", "int"
                                // and "custom" are mutually exclusive.
                                if (string.Compare( @"custom", value.DisplayType, true ) == 0)
                                {
                                    newCField.DisplayType = AttributeDisplayType.Custom;
                                }
                                newCField.IsEnum = customEnums != null && customEnums.Length > 0;
                                listOfAttCField.Add(newCField);
                                isChecked = true;
                                break;
                            }
                        }
                        // Fallback display names are translated with the history-view prefix, and
                        // the raw field name is the default text.
                        if (!isChecked)
                        {
                            LanguageDictionary languageDictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
                            AttributeDisplayType type;
                            if (isDefaultSearchable(sField, out type))
                            {
                                IContactAttributeField newCField = container.Resolve<IContactAttributeField>();
                                newCField.FieldName = sField;
                                newCField.DisplayName = languageDictionary.Translate( @"Contacts.ContactHistoryView.Interaction" + sField, @"String", sField, typeof(string) ) as string;
                                newCField.DisplayType = type;
                                newCField.IsEnum = customEnums != null && customEnums.Length > 0;
                                listOfAttCField.Add(newCField);
                            }
                            else
                            {
                                IContactAttributeField newCField = container.Resolve<IContactAttributeField>();
                                newCField.FieldName = sField;
                                newCField.DisplayName = languageDictionary.Translate( @"Contacts.ContactHistoryView.Interaction" + sField, @"String", sField, typeof(string) ) as string;
                                newCField.DisplayType = AttributeDisplayType.Text;
                                newCField.IsEnum = customEnums != null && customEnums.Length > 0;
                                listOfAttCField.Add(newCField);
                            }
                        }
                    }
                }
            }

            int count = listOfAttCField.Count;
            validHistorySearchAttributes = new IContactAttributeField[count];
            int offset = 0;
            foreach (IContactAttributeField cField in listOfAttCField)
            {
                validHistorySearchAttributes[offset++] = cField;
            }
        }


        /// <summary>
        /// Picks the quick-search option by view mode. Any mode other than the three listed, null
        /// included, falls back to the global-history list.
        /// </summary>
        public String[] GetValidHistoryQuickSearchAttributesFieldNames(String contactMode)
        {
            switch (contactMode)
            {
                case "InteractionSearch":
                    return ContactsOptions.Default.GlobalHistoryQuickSearchAttributes;
                case "ContactMyHistory":
                    return ContactsOptions.Default.MyHistoryQuickSearchAttributes;
                case "ContactMain":
                    return ContactsOptions.Default.ContactHistoryQuickSearchAttributes;
            }
            return ContactsOptions.Default.GlobalHistoryQuickSearchAttributes;
        }

        public String[] GetValidHistorySearchAttributesFieldNames()
        {
            return validHistorySearchAttributesFieldNames;
        }

        private void LoadValidHistorySearchAttributesFieldNames()
        {
            IContactAttributeField[] validContactFields = GetValidHistorySearchAttributes();

            if(validContactFields == null)
                return;

            validHistorySearchAttributesFieldNames = new string[validContactFields.Length];
            for(int i = 0; i < validContactFields.Length; i++)
            {
                validHistorySearchAttributesFieldNames[i] = validContactFields[i].FieldName;
            }
        }

        public IContactAttributeField[] GetValidHistoryAdvancedDefaultSearchAttributes()
        {
            return validHistoryAdvancedDefaultSearchAttributes;
        }

        /// <summary>
        /// Builds the advanced-search default fields. The list persisted for this context type is
        /// used if it has at least one entry; otherwise the general HistoryAdvancedDefault option
        /// is used.
        /// </summary>
        private void LoadValidHistoryAdvancedDefaultSearchAttributes(IHistoryContext historyContext)
        {
            var listOfAttCField = new List<IContactAttributeField>();
            string[] listOfSearchFields = ContactsOptions.Default.GetPersistentHistoryAdvancedDefault(historyContext.type);
            // Both a null and an empty persisted list fall through to the general option.
            if(listOfSearchFields == null || listOfSearchFields.Length < 1)
                listOfSearchFields = ContactsOptions.Default.HistoryAdvancedDefault;
            if(listOfSearchFields != null)
            {
                foreach(string sField in listOfSearchFields)
                {
                    // As in the other search builders, a name equal to the context type, ignoring
                    // case, is skipped.
                    if (String.Compare(sField, historyContext.type, true) !=
                        0)
                    {
                        bool isChecked = false;
                        foreach (
                            IContactAttributeValue value in listOfSearchableInteractionAttributeValue)
                        {
                            if (value.Name == sField)
                            {
                                IContactAttributeField newCField =
                                    container.Resolve<IContactAttributeField>();
                                newCField.FieldName = sField;
                                newCField.DisplayName = value.DisplayName;
                                newCField.DisplayType = AttributeDisplayType.Text;

                                if (String.Compare(@"date", value.DisplayType, true) ==
                                    0)
                                {
                                    newCField.DisplayType = AttributeDisplayType.Date;
                                }
                                if (String.Compare(@"int", value.DisplayType, true) ==
                                    0)
                                {
                                    newCField.DisplayType = AttributeDisplayType.Int;
                                }
                                listOfAttCField.Add(newCField);
                                isChecked = true;
                                break;
                            }
                        }
                        if(!isChecked)
                        {
                            AttributeDisplayType type;
                            if (isDefaultSearchable(sField, out type))
                            {
                                IContactAttributeField newCField =
                                    container.Resolve<IContactAttributeField>();
                                newCField.FieldName = sField;
                                // For names that are not loaded values, the raw field name is used
                                // as the display name without translation.
                                // InteractionHelper.SetDisplayTypes runs on this array after
                                // loading.
                                newCField.DisplayName = sField;
                                newCField.DisplayType = type;
                                listOfAttCField.Add(newCField);
                            }
                            else
                            {
                                IContactAttributeField newCField =
                                    container.Resolve<IContactAttributeField>();
                                newCField.FieldName = sField;
                                newCField.DisplayName = sField;
                                newCField.DisplayType = AttributeDisplayType.Text;
                                listOfAttCField.Add(newCField);
                            }
                        }
                    }
                }
            }

            int count = listOfAttCField.Count;
            validHistoryAdvancedDefaultSearchAttributes = new IContactAttributeField[count];
            int offset = 0;
            foreach (IContactAttributeField cField in listOfAttCField)
            {
                validHistoryAdvancedDefaultSearchAttributes[offset++] = cField;
            }
        }

        public String[] GetValidHistoryAdvancedDefaultSearchAttributesFieldNames()
        {
            return validHistoryAdvancedDefaultSearchAttributesFieldNames;
        }

        private void LoadValidHistoryAdvancedDefaultSearchAttributesFieldNames()
        {
            IContactAttributeField[] validContactFields = GetValidHistoryAdvancedDefaultSearchAttributes();

            if(validContactFields == null)
                return;

            validHistoryAdvancedDefaultSearchAttributesFieldNames = new string[validContactFields.Length];
            for(int i = 0; i < validContactFields.Length; i++)
            {
                validHistoryAdvancedDefaultSearchAttributesFieldNames[i] = validContactFields[i].FieldName;
            }
        }

        public IContactAttributeField[] GetValidHistorySearchTypes()
        {
            return validHistorySearchTypes;
        }

        /// <summary>
        /// Turns HistorySearchTypes into comparator entries. Only begins-with, contains and is are
        /// recognised, in any case; others are logged. FieldName keeps the option's original
        /// spelling, and only the comparison uses lower case.
        /// </summary>
        private void LoadValidHistorySearchTypes()
        {
            var listOfCField = new List<IContactAttributeField>();
            string[] listOfSearchTypes = ContactsOptions.Default.HistorySearchTypes;
            if (listOfSearchTypes != null)
            {
                LanguageDictionary languageDictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
                foreach (string searchType in listOfSearchTypes)
                {
                    bool isChecked = false;
                    string value = "";
                    // ToLower with InvariantCulture keeps the match stable under cultures whose
                    // casing rules differ, such as Turkish dotted and dotless i.
                    switch (searchType.ToLower(CultureInfo.InvariantCulture))
                    {
                        case "begins-with":
                            isChecked = true;
                            value = languageDictionary.Translate( @"Contacts.ContactHistoryView.ComparatorComboBoxStartWith", @"Content", @"Starts With", typeof(string) ) as string;
                            break;
                        case "contains":
                            isChecked = true;
                            value = languageDictionary.Translate( @"Contacts.ContactHistoryView.ComparatorComboBoxContain", @"Content", @"Contains", typeof(string) ) as string;
                            break;
                        case "is":
                            isChecked = true;
                            value = languageDictionary.Translate( @"Contacts.ContactHistoryView.ComparatorComboBoxEqual", @"Content", @"Equals", typeof(string) ) as string;
                            break;
                    }
                    if (isChecked)
                    {
                        IContactAttributeField newCField = container.Resolve<IContactAttributeField>();
                        newCField.FieldName = searchType;
                        newCField.DisplayName = value;
                        listOfCField.Add(newCField);
                    }
                    else
                    {
                        log.ErrorFormat(
                            @"value {0} is not a valid search type for option contact.directory-search-types",
                            searchType);
                    }
                }
            }

            int count = listOfCField.Count;
            // When nothing valid is configured, the result is a single "contains" entry with an
            // empty display name. A successful load therefore never leaves this array empty.
            if(count == 0)
            {
                validHistorySearchTypes = new IContactAttributeField[1];
                IContactAttributeField newCField = container.Resolve<IContactAttributeField>();
                newCField.FieldName = "contains";
                newCField.DisplayName = "";
                validHistorySearchTypes[0] = newCField;
                return;
            }
            else
            validHistorySearchTypes = new IContactAttributeField[count];
            int offset = 0;
            foreach (IContactAttributeField cField in listOfCField)
            {
                validHistorySearchTypes[offset++] = cField;
            }
        }

        public IContactAttributeField[] GetValidHistorySearchTypesForCustomAttributes()
        {
            return validHistorySearchTypesForCustomAttributes;
        }

        /// <summary>
        /// Same parsing and single-"contains" fallback as LoadValidHistorySearchTypes, but it reads
        /// CustomAttsSearchTypes and translates with the directory-view keys.
        /// </summary>
        private void LoadvalidHistorySearchTypesForCustomAttributes()
        {
            var listOfCField = new List<IContactAttributeField>();
            string[] listOfSearchTypes = ContactsOptions.Default.CustomAttsSearchTypes;
            if (listOfSearchTypes != null)
            {
                LanguageDictionary languageDictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
                foreach (string searchType in listOfSearchTypes)
                {
                    bool isChecked = false;
                    string value = "";
                    switch (searchType.ToLower(CultureInfo.InvariantCulture))
                    {
                        case "begins-with":
                            isChecked = true;
                            value = languageDictionary.Translate( @"Contacts.ContactDirectoryView.ComparatorComboBoxStartWith", @"Content", @"Starts With", typeof(string) ) as string;
                            break;
                        case "contains":
                            isChecked = true;
                            value = languageDictionary.Translate( @"Contacts.ContactDirectoryView.ComparatorComboBoxContain", @"Content", @"Contains", typeof(string) ) as string;
                            break;
                        case "is":
                            isChecked = true;
                            value = languageDictionary.Translate( @"Contacts.ContactDirectoryView.ComparatorComboBoxEqual", @"Content", @"Equals", typeof(string) ) as string;
                            break;
                        default:
                            break;
                    }
                    if (isChecked)
                    {
                        IContactAttributeField newCField = container.Resolve<IContactAttributeField>();
                        newCField.FieldName = searchType;
                        newCField.DisplayName = value;
                        listOfCField.Add(newCField);
                    }
                    else
                    {
                        log.ErrorFormat( @"value {0} is not a valid search type for option contact.directory-search-types", searchType );
                    }
                }
            }

            int count = listOfCField.Count;
            if(count == 0)
            {
                validHistorySearchTypesForCustomAttributes = new IContactAttributeField[1];
                IContactAttributeField newCField = container.Resolve<IContactAttributeField>();
                newCField.FieldName = "contains";
                newCField.DisplayName = "";
                validHistorySearchTypesForCustomAttributes[0] = newCField;
                return;
            }
            else
            validHistorySearchTypesForCustomAttributes = new IContactAttributeField[count];
            int offset = 0;
            foreach (IContactAttributeField cField in listOfCField)
            {
                validHistorySearchTypesForCustomAttributes[offset++] = cField;
            }
        }

        public String[] GetValidHistorySearchTypesFieldNames()
        {
            return validHistorySearchTypesFieldNames;
        }

        /// <summary>
        /// Runs after LoadValidHistorySearchTypes, whose fallback guarantees at least one name
        /// here.
        /// </summary>
        private void LoadValidHistorySearchTypesFieldNames()
        {
            IContactAttributeField[] validExclField = GetValidHistorySearchTypes();

            if(validExclField == null)
                return;

            validHistorySearchTypesFieldNames = new string[validExclField.Length];
            for(int i = 0; i < validExclField.Length; i++)
            {
                validHistorySearchTypesFieldNames[i] = validExclField[i].FieldName;
            }
        }

        //For date type
        public IContactAttributeField[] GetValidHistoryDateSearchTypes()
        {
            return validHistoryDateSearchTypes;
        }

        /// <summary>
        /// Recognises on, onorafter, before and between, ignoring case, for date fields. When none
        /// is valid, it falls back to a single "on" entry.
        /// </summary>
        private void LoadValidHistoryDateSearchTypes()
        {
            var listOfCField = new List<IContactAttributeField>();
            string[] listOfSearchTypes = ContactsOptions.Default.DateSearchTypes;
            if (listOfSearchTypes != null)
            {
                LanguageDictionary languageDictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
                foreach (string searchType in listOfSearchTypes)
                {
                    bool isChecked = false;
                    string value = "";
                    switch (searchType.ToLower(CultureInfo.InvariantCulture))
                    {
                        case "on":
                            isChecked = true;
                            value = languageDictionary.Translate( @"Contacts.ContactDirectoryView.ComparatorComboBoxOn", @"Content", @"On", typeof(string) ) as string;
                            break;
                        case "onorafter":
                            isChecked = true;
                            value = languageDictionary.Translate( @"Contacts.ContactDirectoryView.ComparatorComboBoxOnOrAfter", @"Content", @"On or after", typeof(string) ) as string;
                            break;
                        case "before":
                            isChecked = true;
                            value = languageDictionary.Translate( @"Contacts.ContactDirectoryView.ComparatorComboBoxBefore", @"Content", @"Before", typeof(string) ) as string;
                            break;
                        case "between":
                            isChecked = true;
                            value = languageDictionary.Translate( @"Contacts.ContactDirectoryView.ComparatorComboBoxBetween", @"Content", @"Between", typeof(string) ) as string;
                            break;
                        default:
                            break;
                    }
                    if (isChecked)
                    {
                        IContactAttributeField newCField = container.Resolve<IContactAttributeField>();
                        newCField.FieldName = searchType;
                        newCField.DisplayName = value;
                        listOfCField.Add(newCField);
                    }
                    else
                    {
                        log.ErrorFormat( @"value {0} is not a valid search type for option contact.directory-search-types", searchType );
                    }
                }
            }

            int count = listOfCField.Count;
            if(count == 0)
            {
                validHistoryDateSearchTypes = new IContactAttributeField[1];
                IContactAttributeField newCField = container.Resolve<IContactAttributeField>();
                newCField.FieldName = "on";
                newCField.DisplayName = "";
                validHistoryDateSearchTypes[0] = newCField;
                return;
            }
            else
            validHistoryDateSearchTypes = new IContactAttributeField[count];
            int offset = 0;
            foreach(IContactAttributeField cField in listOfCField)
            {
                validHistoryDateSearchTypes[offset++] = cField;
            }
        }

        public String[] GetValidHistoryDateSearchTypesFieldNames()
        {
            return validHistoryDateSearchTypesFieldNames;
        }

        private void LoadValidHistoryDateSearchTypesFieldNames()
        {
            IContactAttributeField[] validExclField = GetValidHistoryDateSearchTypes();
            if(validExclField == null)
                return;
            validHistoryDateSearchTypesFieldNames = new string[validExclField.Length];
            for(int i = 0; i < validExclField.Length; i++)
            {
                validHistoryDateSearchTypesFieldNames[i] = validExclField[i].FieldName;
            }
        }

        //For customAttributes type
        public IContactAttributeField[] GetValidHistoryCustomSearchTypesForCustomAttributes(String name)
        {
            //Retrieval of custom attribute info.
            AttributeSearchType searchType;
            InteractionHelper.GetSearchType(this,name, container, out searchType);
            if (searchType == AttributeSearchType.QuickSearch)
            {
                return GetValidHistorySearchTypesForCustomAttributes();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Looks up the enumerated values built for a custom attribute, returning null for an
        /// unknown name. The dictionary exists only after LoadValidHistoryCustomSearchTypes has
        /// run, so this must not be called before a successful LoadInteractionAttributes.
        /// </summary>
        public IContactAttributeField[] GetValidHistoryCustomSearchTypes(String name)
        {
            if (valdHistoryCustomAttributeFields.ContainsKey(name))
                return valdHistoryCustomAttributeFields[name];

            return null;
        }


        /// <summary>
        /// Tries to read the named enumerator for the working tenant from the configuration server
        /// and turns its enabled values into fields. It returns true only when it adds a new
        /// dictionary entry. A missing enumerator, an empty value list, a name already present or
        /// any exception all give false.
        /// </summary>
        private bool LoadValidHistoryCustomSearchValues(string att)
        {
            IConfigurationService  configurationService = container.Resolve<IConfigurationService>();
            try
            {
                Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries.CfgEnumeratorQuery query = new Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries.CfgEnumeratorQuery();
                query.TenantDbid = configurationService.WorkingTenant;
                query.Name = att;

                Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects.CfgEnumerator enumerator =
                    configurationService.RetrieveObject<
                        Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects.CfgEnumerator>(query);
                if (enumerator != null)
                {
                    Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries.CfgEnumeratorValueQuery valQuery =
                        new Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries.CfgEnumeratorValueQuery();
                    // The enumerator DBID is cast to int because the value query takes an int. The
                    // State filter restricts the result to enabled values.
                    valQuery.EnumeratorDbid = (int) enumerator.DBID;
                    valQuery.TenantDbid = configurationService.WorkingTenant;
                    valQuery.State =
                        Torravan.Platform.Configuration.Protocols.Types.CfgObjectState.CFGEnabled;

                    if (log.IsDebugEnabled)
                        log.Debug(@"RetrieveMultipleObjects Begin CfgEnumeratorValue");
                    var list =
                        configurationService
                            .RetrieveMultipleObjects<
                                Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects.
                                CfgEnumeratorValue>(valQuery);
                    if (log.IsDebugEnabled)
                        log.Debug(@"RetrieveMultipleObjects End CfgEnumeratorValue");

                    // This also overwrites label with the enumerator's display name, just as the
                    // two public load methods do.
                    if (list.Count > 0)
                    {
                        // get the display name
                        label = enumerator.DisplayName;

                        List<IContactAttributeField> listOfAttCField = new List<IContactAttributeField>();
                        foreach (
                            Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects.
                                CfgEnumeratorValue value in list)
                        {
                            IContactAttributeField newCField = container.Resolve<IContactAttributeField>();
                            newCField.FieldName = value.Name;
                            newCField.DisplayName = value.DisplayName;
                            newCField.Description = value.Description;

                            listOfAttCField.Add(newCField);
                        }

                        // The ContainsKey check makes a name that appears twice in the options a
                        // no-op on the second pass instead of an Add exception.
                        if (!valdHistoryCustomAttributeFields.ContainsKey(att))
                        {
                            valdHistoryCustomAttributeFields.Add(att, listOfAttCField.ToArray());
                            return true;
                        }
                    }
                }

            }
            catch (Exception e)
            {
                log.Debug(@"Reading From Business attributes Exception:" + e.ToString());
                return false;
            }
            return false;
        }

        /// <summary>
        /// For each non-default name in HistorySearchAttributes, finds its list of allowed values.
        /// Options-defined enums win. Otherwise the configuration-server enumerator of the same
        /// name is tried, and failing that the locally loaded searchable values. Default attribute
        /// names never get an entry. This runs after the searchable collection is filled, because
        /// the last fallback reads from it.
        /// </summary>
        private void LoadValidHistoryCustomSearchTypes()
        {
            valdHistoryCustomAttributeFields = new Dictionary<string, IContactAttributeField[]>();

            AttributeDisplayType type;
            string[] listOfSearchFields = ContactsOptions.Default.HistorySearchAttributes;
            // this is a little bit more complex because we need to build two structure
            // 1/ structure with field names containt field name and it's available
            //    values
            // 2/ structure with fieldname, displayname, description which can be
            //    retreive from CFG Objects
            foreach (string att in listOfSearchFields)
            {
                if (!isDefaultAttribute(att, out type))
                {
                    LanguageDictionary languageDictionary =
                        LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
                    // A non-null array, even an empty one, selects the options path. An empty
                    // array then adds nothing and does not fall back to the configuration server.
                    string[] customEnums = ContactsOptions.Default.CustomAttributeEnum(att);

                    if (customEnums != null)
                    {
                        IContactAttributeField[] tmp = new IContactAttributeField[customEnums.Length];
                        for (int i = 0; i < customEnums.Length; i++)
                        {
                            IContactAttributeField newCField = container.Resolve<IContactAttributeField>();
                            newCField.FieldName = customEnums[i];
                            // The display name key combines the attribute and the enum value, for
                            // example "...CustomAttribute.Priority.High"; the raw value is the
                            // fallback.
                            newCField.DisplayName =
                                languageDictionary.Translate( @"Contacts.ContactDirectoryView.CustomAttribute." + att + @"." + customEnums[i], @"Content", customEnums[i], typeof(string) ) as string;
                            newCField.IsEnum = true;
                            tmp[i] = newCField;
                        }
                        if (tmp.Length > 0)
                        {
                            // Dictionary.Add throws if an attribute with an options enum is listed
                            // twice in HistorySearchAttributes. The exception surfaces in
                            // LoadInteractionAttributes's catch and stops the remaining loads.
                            valdHistoryCustomAttributeFields.Add(att, tmp);
                        }
                    }
                        // it's not in CC Options, try a business Attribuet
                    else
                    {
                        if (!LoadValidHistoryCustomSearchValues(att))
                        {
                            // it's none. check in business attribute local
                            var listOfValues = GetListOfSearchableInteractionAttributeValue();
                            foreach (var val in listOfValues)
                            {
                                if (val.Name == att)
                                {
                                    IContactAttributeField newCField = container.Resolve<IContactAttributeField>();
                                    var listOfBAValues = newCField.possibleValues;
                                    if (listOfBAValues != null && listOfBAValues.Length > 0)
                                    {
                                        IContactAttributeField[] tmp = new IContactAttributeField[listOfBAValues.Length];
                                        for (int i = 0; i < listOfBAValues.Length; i++)
                                        {
                                            IContactAttributeField newIField = container.Resolve<IContactAttributeField>();
                                            newIField.FieldName = listOfBAValues[i].Name;
                                            newIField.DisplayName = listOfBAValues[i].DisplayName;
                                            newIField.IsEnum = true;

                                            tmp[i] = newIField;
                                        }
                                        if (tmp.Length > 0)
                                        {
                                            valdHistoryCustomAttributeFields.Add(att, tmp);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the dictionary indexer, so a name without an entry throws KeyNotFoundException
        /// rather than returning null.
        /// </summary>
        public String[] GetValidHistoryCustomSearchTypesFieldNames(String name)
        {
            return validHistoryCustomSearchTypesFieldNames[name];
        }

        /// <summary>
        /// Builds the FieldName arrays from the custom value dictionary for each history search
        /// attribute. Attributes without values are skipped, and a failure on one attribute is
        /// logged without stopping the rest.
        /// </summary>
        private void LoadValidHistoryCustomSearchTypesFieldNames()
        {
            validHistoryCustomSearchTypesFieldNames = new Dictionary<string, string[]>();

            string[] listOfSearchFields = ContactsOptions.Default.HistorySearchAttributes;
            foreach (string att in listOfSearchFields)
            {
                try
                {
                    IContactAttributeField[] validExclField = GetValidHistoryCustomSearchTypes(att);
                    if (validExclField == null)
                        continue;
                    string[] tmp = new string[validExclField.Length];
                    for (int i = 0; i < validExclField.Length; i++)
                    {
                        tmp[i] = validExclField[i].FieldName;
                    }
                    validHistoryCustomSearchTypesFieldNames.Add(att, tmp);
                }
                catch (Exception e)
                {
                    log.Error(@"LoadValidHistoryCustomSearchTypesFieldNames Exception:",e);
                }
            }
        }

        //For status type(All,Done,In Progress)
        public IContactAttributeField[] GetValidHistoryStatusSearchTypes()
        {
            return validHistoryStatusSearchTypes;
        }

        /// <summary>
        /// Always yields exactly three entries in a fixed order: all, done, inprogress. Only the
        /// display names come from translation; nothing here is configurable.
        /// </summary>
        private void LoadValidHistoryStatusSearchTypes()
        {
            LanguageDictionary languageDictionary = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
            validHistoryStatusSearchTypes = new IContactAttributeField[3];

            IContactAttributeField newCField = container.Resolve<IContactAttributeField>();
            newCField.FieldName = "all";
            newCField.DisplayName = languageDictionary.Translate( @"Contacts.ContactDirectoryView.ComparatorComboBoxAll", @"Content", @"All", typeof(string) ) as string;
            validHistoryStatusSearchTypes[0] = newCField;

            IContactAttributeField newCField2 = container.Resolve<IContactAttributeField>();
            newCField2.FieldName = "done";
            newCField2.DisplayName = languageDictionary.Translate( @"Contacts.ContactDirectoryView.ComparatorComboBoxDone", @"Content", @"Done", typeof(string) ) as string;
            validHistoryStatusSearchTypes[1] = newCField2;

            IContactAttributeField newCField3 = container.Resolve<IContactAttributeField>();
            newCField3.FieldName = "inprogress";
            newCField3.DisplayName = languageDictionary.Translate( @"Contacts.ContactDirectoryView.ComparatorComboBoxInProgress", @"Content", @"In Progress", typeof(string) ) as string;
            validHistoryStatusSearchTypes[2] = newCField3;
        }

        public String[] GetValidHistoryStatusSearchTypesFieldNames()
        {
            return validHistoryStatusSearchTypesFieldNames;
        }
        private void LoadValidHistoryStatusSearchTypesFieldNames()
        {
            IContactAttributeField[] validResultValueField = GetValidHistoryStatusSearchTypes();

            if(validResultValueField == null)
                return;

            validHistoryStatusSearchTypesFieldNames = new string[validResultValueField.Length];
            for(int i = 0; i < validResultValueField.Length; i++)
            {
                validHistoryStatusSearchTypesFieldNames[i] = validResultValueField[i].FieldName;
            }
        }

        /// <summary>
        /// A name is valid if it is a default interaction attribute or matches, case-sensitively
        /// and ordinally, the name of any loaded interaction value.
        /// </summary>
        private bool isValidInteractionAttribute(string fieldName)
        {
            AttributeDisplayType type;
            bool isfound = isDefaultAttribute(fieldName, out type);
            if (!isfound)
            {
                foreach (IContactAttributeValue value in listOfInteractionAttributeValue)
                {
                    if (string.Compare(value.Name, fieldName) == 0)
                    {
                        isfound = true;
                        break;
                    }
                }
            }
            return isfound;
        }

        /// <summary>
        /// The widest of the three default-name lists. It includes AllAttributes, StructuredText,
        /// Text and TheComment, which are not default searchable. Matching is exact and
        /// case-sensitive, and only StartDate and EndDate report a Date display type; every other
        /// name, matched or not, reports Text.
        /// </summary>
        private bool isDefaultAttribute(string fieldName, out AttributeDisplayType displayType)
        {
            bool isDefault = false;
            displayType = AttributeDisplayType.Text;

            switch (fieldName)
            {
                case @"AllAttributes":
                    isDefault = true;
                    break;
                case @"CanBeParent":
                    isDefault = true;
                    break;
                case @"CategoryId":
                    isDefault = true;
                    break;
                case @"ContactId":
                    isDefault = true;
                    break;
                case @"CreatorAppId":
                    isDefault = true;
                    break;
                case @"EndDate":
                    isDefault = true;
                    displayType = AttributeDisplayType.Date;
                    break;
                case @"EntityTypeId":
                    isDefault = true;
                    break;
                case @"ExternalId":
                    isDefault = true;
                    break;
                case @"Id":
                    isDefault = true;
                    break;
                case @"IsCategoryApproved":
                    isDefault = true;
                    break;
                case @"IsSpam":
                    isDefault = true;
                    break;
                case @"Lang":
                    isDefault = true;
                    break;
                case @"MediaTypeId":
                    isDefault = true;
                    break;
                case @"OwnerId":
                    isDefault = true;
                    break;
                case @"ParentId":
                    isDefault = true;
                    break;
                case @"QueueName":
                    isDefault = true;
                    break;
                case @"StartDate":
                    isDefault = true;
                    displayType = AttributeDisplayType.Date;
                    break;
                case @"Status":
                    isDefault = true;
                    break;
                case @"StoppedReason":
                    isDefault = true;
                    break;
                case @"StructTextMimeType":
                    isDefault = true;
                    break;
                case @"StructuredText":
                    isDefault = true;
                    break;
                case @"Subject":
                    isDefault = true;
                    break;
                case @"SubtypeId":
                    isDefault = true;
                    break;
                case @"TenantId":
                    isDefault = true;
                    break;
                case @"Text":
                    isDefault = true;
                    break;
                case @"TheComment":
                    isDefault = true;
                    break;
                case @"ThreadHash":
                    isDefault = true;
                    break;
                case @"ThreadId":
                    isDefault = true;
                    break;
                case @"Timeshift":
                    isDefault = true;
                    break;
                case @"TypeId":
                    isDefault = true;
                    break;
                case @"WebSafeEmailStatus":
                    isDefault = true;
                    break;
            }
            return isDefault;
        }

        /// <summary>
        /// The same names as isDefaultAttribute minus AllAttributes, StructuredText, Text and
        /// TheComment. The out parameter gives the display type used for columns and search fields
        /// built from a default name.
        /// </summary>
        private bool isDefaultSearchable(string fieldName, out AttributeDisplayType displayType)
        {
            bool isDefault = false;
            displayType = AttributeDisplayType.Text;

            switch(fieldName)
            {
                case @"CanBeParent":
                    isDefault = true;
                    break;
                case @"CategoryId":
                    isDefault = true;
                    break;
                case @"ContactId":
                    isDefault = true;
                    break;
                case @"CreatorAppId":
                    isDefault = true;
                    break;
                case @"EndDate":
                    isDefault = true;
                    displayType = AttributeDisplayType.Date;
                    break;
                case @"EntityTypeId":
                    isDefault = true;
                    break;
                case @"ExternalId":
                    isDefault = true;
                    break;
                case @"Id":
                    isDefault = true;
                    break;
                case @"IsCategoryApproved":
                    isDefault = true;
                    break;
                case @"IsSpam":
                    isDefault = true;
                    break;
                case @"Lang":
                    isDefault = true;
                    break;
                case @"MediaTypeId":
                    isDefault = true;
                    break;
                case @"OwnerId":
                    isDefault = true;
                    break;
                case @"ParentId":
                    isDefault = true;
                    break;
                case @"QueueName":
                    isDefault = true;
                    break;
                case @"StartDate":
                    isDefault = true;
                    displayType = AttributeDisplayType.Date;
                    break;
                case @"Status":
                    isDefault = true;
                    break;
                case @"StoppedReason":
                    isDefault = true;
                    break;
                case @"StructTextMimeType":
                    isDefault = true;
                    break;
                case @"Subject":
                    isDefault = true;
                    break;
                case @"SubtypeId":
                    isDefault = true;
                    break;
                case @"TenantId":
                    isDefault = true;
                    break;
                case @"ThreadHash":
                    isDefault = true;
                    break;
                case @"ThreadId":
                    isDefault = true;
                    break;
                case @"Timeshift":
                    isDefault = true;
                    break;
                case @"TypeId":
                    isDefault = true;
                    break;
                case @"WebSafeEmailStatus":
                    isDefault = true;
                    break;
            }
            return isDefault;
        }

        /// <summary>
        /// Lists the same names as isDefaultSearchable, but OwnerId returns false. That makes
        /// OwnerId the one default name that is searchable yet not sortable, so its columns are
        /// built unsortable.
        /// </summary>
        private bool isDefaultSortable(string fieldName, out AttributeDisplayType displayType)
        {
            bool isDefault = false;
            displayType = AttributeDisplayType.Text;

            switch(fieldName)
            {
                case @"CanBeParent":
                    isDefault = true;
                    break;
                case @"CategoryId":
                    isDefault = true;
                    break;
                case @"ContactId":
                    isDefault = true;
                    break;
                case @"CreatorAppId":
                    isDefault = true;
                    break;
                case @"EndDate":
                    isDefault = true;
                    displayType = AttributeDisplayType.Date;
                    break;
                case @"EntityTypeId":
                    isDefault = true;
                    break;
                case @"ExternalId":
                    isDefault = true;
                    break;
                case @"Id":
                    isDefault = true;
                    break;
                case @"IsCategoryApproved":
                    isDefault = true;
                    break;
                case @"IsSpam":
                    isDefault = true;
                    break;
                case @"Lang":
                    isDefault = true;
                    break;
                case @"MediaTypeId":
                    isDefault = true;
                    break;
                case @"OwnerId":
                    isDefault = false;
                    break;
                case @"ParentId":
                    isDefault = true;
                    break;
                case @"QueueName":
                    isDefault = true;
                    break;
                case @"StartDate":
                    isDefault = true;
                    displayType = AttributeDisplayType.Date;
                    break;
                case @"Status":
                    isDefault = true;
                    break;
                case @"StoppedReason":
                    isDefault = true;
                    break;
                case @"StructTextMimeType":
                    isDefault = true;
                    break;
                case @"Subject":
                    isDefault = true;
                    break;
                case @"SubtypeId":
                    isDefault = true;
                    break;
                case @"TenantId":
                    isDefault = true;
                    break;
                case @"ThreadHash":
                    isDefault = true;
                    break;
                case @"ThreadId":
                    isDefault = true;
                    break;
                case @"Timeshift":
                    isDefault = true;
                    break;
                case @"TypeId":
                    isDefault = true;
                    break;
                case @"WebSafeEmailStatus":
                    isDefault = true;
                    break;
            }
            return isDefault;
        }

        /// <summary>
        /// Loads the interaction business attribute named in the options and, on success, rebuilds
        /// every cached list for the given context, then returns. If the name is empty, the
        /// enumerator is missing or empty, or any step throws, it logs, falls through and installs
        /// empty arrays instead. New values are appended without clearing first, so a reload needs
        /// UnloadInteractionAttributes beforehand.
        /// </summary>
        public void LoadInteractionAttributes(IHistoryContext historyContext)
        {
            string businessAttributeName = ContactsOptions.Default.InteractionAttributesValueBusinessAttribute;

            if(!string.IsNullOrEmpty(businessAttributeName))
            {
                //Retrieval of business attribute info.
                IConfigurationService configurationService = container.Resolve<IConfigurationService>();

                try
                {
                    Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries.CfgEnumeratorQuery query = new Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries.CfgEnumeratorQuery();
                    query.TenantDbid = configurationService.WorkingTenant;
                    query.Name = businessAttributeName;

                    Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects.CfgEnumerator enumerator = configurationService.RetrieveObject<Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects.CfgEnumerator>(query);
                    if (enumerator != null)
                    {
                        // The value query is limited to the enumerator found above, the working
                        // tenant and enabled values only.
                        Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries.CfgEnumeratorValueQuery valQuery = new Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries.CfgEnumeratorValueQuery();
                        valQuery.EnumeratorDbid = (int)enumerator.DBID;
                        valQuery.TenantDbid = configurationService.WorkingTenant;
                        valQuery.State = Torravan.Platform.Configuration.Protocols.Types.CfgObjectState.CFGEnabled;

                        if (log.IsDebugEnabled)
                            log.Debug(@"RetrieveMultipleObjects Begin CfgEnumeratorValue");
                        var list = configurationService.RetrieveMultipleObjects<Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects.CfgEnumeratorValue>(valQuery);
                        if (log.IsDebugEnabled)
                            log.Debug(@"RetrieveMultipleObjects End CfgEnumeratorValue");

                        if(list.Count > 0)
                        {
                            // get the display name
                            label = enumerator.DisplayName;

                            foreach(Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects.CfgEnumeratorValue value in list)
                            {
                                IContactAttributeValue newAValue = container.Resolve<IContactAttributeValue>();
                                newAValue.Name = value.Name;
                                newAValue.DisplayName = value.DisplayName;
                                newAValue.Description = value.Description;
                                newAValue.BusinessAttributeName = businessAttributeName;
                                newAValue.GenerateDisplayNameAnnexValue(value.UserProperties, configurationService.WorkingTenantName);

                                // Both flags are true only when the settings section holds the
                                // text "true" in any case. Without a settings section, the flags
                                // keep the defaults of the resolved object.
                                KeyValueCollection userProperties = value.UserProperties.GetAsKeyValueCollection(@"settings");
                                if (userProperties != null)
                                {
                                    newAValue.IsSearchable = string.Compare(userProperties.GetAsString(@"is-searchable"), @"true", true) == 0;
                                    newAValue.IsSortable = string.Compare(userProperties.GetAsString(@"is-sortable"), @"true", true) == 0;
                                }
                                // insert into the list
                                listOfInteractionAttributeValue.Add(newAValue);
                                AttributeDisplayType type;
                                // A value lands in the searchable or sortable subset either
                                // through its flag or because its name is a default name. For
                                // example, a value named Subject with no settings is both
                                // searchable and sortable, while OwnerId is searchable but
                                // sortable only if flagged.
                                if (newAValue.IsSearchable || isDefaultSearchable(value.Name, out type))
                                {
                                    listOfSearchableInteractionAttributeValue.Add(newAValue);
                                }
                                if (newAValue.IsSortable || isDefaultSortable(value.Name, out type))
                                {
                                    listOfSortableInteractionAttributeValue.Add(newAValue);
                                }
                            }

                            // The order matters. The field-name builders read the field arrays
                            // made just before them, and the custom search types read the
                            // searchable collection. SetDisplayTypes and OrganizedAttributes then
                            // work on the finished search arrays.
                            LoadValidContactSearchAttributes(historyContext);
                            LoadValidContactSearchAttributesFieldNames();
                            LoadValidHistorySearchAttributes(historyContext);
                            LoadValidHistoryAdvancedDefaultSearchAttributes(historyContext);
                            LoadValidHistoryDisplayedColumns(historyContext);
                            LoadValidHistoryTreeDisplayedColumns(historyContext);
                            LoadValidHistorySearchTypes();
                            LoadvalidHistorySearchTypesForCustomAttributes();
                            LoadValidHistoryDateSearchTypes();
                            LoadValidHistoryStatusSearchTypes();
                            LoadValidHistoryCustomSearchTypes();
                            LoadValidHistoryDisplayedColumnsFieldNames(historyContext);
                            LoadValidHistorySearchAttributesFieldNames();
                            LoadValidHistoryAdvancedDefaultSearchAttributesFieldNames();
                            LoadValidHistorySearchTypesFieldNames();
                            LoadValidHistoryDateSearchTypesFieldNames();
                            LoadValidHistoryStatusSearchTypesFieldNames();

                            // InteractionHelper adjusts display types on the two search-attribute
                            // arrays after they are complete and before the attribute groups are
                            // built from them.
                            InteractionHelper.SetDisplayTypes(this, validHistorySearchAttributes,
                                container);
                            InteractionHelper.SetDisplayTypes(this, validHistoryAdvancedDefaultSearchAttributes,
                                container);

                            // A new OrganizedAttributes replaces any previous one on each
                            // successful load. It is seeded with the history search attributes and
                            // the current context.
                            attributeGroups = new OrganizedAttributes(container, log, this);
                            attributeGroups.init(validHistorySearchAttributes, historyContext);

                            return;
                        }

                        log.Error(
                            @"Interaction Attribute: The Business Attribute :'" + businessAttributeName +
                            @"' is Empty");
                    }
                    else
                    {
                        log.Error(
                            @"Interaction Attribute: Cannot find the Business Attribute :'" + businessAttributeName +
                            @"'");
                    }
                }
                catch(Exception e)
                {
                    log.Error(@"Interaction Attribute:Exception", e);
                }
            }

            // Failure fallback: the search arrays and the scope's column arrays become empty
            // rather than null. Only the arrays of the current scope are reset; the other scope's
            // arrays stay as they were.
            validHistorySearchAttributes = new IContactAttributeField[0];

            if (historyContext.type == HistoryContextType.ContactScope)
            {
                validHistoryDisplayedColumns = new IContactAttributeField[0];
                validHistoryTreeDisplayedColumns = new IContactAttributeField[0];
            }
            else
            {
                validMyHistoryDisplayedColumns = new IContactAttributeField[0];
                validMyHistoryTreeDisplayedColumns = new IContactAttributeField[0];
            }

            validHistorySearchTypes = new IContactAttributeField[0];

            if (historyContext.type == HistoryContextType.ContactScope)
            {
                validHistoryDisplayedColumnsFieldNames = new string[0];
            }
            else
            {
                validMyHistoryDisplayedColumnsFieldNames = new string[0];
            }

            validHistorySearchAttributesFieldNames = new string[0];
            validHistorySearchTypesFieldNames = new string[0];
        }

        /// <summary>
        /// Loads the media-type business attribute the same way and then builds the media filters
        /// from it, appending to the existing collections. On any failure it resets several
        /// interaction arrays to empty, the my-history ones included, whatever the context.
        /// </summary>
        public void LoadMediaType(IHistoryContext historyContext)
        {

            string businessAttributeName = ContactsOptions.Default.MediaTypeValueBusinessAttribute;

            if(!string.IsNullOrEmpty(businessAttributeName))
            {
                //Retrieval of business attribute info.
                IConfigurationService configurationService = container.Resolve<IConfigurationService>();

                try
                {
                    Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries.CfgEnumeratorQuery query = new Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries.CfgEnumeratorQuery();
                    query.TenantDbid = configurationService.WorkingTenant;
                    query.Name = businessAttributeName;

                    Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects.CfgEnumerator enumerator = configurationService.RetrieveObject<Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects.CfgEnumerator>(query);
                    if (enumerator != null)
                    {
                        Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries.CfgEnumeratorValueQuery valQuery = new Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries.CfgEnumeratorValueQuery();
                        valQuery.EnumeratorDbid = (int)enumerator.DBID;
                        valQuery.TenantDbid = configurationService.WorkingTenant;
                        valQuery.State = Torravan.Platform.Configuration.Protocols.Types.CfgObjectState.CFGEnabled;

                        if (log.IsDebugEnabled)
                            log.Debug(@"RetrieveMultipleObjects Begin CfgEnumeratorValue");
                        var list = configurationService.RetrieveMultipleObjects<Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects.CfgEnumeratorValue>(valQuery);
                        if (log.IsDebugEnabled)
                            log.Debug(@"RetrieveMultipleObjects End CfgEnumeratorValue");

                        if (list.Count > 0)
                        {
                            // get the display name
                            label = enumerator.DisplayName;

                            foreach (Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects.CfgEnumeratorValue value in list)
                            {
                                IContactAttributeValue newAValue = container.Resolve<IContactAttributeValue>();
                                newAValue.Name = value.Name;
                                newAValue.DisplayName = value.DisplayName;
                                newAValue.Description = value.Description;
                                newAValue.BusinessAttributeName = businessAttributeName;
                                newAValue.GenerateDisplayNameAnnexValue(value.UserProperties, configurationService.WorkingTenantName);

                                // The searchable and sortable flags are read as for interaction
                                // values, but media types are not split into subsets.
                                KeyValueCollection userProperties = value.UserProperties.GetAsKeyValueCollection(@"settings");
                                if (userProperties != null)
                                {
                                    newAValue.IsSearchable = string.Compare(userProperties.GetAsString(@"is-searchable"), @"true", true) == 0;
                                    newAValue.IsSortable = string.Compare(userProperties.GetAsString(@"is-sortable"), @"true", true) == 0;
                                }

                                // insert into the list
                                listOfMediaTypeValue.Add(newAValue);
                            }
                            // Filters are built only after every media value is in
                            // listOfMediaTypeValue, because their names and display names feed the
                            // filter definitions.
                            LoadValidHistoryMediaFilters();
                            return;
                        }
                        log.Error( @"Interaction Attribute: The Business Attribute :'" + businessAttributeName + @"' is Empty");
                    }
                    else
                    {
                        log.Error( @"Interaction Attribute: Cannot find the Business Attribute :'" + businessAttributeName + @"'" );
                    }
                }
                catch(Exception e)
                {
                    log.Error(@"Interaction Attribute:Exception", e);
                }
            }

            validHistorySearchAttributes = new IContactAttributeField[0];
            // The contact-history columns are replaced only when still null, so columns already
            // built by LoadInteractionAttributes survive a media-type failure. The my-history
            // columns are always reset.
            if (validHistoryDisplayedColumns == null)
            {
                validHistoryDisplayedColumns = new IContactAttributeField[0];
            }
            validMyHistoryDisplayedColumns = new IContactAttributeField[0];
            validHistorySearchTypes = new IContactAttributeField[0];

            validHistoryDisplayedColumnsFieldNames = new string[0];
            validMyHistoryDisplayedColumnsFieldNames = new string[0];
            validHistorySearchAttributesFieldNames = new string[0];
            validHistorySearchTypesFieldNames = new string[0];
        }

        /// <summary>
        /// Returns the IsSearchable flag of the first loaded value with this exact name. A default
        /// searchable name whose value is not flagged gives false, and so does a name that was
        /// never loaded.
        /// </summary>
        public bool IsValidSearchableAttribute(string attributeName)
        {
            foreach (IContactAttributeValue value in listOfInteractionAttributeValue)
            {
                if (value.Name == attributeName)
                    return value.IsSearchable;
            }
            return false;
        }
        #endregion
    }
}
