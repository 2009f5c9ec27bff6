/*
 * Declares a named search index for the team communicator, built on Lucene. Records go in as
 * string dictionaries tagged with a record type and are removed by type and id. Searches return
 * ObjectTC results or a raw Lucene Document.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Torravan.Desktop.Modules.TeamCommunicator.LuceneTC;
using Lucene.Net.Documents;

namespace Torravan.Desktop.Modules.TeamCommunicator.LuceneTC
{
    public interface IMySearcher
    {
        ITeamCommunicatorViewModel TeamCommunicatorViewModel { get; set; }

        bool AddRecord(Dictionary<string, string> record, string recordType);

        bool RemoveRecord(string recType, string recID);

        /// <summary>
        /// Gives the matches as the returned collection and reports two counts through the nbFound
        /// and nbContactFound out parameters.
        /// </summary>
        ObservableCollection<ObjectTC> GetSearchResult(List<string> selectorFilters, string completionText, ModeTeamCommunicator showMode, int maxResult, out int nbFound, out int nbContactFound);

        Document GetDocumentById(List<string> selectorFilters, string docId);

        bool IsIndexLoaded();

        void emptyCache();

        void Reload();

        bool AddRecordWithOutCommit(Dictionary<string, string> record, string recordType, string parser);

        void Commit();

        String Name { get; }
    }
}
