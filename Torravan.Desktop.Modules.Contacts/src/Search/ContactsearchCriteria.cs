/*
 * Builds one contact-search term from a field, a raw value and an operator name, turning the value
 * into a pattern and choosing a comparison criterion. The shorter Init overloads pass into the
 * six-argument one, which trims the value and decorates it with ContactSearch.DecorateLucene
 * unless it is for SQL or starts with "[". For the text operators it then curates the value and
 * adds wildcards before storing field, value, criterion and combine mode. AppendSearchSymbols adds
 * wildcards to another value based on the stored operator, so it changes nothing until Init has
 * set that operator.
 */
using System;

namespace Torravan.Desktop.Modules.Contacts.Search
{
    /// <summary>
    /// Represents a search term pair.
    /// </summary>
    class ContactsearchCriteria : IContactsearchCriteria
    {
        public string field { get; set; }

        public string value { get; set; }

        public string searchOperator { get; set; }

        public SearchCriteriaOperators criterion { get; set; }

        public SearchCriteriaCombine combine { get; set; }

        private Version ucsVersion { get; set; }

        public void Init(string searchField, string searchValue, string searchOperator, SearchCriteriaCombine searchCombine, bool isSQL)
        {
            // Passes a fixed default version and keeps the caller's isSQL flag.
            this.Init(searchField, searchValue, searchOperator, searchCombine, new Version("8.5.100.01"), isSQL);
        }
        public void Init(string searchField, string searchValue, string searchOperator, SearchCriteriaCombine searchCombine)
        {
            // Uses the same default version with isSQL false, so the value gets Lucene decoration
            // unless it starts with "[".
            this.Init(searchField, searchValue, searchOperator, searchCombine, new Version("8.5.100.01"), false);
        }
        public void Init(string searchField, string searchValue, string searchOperator, SearchCriteriaCombine searchCombine, Version ucsVersion, bool isSQL)
        {
            this.field = searchField;
            // Strips spaces, tabs and asterisks from both ends so the wildcards added below are
            // not doubled: " *smi* " becomes "smi". Null or blank values are left as they are.
            if (!String.IsNullOrWhiteSpace(searchValue))
                searchValue = searchValue.Trim(new char[] { ' ', '\t', '*' });
            if (!isSQL && !searchValue.StartsWith("["))
                searchValue = ContactSearch.DecorateLucene(searchValue);
            this.ucsVersion = ucsVersion;

            this.searchOperator = searchOperator;
            // The operator is matched without regard to case under the invariant culture, so
            // "Contains" and "CONTAINS" take the same branch.
            switch (searchOperator.ToLower(System.Globalization.CultureInfo.InvariantCulture))
            {
                case "begins-with":
                    // The value is curated against the configured excluded characters before the
                    // trailing wildcard is added, so "smi" is stored as "smi*" with Like.
                    ContactSearch.CurateSearchCriteria(ref searchValue, ContactsOptions.Default.ContactDirectorySearchExcludedChar);
                    this.value = searchValue + "*";
                    this.criterion = SearchCriteriaOperators.Like;
                    break;
                case "contains":
                    ContactSearch.CurateSearchCriteria(ref searchValue, ContactsOptions.Default.ContactDirectorySearchExcludedChar);
                    // Wraps the curated value in wildcards, so "smi" becomes "*smi*".
                    this.value = "*" + searchValue + "*";
                    this.criterion = SearchCriteriaOperators.Like;
                    break;
                case "is":
                    ContactSearch.CurateSearchCriteria(ref searchValue, ContactsOptions.Default.ContactDirectorySearchExcludedChar);
                    this.value = searchValue;
                    this.criterion = SearchCriteriaOperators.Like;
                    break;
                case "exact":
                    // Wraps the value in double quotes and skips curation, asking for an Equal
                    // match on the whole phrase.
                    this.value = "\"" + searchValue + "\"";
                    this.criterion = SearchCriteriaOperators.Equal;
                    break;
                // These operators keep the value unchanged and only set the comparison: on gives
                // Equal, onorafter gives GreaterOrEqual, before gives Lesser and between gives
                // Between.
                case "on":
                    this.value = searchValue;
                    this.criterion = SearchCriteriaOperators.Equal;
                    break;
                case "onorafter":
                    this.value = searchValue;
                    this.criterion = SearchCriteriaOperators.GreaterOrEqual;
                    break;
                case "before":
                    this.value = searchValue;
                    this.criterion = SearchCriteriaOperators.Lesser;
                    break;
                case "between":
                    this.value = searchValue;
                    this.criterion = SearchCriteriaOperators.Between;
                    break;
                // all, done and inprogress also keep the value and map to GreaterOrEqual, Equal
                // and Lesser.
                case "all":
                    this.value = searchValue;
                    this.criterion = SearchCriteriaOperators.GreaterOrEqual;
                    break;
                case "done":
                    this.value = searchValue;
                    this.criterion = SearchCriteriaOperators.Equal;
                    break;
                case "inprogress":
                    this.value = searchValue;
                    this.criterion = SearchCriteriaOperators.Lesser;
                    break;
                // Any other operator name falls back to Like with the value unchanged and
                // uncurated.
                default:
                    this.value = searchValue;
                    this.criterion = SearchCriteriaOperators.Like;
                    break;
            }
            this.combine = searchCombine;
        }
        /// <summary>
        /// Puts a backslash before each double quote that is not already preceded by one, so a"b
        /// becomes a\"b and a\"b stays the same. Null or blank input returns an empty string.
        /// </summary>
        private string escapeDoubleQuotes(string source)
        {
            string value = "";
            if (!String.IsNullOrWhiteSpace(source))
            {
                for (int i = 0; i < source.Length; i++)
                {
                    if (source[i] == '\"')
                    {
                        if (i == 0 || source[i - 1] != '\\')
                            value += "\\" + source[i];
                        else
                            value += source[i];
                    }
                    else
                        value += source[i];
                }

            }

            return value;
        }
        /// <summary>
        /// Curate search criteria's values according to their search comparison operators
        /// </summary>
        /// <param name="sValue">a search value</param>
        /// <returns>A curated search value</returns>
        public string AppendSearchSymbols(string sValue)
        {
            // With no stored operator, the value is returned unchanged.
            if (!String.IsNullOrEmpty(searchOperator))
            {
                switch (searchOperator.ToLower(System.Globalization.CultureInfo.InvariantCulture))
                {
                    case "begins-with":
                        // Adds the trailing wildcard only if it is missing, so "smi*" stays as it
                        // is.
                        if (!String.IsNullOrEmpty(sValue) && !sValue.EndsWith("*"))
                            return sValue + "*";
                        break;
                    case "contains":
                        if (!String.IsNullOrEmpty(sValue))
                        {
                            // Adds each missing end separately, so "*smi" becomes "*smi*". Null or
                            // empty values are returned as they are.
                            if (!sValue.EndsWith("*"))
                                sValue = sValue + "*";
                            if (!sValue.StartsWith("*"))
                                sValue = "*" + sValue;
                        }
                        return sValue;
                }
            }
            return sValue;
        }
    }
}
