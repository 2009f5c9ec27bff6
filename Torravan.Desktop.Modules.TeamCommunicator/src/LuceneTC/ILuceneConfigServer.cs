using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Platform.Commons.Logging;
namespace Torravan.Desktop.Modules.TeamCommunicator.LuceneTC
{
    /// <summary>
    /// a Lucene instance for the management of the list of contacts' folder
    /// </summary>
    public interface ILuceneConfigServer
    {
        /// <summary>
        /// rebuild the management of the contact  threadYield
        /// </summary>
        void Initialize();
        
        /// <summary>
        /// Builds the contact searcher from the configuration service, logging through log.
        /// </summary>
        void LoadLuceneSearcher(IConfigurationService configurationService, ILogger log);

        void Release();

        /// <summary>
        /// True while the searcher is still loading.
        /// </summary>
        bool IsFullyLoading { get; }

    }
}
