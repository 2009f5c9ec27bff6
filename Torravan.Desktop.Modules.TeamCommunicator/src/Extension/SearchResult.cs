/*
 * Read-only record of one search outcome: success flag, match count, selector filters, reference
 * id and rows of name-to-value dictionaries. The lists are stored as the references passed in, so
 * later changes by the caller show through.
 */
using System.Collections.Generic;

namespace Torravan.Desktop.Modules.TeamCommunicator.Extension
{
    public class SearchResult
    {
        public SearchResult(bool isSuccess, int matchingElements, IList<string> selectorFilter, string searchReferenceId, IList<IDictionary<string, object>> result)
        {
            IsSuccess = isSuccess;

            MatchingElements = matchingElements;

            SelectorFilter = selectorFilter;

            SearchReferenceId = searchReferenceId;

            Results = result;
        }

        /// <summary>
        /// If search success
        /// </summary>
        public bool IsSuccess { get; private set; }

        /// <summary>
        /// Passed in separately from Results, so it need not equal Results.Count.
        /// </summary>
        public int MatchingElements { get; private set; }

        public IList<string> SelectorFilter { get; private set; }

        public string SearchReferenceId { get; private set; }

        public IList<IDictionary<string, object>> Results { get; private set; }
    }
}
