/*
 * Internal store of named advanced search queries, keyed by a ContactMode string. It saves the
 * current query groups with media types and a search type, lists the available names, and fetches
 * one query as a SavedQuery.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;

namespace Torravan.Desktop.Modules.Contacts
{
    internal interface IQueryStorage
    {
        bool SaveCurrentQuery(string ContactMode, System.Collections.Hashtable mediaType, System.String searrchType, System.String name, ObservableCollection<IAdvancedSearchContactGroup> query);
        String[] GetAvilableSearchQueries(string ContactMode);
        SavedQuery QetQuery(string ContactMode, string QueryName);
    }
}
