/*
 * Sorts searchable interaction attributes into named groups for the search view. init must run
 * first: it loads each custom group configured for the Interaction scope, then puts every
 * searchable field not placed in a group into an extra group named Interaction_Remaining, then
 * lets InteractionHelper set display types on each group's members. Groups are held in two
 * dictionaries, one keyed by a resolved group field and one keyed by group name; the remaining
 * group is added only to the first. The public lookups search the keys linearly by FieldName and
 * return null or AttributeSearchType.None when nothing matches.
 */
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Modules.Core.Model.BusinessAttributes;
using Torravan.Platform.Commons.Logging;
using System.Collections.Generic;
using Microsoft.Practices.Unity;
using System;
using System.Linq;
using Torravan.Desktop.Modules.Contacts.Requests;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Contacts.Attributes

{
    public class OrganizedAttributes : IOrganizedAttributes
    {
        /// <summary>
        /// Maps a group's own field (FieldName is the group name) to its member fields; empty
        /// groups are never added.
        /// </summary>
        private Dictionary<IContactAttributeField, IContactAttributeField[]> AttributeGroupCollection =
           new Dictionary<IContactAttributeField, IContactAttributeField[]>();

        /// <summary>
        /// Same groups keyed by group name, mapping to member field names in the same order as the
        /// field array; the Interaction_Remaining group is never added here.
        /// </summary>
        private Dictionary<string, string[]> AttributeGroupCollectionFieldNames =
           new Dictionary<string, string[]>();

        private IUnityContainer container;
        private IContactAttributeField[] listOfSearchableInteractionAttributeValue;
        private IHistoryContext historyContext;
        private InteractionContactAttributes parent;
        private ILogger log;
        public OrganizedAttributes(IUnityContainer _container,ILogger _log ,IInteractionContactAttributes parent)
        {
            container = _container;
            // The as cast yields null for any other IInteractionContactAttributes implementation.
            this.parent = parent as InteractionContactAttributes;
            log = _log;
        }

        /// <summary>
        /// Order matters: the remaining group is computed from the groups already loaded, and
        /// SetSearchType runs last so it also covers that group. Neither dictionary is cleared, so
        /// groups from an earlier call remain.
        /// </summary>
        public void init(IContactAttributeField[] _listOfSearchableInteractionAttributeValue, IHistoryContext _historyContext)
        {
            listOfSearchableInteractionAttributeValue = _listOfSearchableInteractionAttributeValue;
            historyContext = _historyContext;
            LoadGroups();
            addRemainings(listOfSearchableInteractionAttributeValue);
            SetSearchType();
        }

        void LoadGroups()
        {
            // One load per configured group name; a failure inside one group is caught there and
            // does not stop the others.
            var groups = ContactsOptions.Default.CustomGroups("Interaction");
            foreach (var name in groups)
            {
                LoadValidContactSearchAttributes("Interaction", name, historyContext);
            }
        }

        void LoadValidContactSearchAttributes(string scope, string groupName, IHistoryContext historyContext)
        {
            var fields = new List<IContactAttributeField>();
            // These three calls sit outside the try below, so exceptions from them reach the
            // caller of init.
            var dico = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
            string[] validCustomAttributes = parent.GetValidHistorySearchAttributesFieldNames();
            var AllValues = parent.GetListOfSearchableInteractionAttributeValue();



            try
            {
                var attributeNames = ContactsOptions.Default.CustomGroupAttributeEnum(groupName, scope);
                if (attributeNames != null)
                {
                    // The placeholders are numbered out of order so the group's count prints
                    // before the total.
                    log.DebugFormat("LoadAttributes to the Group {0}, found {2} attributes, out of total {1}", groupName, validCustomAttributes.Length.ToString(), attributeNames.Length.ToString());
                    log.DebugFormat("LoadAttributes ForGroup: \n{0}", string.Join(",", attributeNames));
                    log.DebugFormat("LoadAttributes Total: \n{0}", string.Join(",", validCustomAttributes));

                    foreach (var attribute in attributeNames)
                    {
                        // Contains here is a case-sensitive string match, whereas the comparison
                        // with the history context type below ignores case.
                        if (!validCustomAttributes.Contains(attribute))
                        {
                            log.DebugFormat("Attribute {0}  found in the group {1} is not defined as searchable ", attribute,groupName);
                            continue;
                        }
                        // The attribute that names the current history context type is left out of
                        // the group.
                        if (string.Compare(attribute, historyContext.type, true) == 0)
                            continue;
                        var found = false;
                        var memberEnums = ContactsOptions.Default.CustomAttributeEnum(attribute);

                        foreach (var val in AllValues)
                        {
                            // The first searchable value with the same name supplies the display
                            // name and type; a DisplayType of date or int (any case) maps to Date
                            // or Int, and everything else stays String.
                            if (val.Name == attribute)
                            {
                                var field = container.Resolve<IContactAttributeField>();
                                field.FieldName = attribute;
                                field.DisplayName = val.DisplayName;
                                field.DisplayType = AttributeDisplayType.String;
                                if (string.Compare("date", val.DisplayType, true) == 0)
                                {
                                    field.DisplayType = AttributeDisplayType.Date;
                                }
                                if (string.Compare("int", val.DisplayType, true) == 0)
                                {
                                    field.DisplayType = AttributeDisplayType.Int;
                                }
                                // A field counts as an enum only when the configuration returns a
                                // non-empty value list for it.
                                field.IsEnum = (memberEnums != null) && (memberEnums.Length > 0);
                                fields.Add(field);
                                found = true;
                                break;
                            }
                        }

                        // Attributes with no searchable value entry still get a field, with a
                        // display name translated from a Contacts.ContactHistoryView.Interaction
                        // key that falls back to the attribute name and a String display type.
                        if (!found)
                        {
                            var field = container.Resolve<IContactAttributeField>();
                            field.FieldName = attribute;
                            field.DisplayName = dico.Translate("Contacts.ContactHistoryView.Interaction" + attribute, "String", attribute, typeof(string)) as string;
                            field.DisplayType = AttributeDisplayType.String;

                            field.IsEnum = (memberEnums != null) && (memberEnums.Length > 0);
                            fields.Add(field);
                        }
                    }
                }
                {
                    // Copies the list into an array and builds a parallel array of names, so index
                    // n of both refers to the same field.
                    int arrayCount = fields.Count;
                    var _fields = new IContactAttributeField[arrayCount];
                    int i = 0;
                    foreach (var item in fields)
                        _fields[i++] = item;

                    {
                        var _names = new string[_fields.Length];

                        for (int index = 0; index < _fields.Length; index++)
                        {
                            _names[index] = _fields[index].FieldName;
                        }


                        {
                            // The group's own field is resolved fresh on each call, carries the
                            // translated group title and has search type None.
                            var field = container.Resolve<IContactAttributeField>();
                            field.FieldName = groupName;
                            field.DisplayName = dico.Translate("Contacts.InteractionSearchView.Group." + groupName, "String", groupName, typeof(string)) as string;
                            field.DisplayType = AttributeDisplayType.String;
                            field.SearchType = AttributeSearchType.None;
                            // A group whose attributes were all filtered out is stored in neither
                            // dictionary, so lookups by its name return null.
                            if (_fields.Length > 0)
                            {
                                AttributeGroupCollection.Add(field, _fields);
                                AttributeGroupCollectionFieldNames.Add(groupName, _names);
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged at debug level and swallowed; a group entry is added only
                // at the end of the try.
                log.Debug("LoadContactSearchAttributes:Exception:", ex);
            }
        }

        /// <summary>
        /// Returns the member array of the first group key whose FieldName equals name, or null
        /// when there is none.
        /// </summary>
        public IContactAttributeField[] GetGroupAttributeFields(string name)
        {
            foreach (var item in AttributeGroupCollection.Keys)
            {
                if (item.FieldName == name)
                    return AttributeGroupCollection[item]; // recuperation of the colelctionof fields
            }
            return null;
        }

        /// <summary>
        /// The group array must not be null; GetGroupAttributeFields returns null for unknown
        /// names, so its result needs checking before it is passed here.
        /// </summary>
        public IContactAttributeField GetAttributeForGroupFromName(IContactAttributeField[] group, string name)
        {
            foreach (var item in group)
            {
                if (item.FieldName == name)
                    return item; // recuperation of the assocaited field
            }
            return null;
        }

        public IContactAttributeField GetGroupFromName(string name)
        {
            foreach (var item in AttributeGroupCollection.Keys)
            {
                if (item.FieldName == name)
                    return item; // recuperation of the assocaited field
            }
            return null;
        }

        /// <summary>
        /// Looks only in the name dictionary, so it returns null for Interaction_Remaining.
        /// </summary>
        public string[] GetGroupAttributeFieldsNames(string name)
        {
            foreach (var item in AttributeGroupCollectionFieldNames.Keys)
            {
                if (item == name)
                    return AttributeGroupCollectionFieldNames[item]; // recuperation of the colelctionof fields name
            }
            return null;
        }

        /// <summary>
        /// A null field yields None instead of a lookup.
        /// </summary>
        public AttributeSearchType GetGroupSearchType(IContactAttributeField field)
        {
            if (field != null)
                return GetGroupSearchType(field.FieldName);
            return AttributeSearchType.None;
        }
        public AttributeSearchType GetGroupSearchType(string field)
        {
            foreach (var item in AttributeGroupCollection.Keys)
            {
                if (item != null)
                    if (item.FieldName == field)
                        return item.SearchType; // recuperation of the colelctionof fields
            }
            return AttributeSearchType.None;
        }

        //set the search type of group based on list of contained fields
        void SetSearchType()
        {
            // Iterates the group keys, including the remaining group, and passes each member array
            // to InteractionHelper.
            foreach (var item in AttributeGroupCollection.Keys)
            {
                var fields = GetGroupAttributeFields(item.FieldName);
                InteractionHelper.SetDisplayTypes(parent, fields, container);
            }
        }

        //this method give to the a searchable field all the groups in which the field is referenced.
        public IContactAttributeField[] GetGroups(IContactAttributeField field)
        {
            // A group matches when any member has the same FieldName and the same SearchType as
            // the field; each group is listed at most once. For example, a field found in groups A
            // and B returns the key fields of A and B in key order.
            List<IContactAttributeField> groups = new List<IContactAttributeField>();
            if (field != null && AttributeGroupCollection != null)
                try
                {
                    foreach (var group in AttributeGroupCollection.Keys)
                    {
                        if (AttributeGroupCollection[group] != null && AttributeGroupCollection[group].Length > 0)
                        {
                            foreach (var sfield in AttributeGroupCollection[group])
                            {
                                if (sfield.FieldName == field.FieldName && sfield.SearchType == field.SearchType &&
                                    !groups.Contains(group))
                                {
                                    groups.Add(group);
                                    break;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // On an exception the groups gathered so far are still returned.
                    log.Debug("GetGroups Exception:\n" + ex.ToString());
                }
            return groups.ToArray<IContactAttributeField>();
        }


        /// <summary>
        /// The list must not be null. The fields placed in the remaining group are the original
        /// objects from the list, not newly resolved ones.
        /// </summary>
        void addRemainings( IContactAttributeField[] total)
        {
            List<IContactAttributeField> remainings = new List<IContactAttributeField>();
            var dico = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
            foreach (var item in total)
            {
                if (!isAttributeInGroup(item.FieldName))
                {
                    remainings.Add(item);

                }

            }
            {
                var field = container.Resolve<IContactAttributeField>();
                field.FieldName = "Interaction_Remaining";
                // Translated title with Interaction as the fallback text.
                field.DisplayName = dico.Translate("Contacts.InteractionSearchView.Group.UnclassifiedSearchCriteria", "String", "Interaction", typeof(string)) as string;
                field.DisplayType = AttributeDisplayType.String;
                field.SearchType = AttributeSearchType.None;
                // When every attribute already belongs to a group, no remaining group is created.
                if (remainings.Count > 0)
                {

                    AttributeGroupCollection.Add(field, remainings.ToArray());

                }


            }
        }


        /// <summary>
        /// Scans every member of every group by case-sensitive name.
        /// </summary>
        bool isAttributeInGroup(string name)
        {
            foreach (var field in AttributeGroupCollection.Keys)
            {
                foreach (var item in AttributeGroupCollection[field])
                {
                    if (item.FieldName == name)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Includes Interaction_Remaining when it exists.
        /// </summary>
        public IContactAttributeField[] GetValidGroups()
        {
            return AttributeGroupCollection.Keys.ToArray();
        }

        /// <summary>
        /// Excludes Interaction_Remaining, so this can list one group fewer than GetValidGroups.
        /// </summary>
        public string[] GetValidGroupFieldsNames()
        {
            return AttributeGroupCollectionFieldNames.Keys.ToArray();
        }
    }
}
