namespace Torravan.Desktop.Modules.TeamLead.Model.TrackingList
{
    /// <summary>
    /// Represent the engine with Lucene search ability for the tracking list.
    /// </summary>
    internal interface ILuceneTrackingList
    {
        /// <summary>
        /// Initialize lucene sub-system-
        /// </summary>
        void Initialize();

        /// <summary>
        /// Load searchers
        /// </summary>
        void LoadLuceneSearcher();

        /// <summary>
        /// Close all opened streams.
        /// </summary>
        void Release();
    }
}
