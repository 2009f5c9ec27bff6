using System;
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Modules.TeamCommunicator.LuceneTC;

namespace Torravan.Desktop.Modules.TeamCommunicator.Extension
{
    /// <summary>
    /// An outside search source plugged into the directory.
    /// </summary>
    public interface ITeamComExternalSourceExtension
    {
        /// <summary>
        /// A instance of this extension is created for each filter. 
        /// This parameters allowed to check that the search, Search(...), is done by the expected extension.
        /// </summary>
        IList<String> SelectorFilters { get; }

        /// <summary>
        /// Searches up to maxElementToDisplay entries and passes results to action;
        /// searchReferenceId ties each result to the request that asked for it.
        /// </summary>
        void Search(string valueToSearch, int maxElementToDisplay, IList<string> selectorFilter, string searchReferenceId, Action<SearchResult> action);

        /// <summary>
        /// Resource key of the label shown for matching entries.
        /// </summary>
        string MatchingElementLabelKey { get; }
    }

    /// <summary>
    /// Finds the extension that serves a given search filter.
    /// </summary>
    public interface ITeamComExternalSourceExtensionManager
    {
        IList<string> GetSearchFilters();

        Boolean IsSearchFilters(string searchFilter);

        ITeamComExternalSourceExtension GetExtension(string searchFilter);
    }
}
