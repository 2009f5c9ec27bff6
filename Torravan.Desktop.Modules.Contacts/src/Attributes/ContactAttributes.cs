/*
 * Reads a tenant enumerator from the configuration service once per instance and turns its values
 * into a contact attribute catalogue. From that catalogue it builds the field sets for directory
 * search, advanced-search defaults, directory columns, displayed, mandatory and group-information
 * attributes, and search comparators. LoadContactAttributes first fills three shared collections
 * (all attributes, searchable ones, sortable ones). Each private Load method then takes the names
 * configured in ContactsOptions, matches them against one of those collections, falls back to a
 * built-in name list, and logs and drops anything else. The field-name arrays are copied from the
 * field arrays, so they are built second. Getters return the cached arrays: null before loading,
 * zero-length after a failed load.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Globalization;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Modules.Core.Model.BusinessAttributes;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.Contacts.Attributes
{
    /// <summary>
    /// Nothing is loaded by construction. Callers must call LoadContactAttributes before any getter
    /// returns something other than null, and before IsValidSearchableAttribute can return true.
    /// </summary>
    public class ContactAttributes : IContactAttributes
    {
        #region Members

        private readonly IAgent agent;
        /// <summary>
        /// Used to resolve the configuration service and every attribute value and field object
        /// this class creates.
        /// </summary>
        private readonly IUnityContainer container;
        private readonly ILogger log;

        /// <summary>
        /// One-shot guard for LoadContactAttributes. It is set before any work is done, so a failed
        /// load is not retried on this instance.
        /// </summary>
        private bool bLoaded = false;

        /// <summary>
        /// Display name of the enumerator. It is assigned only when a load finds at least one
        /// value.
        /// </summary>
        private string label;
        /// <summary>
        /// Every attribute value read from the enumerator, in retrieval order. The searchable and
        /// sortable collections below hold subsets of these same instances.
        /// </summary>
        private ObservableCollection<IContactAttributeValue> listOfContactAttributeValue;
        /// <summary>
        /// Attributes flagged is-searchable in their settings, plus any whose name is in the
        /// built-in searchable list. Used for directory search, advanced defaults and
        /// IsValidSearchableAttribute.
        /// </summary>
        private ObservableCollection<IContactAttributeValue> listOfSearchableContactAttributeValue;
        /// <summary>
        /// Attributes flagged is-sortable, plus any whose name is in the built-in sortable list.
        /// Used only for directory displayed columns.
        /// </summary>
        private ObservableCollection<IContactAttributeValue> listOfSortableContactAttributeValue;

        /// <summary>
        /// Result arrays cached by the Load methods and returned by the getters. They stay null
        /// until LoadContactAttributes runs and are set to zero-length arrays if it fails.
        /// </summary>
        private IContactAttributeField[] validDirectorySearchAttributes = null;
        private IContactAttributeField[] validDirectoryAdvancedDefaultSearchAttributes = null;
        private IContactAttributeField[] validDirectoryDisplayedColumns = null;
        private IContactAttributeField[] validDisplayedAttributes = null;
        private IContactAttributeField[] validMandatoryAttributes = null;
        private IContactAttributeField[] validAdditionalGroupInformation = null;
        private IContactAttributeField[] validDirectorySearchTypes = null;

        /// <summary>
        /// Each array is a parallel copy of the FieldName of the matching field array above, in the
        /// same order.
        /// </summary>
        private string[] validDirectoryDisplayedColumnsFieldNames = null;
        private string[] validDirectorySearchAttributesFieldNames = null;
        private string[] validDirectoryAdvancedDefaultSearchAttributesFieldNames = null;
        private string[] validDisplayedAttributesFieldNames = null;
        private string[] validMandatoryAttributesFieldNames = null;
        private string[] validAdditionalGroupInformationFieldNames = null;
        private string[] validDirectorySearchTypesFieldNames = null;

        #endregion

        #region Constructors / Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ContactAttributes"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="agent">The agent.</param>
        /// <param name="log">The log.</param>
        public ContactAttributes(IUnityContainer container, IAgent agent, ILogger log)
        {
            this.container = container;
            this.agent = agent;
            // Log output from this instance goes through a child logger named "ContactAttributes".
            this.log = log.CreateChildLogger("ContactAttributes");

            // Collections are created empty here so that lookups such as
            // IsValidSearchableAttribute can iterate safely before any data has been loaded.
            listOfContactAttributeValue = new ObservableCollection<IContactAttributeValue>();
            listOfSearchableContactAttributeValue = new ObservableCollection<IContactAttributeValue>();
            listOfSortableContactAttributeValue = new ObservableCollection<IContactAttributeValue>();
        }

        #endregion

        #region Utilities


        /// <summary>
        /// Gets the display name of description.
        /// </summary>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <param name="descritpion">The descritpion.</param>
        /// <returns></returns>
        public string GetDisplayNameOfDescription(string attributeName, string descritpion)
        {
            // A null or empty description returns "" before any search. This also means the blank
            // placeholder entry at index 0 of possibleDescriptions (Name "") is never matched.
            if (string.IsNullOrEmpty(descritpion))
                return "";

            // validDisplayedAttributes is null until LoadContactAttributes has run, so before that
            // every call ends with "".
            if (this.validDisplayedAttributes != null)
            {
                foreach (IContactAttributeField iCAF in this.validDisplayedAttributes)
                {
                    // FieldName is compared ordinally and case-sensitively. Only fields whose
                    // possibleDescriptions were loaded by loadPossibleDescriptions take part.
                    if (iCAF.FieldName == attributeName && iCAF.possibleDescriptions != null)
                    {
                        foreach (IBusinessAttributeValue IBAV in iCAF.possibleDescriptions)
                        {
                            // The first description whose Name equals the argument wins. For
                            // example, descriptions [ "", "Gold", "Silver" ] and descritpion
                            // "Silver" return the DisplayName of the third entry.
                            if (IBAV.Name == descritpion)
                                return IBAV.DisplayName;
                        }
                    }
                }
            }
            // Reached when the field is missing, has no descriptions, or no description Name
            // matches.
            return "";
        }

        /// <summary>
        /// Loads the possible values.
        /// </summary>
        /// <param name="contactAttributeField">The contact attribute field.</param>
        private void loadPossibleValues(IContactAttributeField contactAttributeField)
        {
            // The configuration service is resolved on every call. A resolution failure here
            // happens outside the try block and is not caught by it.
            IConfigurationService workspaceService = container.Resolve<IConfigurationService>();
            try
            {
                //Check if enum is available
                CfgEnumeratorQuery enumQuery = new CfgEnumeratorQuery();
                enumQuery.TenantDbid = workspaceService.WorkingTenant;
                // The enumerator is looked up by the field's own name, so a field has a value list
                // only when an enumerator of the same name exists in the working tenant.
                enumQuery.Name = contactAttributeField.FieldName;

                LanguageDictionary ld = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);

                CfgEnumerator cfgEnumerator = workspaceService.RetrieveObject<CfgEnumerator>(enumQuery);
                // When no such enumerator exists, possibleValues is left as it was. Built-in
                // fields such as LastName normally end up here.
                if (cfgEnumerator != null)
                {
                    //Connect to Configserver and grab enum
                    CfgEnumeratorValueQuery enumValueQuery = new CfgEnumeratorValueQuery();
                    enumValueQuery.EnumeratorDbid = cfgEnumerator.DBID;
                    enumValueQuery.TenantDbid = workspaceService.WorkingTenant;

                    log.Debug("RetrieveMultipleObjects Begin CfgEnumeratorValue");
                    ICollection<CfgEnumeratorValue> cfgEnumeratorValues = workspaceService.RetrieveMultipleObjects<CfgEnumeratorValue>(enumValueQuery);
                    log.Debug("RetrieveMultipleObjects End CfgEnumeratorValue");

                    // An enumerator with zero values also leaves possibleValues untouched rather
                    // than creating a placeholder-only array.
                    if (cfgEnumeratorValues.Count > 0)
                    {
                        // One extra slot is reserved for the placeholder. For example, 3
                        // enumerator values give an array of length 4, with the placeholder at
                        // index 0 and the values at 1 to 3.
                        contactAttributeField.possibleValues = new IBusinessAttributeValue[cfgEnumeratorValues.Count + 1];

                        // The placeholder has empty Name and Description and the translated
                        // "(None)" text as its DisplayName. The supplied default text is used when
                        // no translation exists.
                        IBusinessAttributeValue iBAV = container.Resolve<IBusinessAttributeValue>();
                        iBAV.Name = "";
                        iBAV.DisplayName = ld.Translate("Contacts.ContactInformationView.ComboBoxNoneValue", "Content", "(None)", typeof(string)) as string;
                        iBAV.Description = "";
                        iBAV.BusinessAttributeName = contactAttributeField.FieldName;
                        contactAttributeField.possibleValues[0] = iBAV;

                        // Filling starts at 1 because index 0 already holds the placeholder.
                        // Values keep the order in which the configuration service returned them.
                        int i = 1;
                        foreach (CfgEnumeratorValue value in cfgEnumeratorValues)
                        {
                            IBusinessAttributeValue iBAV2 = container.Resolve<IBusinessAttributeValue>();
                            iBAV2.Name = value.Name;
                            iBAV2.DisplayName = value.DisplayName;
                            iBAV2.Description = value.Description;
                            iBAV2.BusinessAttributeName = contactAttributeField.FieldName;
                            contactAttributeField.possibleValues[i++] = iBAV2;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged. If the throw happens after the array was allocated,
                // the slots that were not yet filled stay null.
                log.Error("loadPossibleValues: Exception", ex);
            }
        }

        /// <summary>
        /// Loads the possible values.
        /// </summary>
        /// <param name="contactAttributeField">The contact attribute field.</param>
        /// <param name="baDescriptions">The business attribute name.</param>
        private void loadPossibleDescriptions(IContactAttributeField contactAttributeField, string baDescriptions)
        {
            // A null or empty enumerator name skips the lookup entirely. possibleDescriptions then
            // stays unset, and GetDisplayNameOfDescription returns "" for this field.
            if (!string.IsNullOrEmpty(baDescriptions))
            {
                IConfigurationService workspaceService = container.Resolve<IConfigurationService>();
                try
                {
                    //Check if enum is available
                    CfgEnumeratorQuery enumQuery = new CfgEnumeratorQuery();
                    enumQuery.TenantDbid = workspaceService.WorkingTenant;
                    // Unlike loadPossibleValues, the enumerator name comes from the caller.
                    // Callers pass the attribute's MultipleValues-Descriptions setting, not the
                    // field name.
                    enumQuery.Name = baDescriptions;
                    LanguageDictionary ld = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);

                    CfgEnumerator cfgEnumerator = workspaceService.RetrieveObject<CfgEnumerator>(enumQuery);
                    if (cfgEnumerator != null)
                    {
                        //Connect to Configserver and grab enum
                        CfgEnumeratorValueQuery enumValueQuery = new CfgEnumeratorValueQuery();
                        enumValueQuery.EnumeratorDbid = cfgEnumerator.DBID;
                        enumValueQuery.TenantDbid = workspaceService.WorkingTenant;

                        log.Debug("RetrieveMultipleObjects Begin CfgEnumeratorValue");
                        ICollection<CfgEnumeratorValue> cfgEnumeratorValues = workspaceService.RetrieveMultipleObjects<CfgEnumeratorValue>(enumValueQuery);
                        log.Debug("RetrieveMultipleObjects End CfgEnumeratorValue");

                        if (cfgEnumeratorValues.Count > 0)
                        {
                            // Same layout as possibleValues: the placeholder at index 0, then one
                            // entry per enumerator value. For example, 2 values give an array of
                            // length 3.
                            contactAttributeField.possibleDescriptions = new IBusinessAttributeValue[cfgEnumeratorValues.Count + 1];

                            IBusinessAttributeValue iBAV = container.Resolve<IBusinessAttributeValue>();
                            iBAV.Name = "";
                            iBAV.DisplayName = ld.Translate("Contacts.ContactInformationView.ComboBoxNoneValue", "Content", "(None)", typeof(string)) as string;
                            iBAV.Description = "";
                            // BusinessAttributeName is the descriptions enumerator name here,
                            // whereas loadPossibleValues uses the field name.
                            iBAV.BusinessAttributeName = baDescriptions;
                            contactAttributeField.possibleDescriptions[0] = iBAV;

                            int i = 1;
                            foreach (CfgEnumeratorValue value in cfgEnumeratorValues)
                            {
                                IBusinessAttributeValue iBAV2 = container.Resolve<IBusinessAttributeValue>();
                                iBAV2.Name = value.Name;
                                iBAV2.DisplayName = value.DisplayName;
                                iBAV2.Description = value.Description;
                                iBAV2.BusinessAttributeName = baDescriptions;
                                // Only descriptions get the annex display text. It is built from
                                // each value's user properties and the working tenant name.
                                iBAV2.GenerateDisplayNameAnnexValue(value.UserProperties, workspaceService.WorkingTenantName);

                                contactAttributeField.possibleDescriptions[i++] = iBAV2;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged and swallowed so that one bad enumerator does not abort
                    // the caller's loop.
                    log.Error("loadPossibleDescriptions: Exception", ex);
                }
            }
        }

        #endregion


        #region Epiphany #98878 added GetValidDirectoryDisplayedColumns, LoadValidDirectoryDisplayedColumns, GetValidDirectoryDisplayedColumnsFieldNames, LoadValidDirectoryDisplayedColumnsFieldNames

        /// <summary>
        /// Gets the valid directory displayed columns.
        /// </summary>
        public IContactAttributeField[] GetValidDirectoryDisplayedColumns()
        {
            return validDirectoryDisplayedColumns;
        }

        /// <summary>
        /// Loads the valid directory displayed columns.
        /// </summary>
        private void LoadValidDirectoryDisplayedColumns()
        {
            // The translator uses the UI culture that is current at load time. Display names do
            // not follow a later culture change.
            LanguageDictionary ld = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
            List<IContactAttributeField> list = new List<IContactAttributeField>();

            string[] values = ContactsOptions.Default.DirectoryDisplayedColumns;
            // Duplicate names are removed here, unlike in the other loaders. For example, {
            // "LastName", "LastName", "FirstName" } yields two columns, in first-seen order.
            foreach (string fieldName in values.Distinct())
            {
                bool bFound = false;

                // The lookup is against the sortable collection. An attribute that exists but is
                // neither flagged sortable nor in the built-in sortable list falls through to the
                // checks below.
                foreach (IContactAttributeValue iCAV in listOfSortableContactAttributeValue)
                {
                    if (iCAV.Name == fieldName)
                    {
                        IContactAttributeField iCAF = container.Resolve<IContactAttributeField>();
                        iCAF.FieldName = iCAV.Name;
                        iCAF.DisplayName = iCAV.DisplayName;
                        iCAF.Description = iCAV.Description;
                        iCAF.DisplayType = AttributeDisplayType.String;
                        // The IW_DisplayType setting is matched case-insensitively. Only "date"
                        // and "int" are recognised in this branch; any other value, including
                        // "custom", keeps String.
                        if (string.Compare("date", iCAV.DisplayType, true) == 0) { iCAF.DisplayType = AttributeDisplayType.Date; }
                        if (string.Compare("int", iCAV.DisplayType, true) == 0) { iCAF.DisplayType = AttributeDisplayType.Integer; }
                        list.Add(iCAF);
                        bFound = true;
                        break;
                    }
                }

                if (!bFound)
                {
                    AttributeDisplayType displayType;
                    // The built-in fallback here checks the searchable name set. A name must be in
                    // that set to be accepted without a configured attribute.
                    if (isDefaultSearchable(fieldName, out displayType))
                    {
                        IContactAttributeField iCAF = container.Resolve<IContactAttributeField>();
                        iCAF.FieldName = fieldName;
                        // The resource key is the prefix plus the raw name, for example
                        // "Contacts.ContactDirectoryView.ContactLastName". The raw name is used as
                        // default text.
                        iCAF.DisplayName = ld.Translate("Contacts.ContactDirectoryView.Contact" + fieldName,
                            "String",
                            fieldName, typeof(string)) as string;
                        iCAF.DisplayType = displayType;
                        list.Add(iCAF);
                    }
                    else if (fieldName == "SmsNumber")
                    {
                        foreach (IContactAttributeValue iCAV in listOfContactAttributeValue)
                        {
                            if (iCAV.Name == fieldName)
                            {
                                IContactAttributeField iCAF = container.Resolve<IContactAttributeField>();
                                iCAF.FieldName = "SmsNumber";
                                iCAF.DisplayName = iCAV.DisplayName;
                                iCAF.ExtendedField = "PhoneNumber"; //field name is SmsNumber but data is in ExtData->"PhoneNumber"
                                iCAF.Description = iCAV.Description;
                                iCAF.DisplayType = AttributeDisplayType.String;
                                if (string.Compare("date", iCAV.DisplayType, true) == 0) { iCAF.DisplayType = AttributeDisplayType.Date; }
                                if (string.Compare("int", iCAV.DisplayType, true) == 0) { iCAF.DisplayType = AttributeDisplayType.Integer; }
                                // Unlike the sortable branch above, this branch also recognises
                                // "custom".
                                if (string.Compare("custom", iCAV.DisplayType, true) == 0) { iCAF.DisplayType = AttributeDisplayType.Custom; }
                                list.Add(iCAF);
                                bFound = true;
                                break;
                            }
                        }

                        // Without a configured SmsNumber attribute, a column is still produced,
                        // with fixed English labels and the same PhoneNumber mapping.
                        if (!bFound)
                        {
                            IContactAttributeField iCAF = container.Resolve<IContactAttributeField>();
                            iCAF.FieldName = "SmsNumber";
                            iCAF.DisplayName = "SMS Number";
                            iCAF.ExtendedField = "PhoneNumber"; //field name is SmsNumber but data is in ExtData->"PhoneNumber"
                            iCAF.Description = "SMS Number";
                            iCAF.DisplayType = AttributeDisplayType.String;
                            list.Add(iCAF);
                            bFound = true;
                        }
                    }
                    else
                    {
                        // Names that match nothing are logged and left out, so the column count
                        // can be smaller than the configured count.
                        log.ErrorFormat("value {0} is not a valid sortable attribute for option contact.directory-displayed-columns", fieldName);
                    }
                }
            }

            // The list is copied into a fresh array in insertion order. An empty list gives a
            // zero-length array, never null.
            int count = list.Count;
            {
                validDirectoryDisplayedColumns = new IContactAttributeField[count];

                int i = 0;
                foreach (IContactAttributeField iCAF in list)
                {
                    validDirectoryDisplayedColumns[i++] = iCAF;
                }
            }
        }

        /// <summary>
        /// Gets the valid directory displayed columns field names.
        /// </summary>
        public string[] GetValidDirectoryDisplayedColumnsFieldNames()
        {
            return validDirectoryDisplayedColumnsFieldNames;
        }

        /// <summary>
        /// Loads the valid directory displayed columns field names.
        /// </summary>
        private void LoadValidDirectoryDisplayedColumnsFieldNames()
        {
            // There is no null check because this runs only after
            // LoadValidDirectoryDisplayedColumns, which always assigns an array.
            IContactAttributeField[] fieldList = GetValidDirectoryDisplayedColumns();
            {
                validDirectoryDisplayedColumnsFieldNames = new string[fieldList.Length];
                for (int i = 0; i < fieldList.Length; i++)
                {
                    validDirectoryDisplayedColumnsFieldNames[i] = fieldList[i].FieldName;
                }
            }
        }

        #endregion

        #region Epiphany #98873..#98876 added GetValidDirectorySearchAttributes, LoadValidDirectorySearchAttributes, GetValidDirectorySearchAttributesFieldNames, LoadValidDirectorySearchAttributesFieldNames,
        #region Epiphany #100389 added GetValidDirectoryAdvancedDefaultSearchAttributes, LoadValidDirectoryAdvancedDefaultSearchAttributes, GetValidDirectoryAdvancedDefaultSearchAttributesFieldNames, LoadValidDirectoryAdvancedDefaultSearchAttributesFieldNames

        /// <summary>
        /// Gets the valid directory search attributes.
        /// </summary>
        public IContactAttributeField[] GetValidDirectorySearchAttributes()
        {
            return validDirectorySearchAttributes;
        }

        /// <summary>
        /// Loads the valid directory search attributes.
        /// </summary>
        private void LoadValidDirectorySearchAttributes()
        {
            LanguageDictionary ld = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
            List<IContactAttributeField> list = new List<IContactAttributeField>();

            // Configured names are kept in order and are not deduplicated, so a repeated name
            // yields a repeated field.
            string[] values = ContactsOptions.Default.DirectorySearchAttributes;
            foreach (string s in values)
            {
                bool bFound = false;

                // Only searchable attributes qualify. Matching is ordinal and case-sensitive on
                // Name.
                foreach (IContactAttributeValue iCAV in listOfSearchableContactAttributeValue)
                {
                    if (iCAV.Name == s)
                    {
                        IContactAttributeField iCAF = container.Resolve<IContactAttributeField>();
                        iCAF.FieldName = s;
                        iCAF.DisplayName = iCAV.DisplayName;
                        iCAF.Description = iCAV.Description;
                        iCAF.DisplayType = AttributeDisplayType.String;
                        if (string.Compare("date", iCAV.DisplayType, true) == 0) { iCAF.DisplayType = AttributeDisplayType.Date; }
                        if (string.Compare("int", iCAV.DisplayType, true) == 0) { iCAF.DisplayType = AttributeDisplayType.Integer; }
                        if (string.Compare("custom", iCAV.DisplayType, true) == 0) { iCAF.DisplayType = AttributeDisplayType.Custom; }
                        list.Add(iCAF);
                        bFound = true;
                        break;
                    }
                }

                if (!bFound)
                {
                    AttributeDisplayType displayType;
                    // Built-in searchable names are accepted even without a configured attribute.
                    // ContactId comes back with the SaType_CustomerDefinedID display type; the
                    // others come back as String.
                    if (isDefaultSearchable(s, out displayType))
                    {
                        IContactAttributeField iCAF = container.Resolve<IContactAttributeField>();
                        iCAF.FieldName = s;
                        iCAF.DisplayName = ld.Translate("Contacts.ContactDirectoryView.Contact" + s,
                            "String",
                            s, typeof(string)) as string;
                        iCAF.DisplayType = displayType;
                        list.Add(iCAF);
                    }
                    else
                    {
                        // Unknown or non-searchable names are logged and dropped.
                        log.ErrorFormat("value {0} is not a valid searchable attribute for option contact.directory-search-attributes", s);
                    }
                }
            }

            int count = list.Count;
            {
                validDirectorySearchAttributes = new IContactAttributeField[count];

                int i = 0;
                foreach (IContactAttributeField iCAF in list)
                {
                    validDirectorySearchAttributes[i++] = iCAF;
                }
            }
        }

        /// <summary>
        /// Gets the valid directory search attributes field names.
        /// </summary>
        public string[] GetValidDirectorySearchAttributesFieldNames()
        {
            return validDirectorySearchAttributesFieldNames;
        }

        /// <summary>
        /// Loads the valid directory search attributes field names.
        /// </summary>
        private void LoadValidDirectorySearchAttributesFieldNames()
        {
            // Relies on LoadValidDirectorySearchAttributes having already assigned the array.
            IContactAttributeField[] fieldList = GetValidDirectorySearchAttributes();
            {
                validDirectorySearchAttributesFieldNames = new string[fieldList.Length];
                for (int i = 0; i < fieldList.Length; i++)
                {
                    validDirectorySearchAttributesFieldNames[i] = fieldList[i].FieldName;
                }
            }
        }

        /// <summary>
        /// Gets the valid directory advanced default search attributes.
        /// </summary>
        public IContactAttributeField[] GetValidDirectoryAdvancedDefaultSearchAttributes()
        {
            return validDirectoryAdvancedDefaultSearchAttributes;
        }

        /// <summary>
        /// Loads the valid directory advanced default search attributes.
        /// </summary>
        private void LoadValidDirectoryAdvancedDefaultSearchAttributes()
        {
            LanguageDictionary ld = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
            List<IContactAttributeField> list = new List<IContactAttributeField>();

            //inherit advanced search from latest advanced search used
            string[] values = ContactsOptions.Default.GetPersistentHistoryAdvancedDefault("contact-directory");
            // A null or empty history falls back to the DirectoryAdvancedDefault option, so a
            // blank history never produces an empty default by itself.
            if (values == null || values.Length < 1)
                //no latest advance search, inherit from options
                values = ContactsOptions.Default.DirectoryAdvancedDefault;

            foreach (string s in values)
            {
                bool bFound = false;

                // Whichever source the names came from, each one is validated the same way as the
                // directory search attributes, against the searchable collection and then the
                // built-in list.
                foreach (IContactAttributeValue iCAV in listOfSearchableContactAttributeValue)
                {
                    if (iCAV.Name == s)
                    {
                        IContactAttributeField iCAF = container.Resolve<IContactAttributeField>();
                        iCAF.FieldName = s;
                        iCAF.DisplayName = iCAV.DisplayName;
                        iCAF.Description = iCAV.Description;
                        iCAF.DisplayType = AttributeDisplayType.String;
                        if (string.Compare("date", iCAV.DisplayType, true) == 0) { iCAF.DisplayType = AttributeDisplayType.Date; }
                        if (string.Compare("int", iCAV.DisplayType, true) == 0) { iCAF.DisplayType = AttributeDisplayType.Integer; }
                        if (string.Compare("custom", iCAV.DisplayType, true) == 0) { iCAF.DisplayType = AttributeDisplayType.Custom; }
                        list.Add(iCAF);
                        bFound = true;
                        break;
                    }
                }

                if (!bFound)
                {
                    AttributeDisplayType displayType;
                    if (isDefaultSearchable(s, out displayType))
                    {
                        IContactAttributeField iCAF = container.Resolve<IContactAttributeField>();
                        iCAF.FieldName = s;
                        iCAF.DisplayName = ld.Translate("Contacts.ContactDirectoryView.Contact" + s,
                            "String",
                            s, typeof(string)) as string;
                        iCAF.DisplayType = displayType;
                        list.Add(iCAF);
                    }
                    else
                    {
                        log.ErrorFormat("value {0} is not a valid searchable attribute for option contact.directory-advanced-default", s);
                    }
                }
            }

            int count = list.Count;
            {
                validDirectoryAdvancedDefaultSearchAttributes = new IContactAttributeField[count];

                int i = 0;
                foreach (IContactAttributeField iCAF in list)
                {
                    validDirectoryAdvancedDefaultSearchAttributes[i++] = iCAF;
                }
            }
        }

        /// <summary>
        /// Gets the valid directory advanced default search attributes field names.
        /// </summary>
        public string[] GetValidDirectoryAdvancedDefaultSearchAttributesFieldNames()
        {
            return validDirectoryAdvancedDefaultSearchAttributesFieldNames;
        }

        /// <summary>
        /// Loads the valid directory advanced default search attributes field names.
        /// </summary>
        private void LoadValidDirectoryAdvancedDefaultSearchAttributesFieldNames()
        {
            // Relies on LoadValidDirectoryAdvancedDefaultSearchAttributes having already assigned
            // the array.
            IContactAttributeField[] fieldList = GetValidDirectoryAdvancedDefaultSearchAttributes();
            {
                validDirectoryAdvancedDefaultSearchAttributesFieldNames = new string[fieldList.Length];
                for (int i = 0; i < fieldList.Length; i++)
                {
                    validDirectoryAdvancedDefaultSearchAttributesFieldNames[i] = fieldList[i].FieldName;
                }
            }
        }

        #endregion

        #endregion

        #region Epiphany #86198 added GetValidDisplayedAttributes and LoadValidDisplayedAttributes, GetValidDisplayedAttributesFieldNames and LoadValidDisplayedAttributesFieldNames

        /// <summary>
        /// Gets the valid displayed attributes.
        /// </summary>
        public IContactAttributeField[] GetValidDisplayedAttributes()
        {
            return validDisplayedAttributes;
        }

        /// <summary>
        /// Loads the valid displayed attributes.
        /// </summary>
        private void LoadValidDisplayedAttributes()
        {
            LanguageDictionary ld = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
            List<IContactAttributeField> list = new List<IContactAttributeField>();

            string[] values = ContactsOptions.Default.DisplayedAttributes;
            foreach (string s in values)
            {
                bool bFound = false;

                // Displayed attributes are matched against the full collection, so searchable and
                // sortable flags do not matter here.
                foreach (IContactAttributeValue iCAV in listOfContactAttributeValue)
                {
                    if (iCAV.Name == s)
                    {
                        IContactAttributeField iCAF = container.Resolve<IContactAttributeField>();
                        iCAF.FieldName = s;
                        iCAF.DisplayName = iCAV.DisplayName;
                        iCAF.Description = iCAV.Description;
                        iCAF.DisplayType = AttributeDisplayType.String;
                        if (string.Compare("date", iCAV.DisplayType, true) == 0) { iCAF.DisplayType = AttributeDisplayType.Date; }
                        if (string.Compare("int", iCAV.DisplayType, true) == 0) { iCAF.DisplayType = AttributeDisplayType.Integer; }
                        if (string.Compare("custom", iCAV.DisplayType, true) == 0) { iCAF.DisplayType = AttributeDisplayType.Custom; }

                        // When the attribute is also listed in AdditionalGroupInformation
                        // (compared case-insensitively), its description list is loaded from the
                        // enumerator named by its MultipleValues-Descriptions setting. A name
                        // listed twice just reloads and overwrites it.
                        foreach (string s2 in ContactsOptions.Default.AdditionalGroupInformation)
                        {
                            if (string.Compare(s2, s, true) == 0)
                            {
                                loadPossibleDescriptions(iCAF, iCAV.BAMultipleDescriptions);
                            }
                        }
                        list.Add(iCAF);
                        bFound = true;
                        break;
                    }
                }

                if (!bFound)
                {
                    AttributeDisplayType displayType;
                    // Built-in fallback for plain attributes. These fields never get descriptions,
                    // because the description lookup happens only in the branch above.
                    if (isDefaultAttribute(s, out displayType))
                    {
                        IContactAttributeField iCAF = container.Resolve<IContactAttributeField>();
                        iCAF.FieldName = s;
                        iCAF.DisplayName = ld.Translate("Contacts.ContactDirectoryView.Contact" + s,
                            "String",
                            s, typeof(string)) as string;
                        iCAF.DisplayType = displayType;
                        list.Add(iCAF);
                    }
                    else
                    {
                        log.ErrorFormat("value {0} is not a valid contact attribute for option contact.displayed-attributes", s);
                    }
                }
            }

            int count = list.Count;
            {
                validDisplayedAttributes = new IContactAttributeField[count];

                int i = 0;
                foreach (IContactAttributeField iCAF in list)
                {
                    // Every accepted field, built-in ones included, gets a value-list lookup by
                    // its own name. A field with no matching enumerator keeps no possible values.
                    loadPossibleValues(iCAF);
                    validDisplayedAttributes[i++] = iCAF;
                }
            }
        }

        /// <summary>
        /// Gets the valid displayed attributes field names.
        /// </summary>
        public string[] GetValidDisplayedAttributesFieldNames()
        {
            return validDisplayedAttributesFieldNames;
        }

        /// <summary>
        /// Loads the valid displayed attributes field names.
        /// </summary>
        private void LoadValidDisplayedAttributesFieldNames()
        {
            IContactAttributeField[] fieldList = GetValidDisplayedAttributes();
            // This null guard cannot trigger after LoadValidDisplayedAttributes, which always
            // assigns an array.
            if (fieldList == null)
                return;

            validDisplayedAttributesFieldNames = new string[fieldList.Length];
            for (int i = 0; i < fieldList.Length; i++)
            {
                validDisplayedAttributesFieldNames[i] = fieldList[i].FieldName;
            }
        }

        #endregion

        #region Epiphany #87141 added GetValidMandatoryAttributes & GetValidMandatoryAttributesFieldNames & LoadValidMandatoryAttributes & LoadValidMandatoryAttributesFieldNames

        /// <summary>
        /// Gets the valid mandatory attributes.
        /// </summary>
        public IContactAttributeField[] GetValidMandatoryAttributes()
        {
            return validMandatoryAttributes;
        }

        /// <summary>
        /// Loads the valid mandatory attributes.
        /// </summary>
        private void LoadValidMandatoryAttributes()
        {
            LanguageDictionary ld = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);
            List<IContactAttributeField> list = new List<IContactAttributeField>();

            string[] values = ContactsOptions.Default.MandatoryAttributes;
            foreach (string s in values)
            {
                bool bFound = false;

                // Same matching and description handling as displayed attributes, but driven by
                // the MandatoryAttributes option.
                foreach (IContactAttributeValue iCAV in listOfContactAttributeValue)
                {
                    if (iCAV.Name == s)
                    {
                        IContactAttributeField iCAF = container.Resolve<IContactAttributeField>();
                        iCAF.FieldName = s;
                        iCAF.DisplayName = iCAV.DisplayName;
                        iCAF.Description = iCAV.Description;
                        iCAF.DisplayType = AttributeDisplayType.String;
                        if (string.Compare("date", iCAV.DisplayType, true) == 0) { iCAF.DisplayType = AttributeDisplayType.Date; }
                        if (string.Compare("int", iCAV.DisplayType, true) == 0) { iCAF.DisplayType = AttributeDisplayType.Integer; }
                        if (string.Compare("custom", iCAV.DisplayType, true) == 0) { iCAF.DisplayType = AttributeDisplayType.Custom; }

                        foreach (string s2 in ContactsOptions.Default.AdditionalGroupInformation)
                        {
                            if (string.Compare(s2, s, true) == 0)
                            {
                                loadPossibleDescriptions(iCAF, iCAV.BAMultipleDescriptions);
                            }
                        }
                        list.Add(iCAF);
                        bFound = true;
                        break;
                    }
                }

                if (!bFound)
                {
                    AttributeDisplayType displayType;
                    if (isDefaultAttribute(s, out displayType))
                    {
                        IContactAttributeField iCAF = container.Resolve<IContactAttributeField>();
                        iCAF.FieldName = s;
                        iCAF.DisplayName = ld.Translate("Contacts.ContactDirectoryView.Contact" + s,
                            "String",
                            s, typeof(string)) as string;
                        iCAF.DisplayType = displayType;
                        list.Add(iCAF);
                    }
                    else
                    {
                        log.ErrorFormat("value {0} is not a valid contact attribute for option contact.mandatory-attributes", s);
                    }
                }
            }

            int count = list.Count;
            {
                validMandatoryAttributes = new IContactAttributeField[count];

                int i = 0;
                foreach (IContactAttributeField iCAF in list)
                {
                    // As with displayed attributes, each mandatory field gets its value list here.
                    // Errors in the lookup are swallowed inside loadPossibleValues.
                    loadPossibleValues(iCAF);
                    validMandatoryAttributes[i++] = iCAF;
                }
            }
        }

        /// <summary>
        /// Gets the valid mandatory attributes field names.
        /// </summary>
        public string[] GetValidMandatoryAttributesFieldNames()
        {
            return validMandatoryAttributesFieldNames;
        }

        /// <summary>
        /// Loads the valid mandatory attributes field names.
        /// </summary>
        private void LoadValidMandatoryAttributesFieldNames()
        {
            IContactAttributeField[] fieldList = GetValidMandatoryAttributes();
            if (fieldList == null)
                return;

            validMandatoryAttributesFieldNames = new string[fieldList.Length];
            for (int i = 0; i < fieldList.Length; i++)
            {
                validMandatoryAttributesFieldNames[i] = fieldList[i].FieldName;
            }
        }

        #endregion

        #region Epiphany #95693 added GetValidAdditionalGroupInformation & LoadValidAdditionalGroupInformation & GetValidAdditionalGroupInformationFieldNames & LoadValidAdditionalGroupInformationFieldNames

        /// <summary>
        /// Gets the valid additional group information.
        /// </summary>
        public IContactAttributeField[] GetValidAdditionalGroupInformation()
        {
            return validAdditionalGroupInformation;
        }

        /// <summary>
        /// Loads the valid additional group information.
        /// </summary>
        private void LoadValidAdditionalGroupInformation()
        {
            List<IContactAttributeField> list = new List<IContactAttributeField>();

            string[] values = ContactsOptions.Default.AdditionalGroupInformation;
            foreach (string s in values)
            {
                bool bFound = false;

                // Group-information names are matched against the full collection. No value or
                // description lists are loaded for these fields.
                foreach (IContactAttributeValue iCAV in listOfContactAttributeValue)
                {
                    if (iCAV.Name == s)
                    {
                        IContactAttributeField iCAF = container.Resolve<IContactAttributeField>();
                        iCAF.FieldName = s;
                        iCAF.DisplayName = iCAV.DisplayName;
                        iCAF.Description = iCAV.Description;
                        iCAF.DisplayType = AttributeDisplayType.String;
                        if (string.Compare("date", iCAV.DisplayType, true) == 0) { iCAF.DisplayType = AttributeDisplayType.Date; }
                        if (string.Compare("int", iCAV.DisplayType, true) == 0) { iCAF.DisplayType = AttributeDisplayType.Integer; }
                        if (string.Compare("custom", iCAV.DisplayType, true) == 0) { iCAF.DisplayType = AttributeDisplayType.Custom; }
                        list.Add(iCAF);
                        bFound = true;
                        break;
                    }
                }

                if (!bFound)
                {
                    AttributeDisplayType displayType;
                    if (isDefaultAttribute(s, out displayType))
                    {
                        IContactAttributeField iCAF = container.Resolve<IContactAttributeField>();
                        iCAF.FieldName = s;
                        // Built-in fallbacks here use the raw name as DisplayName, with no
                        // translation, and leave Description unset.
                        iCAF.DisplayName = s;
                        iCAF.DisplayType = displayType;
                        list.Add(iCAF);
                    }
                    else
                    {
                        // The log message cites the contact.multiple-value-attributes option,
                        // although the names come from AdditionalGroupInformation.
                        log.ErrorFormat("value {0} is not a valid contact attribute for option contact.multiple-value-attributes", s);
                    }
                }
            }

            int count = list.Count;
            {
                validAdditionalGroupInformation = new IContactAttributeField[count];

                int i = 0;
                foreach (IContactAttributeField iCAF in list)
                {
                    validAdditionalGroupInformation[i++] = iCAF;
                }
            }
        }

        /// <summary>
        /// Gets the valid additional group information field names.
        /// </summary>
        public string[] GetValidAdditionalGroupInformationFieldNames()
        {
            return validAdditionalGroupInformationFieldNames;
        }

        /// <summary>
        /// Loads the valid additional group information field names.
        /// </summary>
        private void LoadValidAdditionalGroupInformationFieldNames()
        {
            IContactAttributeField[] fieldList = GetValidAdditionalGroupInformation();
            if (fieldList == null)
                return;

            validAdditionalGroupInformationFieldNames = new string[fieldList.Length];
            for (int i = 0; i < fieldList.Length; i++)
            {
                validAdditionalGroupInformationFieldNames[i] = fieldList[i].FieldName;
            }
        }

        #endregion

        #region Epiphany #93848 added GetValidDirectorySearchTypes & LoadValidDirectorySearchTypes & GetValidDirectorySearchTypesFieldNames & LoadValidDirectorySearchTypesFieldNames

        /// <summary>
        /// Gets the valid directory search types.
        /// </summary>
        public IContactAttributeField[] GetValidDirectorySearchTypes()
        {
            return validDirectorySearchTypes;
        }

        /// <summary>
        /// Loads the valid directory search types.
        /// </summary>
        private void LoadValidDirectorySearchTypes()
        {
            List<IContactAttributeField> iCafList = new List<IContactAttributeField>();

            string[] values = ContactsOptions.Default.DirectorySearchTypes;
            // When the option is null, the method returns before assigning.
            // validDirectorySearchTypes then stays null even after a successful load, and its
            // field-name array stays null too.
            if (values == null)
                return;

            LanguageDictionary ld = LanguageDictionary.GetDictionary(LanguageContext.Instance.Culture);

            foreach (string s in values)
            {
                bool bFound = false;
                string value = "";
                // Matching uses the invariant lower-case form, so "Begins-With" and "begins-with"
                // are both accepted. Each accepted comparator gets a translated label.
                switch (s.ToLower(CultureInfo.InvariantCulture))
                {
                    case "begins-with":
                        bFound = true;
                        value = ld.Translate("Contacts.ContactDirectoryView.ComparatorComboBoxStartWith",
                            "Content",
                            "Starts With", typeof(string)) as string;
                        break;
                    case "contains":
                        bFound = true;
                        value = ld.Translate("Contacts.ContactDirectoryView.ComparatorComboBoxContain",
                            "Content",
                            "Contains", typeof(string)) as string;
                        break;
                    case "is":
                        bFound = true;
                        value = ld.Translate("Contacts.ContactDirectoryView.ComparatorComboBoxEqual",
                            "Content",
                            "Equals", typeof(string)) as string;
                        break;
                }

                if (bFound)
                {
                    IContactAttributeField iCAF = container.Resolve<IContactAttributeField>();
                    // FieldName keeps the configured spelling, not the lower-cased form used for
                    // matching. For example, "Contains" stays "Contains".
                    iCAF.FieldName = s;
                    iCAF.DisplayName = value;
                    iCafList.Add(iCAF);
                }
                else
                {
                    log.ErrorFormat("value {0} is not a valid search type for option contact.directory-search-types", s);
                }
            }

            int count = iCafList.Count;
            // If no configured comparator is valid (for example { "starts", "equal" }, both
            // logged), a single "contains" entry with an empty DisplayName is used instead.
            if (count == 0)
            {
                validDirectorySearchTypes = new IContactAttributeField[1];

                IContactAttributeField iCAF = container.Resolve<IContactAttributeField>();
                iCAF.FieldName = "contains";
                iCAF.DisplayName = "";
                validDirectorySearchTypes[0] = iCAF;

                return;
            }

            // Otherwise the accepted comparators are copied in configured order. Duplicates are
            // kept.
            validDirectorySearchTypes = new IContactAttributeField[count];

            int i = 0;
            foreach (IContactAttributeField iCAF in iCafList)
            {
                validDirectorySearchTypes[i++] = iCAF;
            }
        }

        /// <summary>
        /// Gets the valid directory search types field names.
        /// </summary>
        public string[] GetValidDirectorySearchTypesFieldNames()
        {
            return validDirectorySearchTypesFieldNames;
        }

        /// <summary>
        /// Loads the valid directory search types field names.
        /// </summary>
        private void LoadValidDirectorySearchTypesFieldNames()
        {
            IContactAttributeField[] fieldList = GetValidDirectorySearchTypes();
            // Unlike the other field-name loaders, this guard does take effect, when the
            // DirectorySearchTypes option was null.
            if (fieldList == null)
                return;

            validDirectorySearchTypesFieldNames = new string[fieldList.Length];
            for (int i = 0; i < fieldList.Length; i++)
            {
                validDirectorySearchTypesFieldNames[i] = fieldList[i].FieldName;
            }
        }

        #endregion

        #region Epiphany #98876 added IsValidSearchableAttribute

        /// <summary>
        /// Returns true only for names in the searchable collection, compared ordinally and
        /// case-sensitively. Built-in searchable names with no configured attribute return false,
        /// and before loading every call returns false.
        /// </summary>
        public bool IsValidSearchableAttribute(string attributeName)
        {
            foreach (IContactAttributeValue iCAV in listOfSearchableContactAttributeValue)
            {
                if (iCAV.Name == attributeName)
                {
                    return true;
                }
            }

            return false;
        }

        #endregion

        #region Epiphany #98877 added isDefaultAttribute, isDefaultSearchable and isDefaultSortable

        /// <summary>
        /// Fixed set of contact fields accepted for displayed, mandatory and group-information
        /// options without a configured attribute. displayType is always String.
        /// </summary>
        private bool isDefaultAttribute(string fieldName, out AttributeDisplayType displayType)
        {
            bool valid = false;

            // The out parameter is assigned before the switch so that it is set on every path,
            // including names that are not recognised.
            displayType = AttributeDisplayType.String;
            switch (fieldName)
            {
                case "CreatedDate":
                    valid = true;
                    break;
                case "EmailAddress":
                    valid = true;
                    break;
                case "FirstName":
                    valid = true;
                    break;
                case "Id":
                    valid = true;
                    break;
                case "IsExternalResource":
                    valid = true;
                    break;
                case "LastName":
                    valid = true;
                    break;
                case "MergeId":
                    valid = true;
                    break;
                case "ModifiedDate":
                    valid = true;
                    break;
                case "PhoneNumber":
                    valid = true;
                    break;
                case "TenantId":
                    valid = true;
                    break;
            }

            return valid;
        }

        /// <summary>
        /// Fixed set of fields accepted as searchable. It also marks configured attributes with
        /// these names as searchable in LoadContactAttributes.
        /// </summary>
        private bool isDefaultSearchable(string fieldName, out AttributeDisplayType displayType)
        {
            bool valid = false;

            displayType = AttributeDisplayType.String;
            switch (fieldName)
            {
                case "AccountNumber":
                    valid = true;
                    break;
                case "ContactId":
                    // ContactId is the only built-in name that gets a non-String display type.
                    displayType = AttributeDisplayType.SaType_CustomerDefinedID;
                    valid = true;
                    break;
                case "CustomerSegment":
                    valid = true;
                    break;
                case "EmailAddress":
                    valid = true;
                    break;
                case "FirstName":
                    valid = true;
                    break;
                case "LastName":
                    valid = true;
                    break;
                case "PhoneNumber":
                    valid = true;
                    break;
                case "PIN":
                    valid = true;
                    break;
                case "Title":
                    valid = true;
                    break;
            }

            return valid;
        }

        /// <summary>
        /// Fixed set of fields treated as sortable in LoadContactAttributes even when their
        /// settings do not say so. displayType is always String.
        /// </summary>
        private bool isDefaultSortable(string fieldName, out AttributeDisplayType displayType)
        {
            bool valid = false;

            displayType = AttributeDisplayType.String;
            switch (fieldName)
            {
                case "CreatedDate":
                    valid = true;
                    break;
                case "EmailAddress":
                    valid = true;
                    break;
                case "FirstName":
                    valid = true;
                    break;
                case "Id":
                    valid = true;
                    break;
                case "IsExternalResource":
                    valid = true;
                    break;
                case "LastName":
                    valid = true;
                    break;
                case "MergeId":
                    valid = true;
                    break;
                case "ModifiedDate":
                    valid = true;
                    break;
                case "PhoneNumber":
                    valid = true;
                    break;
                case "TenantId":
                    valid = true;
                    break;
            }

            return valid;
        }

        #endregion

        #region Epiphany #87151 modified LoadContactAttributes

        /// <summary>
        /// Loads the contact attributes.
        /// </summary>
        public void LoadContactAttributes()
        {
            // Only the first call does any work. Later calls return at once, whether the first one
            // succeeded or failed.
            if (!bLoaded)
            {
                // The flag is set before the try block, so an exception or a missing enumerator
                // still marks the instance as loaded.
                bLoaded = true;
                // The option names the enumerator whose values define the contact attributes.
                string ContactAttributesValueBusinessAttribute = ContactsOptions.Default.ContactAttributesValueBusinessAttribute;
                IConfigurationService configurationService = container.Resolve<IConfigurationService>();
                try
                {
                    //Check if enum is available
                    CfgEnumeratorQuery enumQuery = new CfgEnumeratorQuery();
                    enumQuery.TenantDbid = configurationService.WorkingTenant;
                    enumQuery.Name = ContactAttributesValueBusinessAttribute;

                    CfgEnumerator cfgEnumerator = configurationService.RetrieveObject<CfgEnumerator>(enumQuery);

                    // A missing enumerator is logged below and leads to the empty-array reset at
                    // the end.
                    if (cfgEnumerator != null)
                    {
                        //Connect to Configserver and grab enum
                        CfgEnumeratorValueQuery enumValueQuery = new CfgEnumeratorValueQuery();
                        enumValueQuery.EnumeratorDbid = cfgEnumerator.DBID;
                        enumValueQuery.TenantDbid = configurationService.WorkingTenant;

                        log.Debug("RetrieveMultipleObjects Begin CfgEnumeratorValue");
                        ICollection<CfgEnumeratorValue> cfgEnumeratorValues = configurationService.RetrieveMultipleObjects<CfgEnumeratorValue>(enumValueQuery);
                        log.Debug("RetrieveMultipleObjects End CfgEnumeratorValue");

                        // An enumerator with no values is treated as a failure: it is logged as
                        // empty and then reset.
                        if (cfgEnumeratorValues.Count > 0)
                        {
                            label = cfgEnumerator.DisplayName;

                            foreach (CfgEnumeratorValue value in cfgEnumeratorValues)
                            {
                                // One attribute value is created per enumerator value, with the
                                // annex display text built from its user properties and the tenant
                                // name.
                                IContactAttributeValue iCAV = container.Resolve<IContactAttributeValue>();
                                iCAV.Name = value.Name;
                                iCAV.DisplayName = value.DisplayName;
                                iCAV.Description = value.Description;
                                iCAV.BusinessAttributeName = ContactAttributesValueBusinessAttribute;
                                iCAV.GenerateDisplayNameAnnexValue(value.UserProperties, configurationService.WorkingTenantName);

                                // Per-attribute flags come from the "settings" section of the
                                // value's user properties.
                                KeyValueCollection kv = value.UserProperties.GetAsKeyValueCollection("settings");
                                // Without a settings section, the flags, display type and
                                // description enumerator keep whatever the resolved object starts
                                // with.
                                if (kv != null)
                                {
                                    // Only the text "true", compared case-insensitively, sets a
                                    // flag. Any other value, or a missing key, yields false.
                                    iCAV.IsSearchable = (string.Compare(kv.GetAsString("is-searchable"), "true", true) == 0) ? true : false;
                                    iCAV.IsSortable = (string.Compare(kv.GetAsString("is-sortable"), "true", true) == 0) ? true : false;
                                    // This names the enumerator that loadPossibleDescriptions
                                    // later reads for group-information attributes.
                                    iCAV.BAMultipleDescriptions = kv.GetAsString("MultipleValues-Descriptions");
                                    iCAV.DisplayType = kv.GetAsString("IW_DisplayType");
                                }

                                listOfContactAttributeValue.Add(iCAV);

                                AttributeDisplayType displayType;
                                // A built-in searchable name is added even when its flag is false.
                                // For example, an attribute named PhoneNumber with is-searchable
                                // "false" is still searchable. The display type output is not used
                                // here.
                                if (iCAV.IsSearchable || isDefaultSearchable(value.Name, out displayType))
                                {
                                    listOfSearchableContactAttributeValue.Add(iCAV);
                                }

                                // The same rule applies for sorting: the flag or the built-in
                                // sortable list is enough.
                                if (iCAV.IsSortable || isDefaultSortable(value.Name, out displayType))
                                {
                                    listOfSortableContactAttributeValue.Add(iCAV);
                                }
                            }

                            // The field arrays must be built after the three collections are
                            // complete, because every loader matches against them.
                            LoadValidDirectorySearchAttributes();
                            LoadValidDirectoryAdvancedDefaultSearchAttributes();
                            LoadValidDirectoryDisplayedColumns();
                            LoadValidDisplayedAttributes();
                            LoadValidMandatoryAttributes();
                            LoadValidAdditionalGroupInformation();
                            LoadValidDirectorySearchTypes();

                            // The field-name arrays are copied from the field arrays, so these
                            // calls must come after the loaders above.
                            LoadValidDirectoryDisplayedColumnsFieldNames();
                            LoadValidDirectorySearchAttributesFieldNames();
                            LoadValidDirectoryAdvancedDefaultSearchAttributesFieldNames();
                            LoadValidDisplayedAttributesFieldNames();
                            LoadValidMandatoryAttributesFieldNames();
                            LoadValidAdditionalGroupInformationFieldNames();
                            LoadValidDirectorySearchTypesFieldNames();

                            // A successful load returns here and skips the reset below.
                            return;
                        }

                        log.Error("Contact Attribute: The Business Attribute :'" + ContactAttributesValueBusinessAttribute + "' is Empty");
                    }
                    else
                    {
                        log.Error("Contact Attribute: Cannot find the Business Attribute :'" + ContactAttributesValueBusinessAttribute + "'");
                    }
                }
                catch (Exception ex)
                {
                    // Any exception, including one from a loader partway through, is logged. The
                    // code then falls through to the reset, which discards arrays that had already
                    // been built.
                    log.Error("Contact Attribute: Exception", ex);
                }

                // After any failure every getter returns a zero-length array instead of null.
                // Already-filled collections are not cleared, though, so
                // IsValidSearchableAttribute may still find names.
                validDirectorySearchAttributes = new IContactAttributeField[0];
                validDirectoryAdvancedDefaultSearchAttributes = new IContactAttributeField[0];
                validDirectoryDisplayedColumns = new IContactAttributeField[0];
                validDisplayedAttributes = new IContactAttributeField[0];
                validMandatoryAttributes = new IContactAttributeField[0];
                validAdditionalGroupInformation = new IContactAttributeField[0];
                validDirectorySearchTypes = new IContactAttributeField[0];
                validDirectoryDisplayedColumnsFieldNames = new string[0];
                validDirectorySearchAttributesFieldNames = new string[0];
                validDirectoryAdvancedDefaultSearchAttributesFieldNames = new string[0];
                validDisplayedAttributesFieldNames = new string[0];
                validMandatoryAttributesFieldNames = new string[0];
                validAdditionalGroupInformationFieldNames = new string[0];
                validDirectorySearchTypesFieldNames = new string[0];
            }
        }

        #endregion
    }
}
