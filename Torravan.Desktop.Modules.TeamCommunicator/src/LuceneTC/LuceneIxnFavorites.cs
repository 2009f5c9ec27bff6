/*
 * Specializes the LuceneFavorites base for interaction favorites, adding a list of corporate
 * favorite names and two ways to reload the index content. Both reload paths take a person table,
 * call OpenIndex, then hand this instance to the config parser twice: with the inherited
 * sDirectoryKey for the key-value list, then with CorpFavsNames for the corporate list. Both then
 * set bConfigLoaded and leave bInitialized false, and those inherited flags are the state the
 * calls share. The corporate favorite region only forwards to base class methods.
 */
using System.Collections.Generic;
using Lucene.Net.Search;
using Lucene.Net.Documents;
using Lucene.Net.Index;

using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.ViewManager;

using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Threading;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Platform.Configuration.Protocols;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Desktop.Modules.TeamCommunicator;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Lucene.Net.QueryParsers;
using Torravan.Desktop.Modules.TeamCommunicator.CrossData;
using Torravan.Desktop.Modules.Core.Model.Interactions;

namespace Torravan.Desktop.Modules.TeamCommunicator.LuceneTC
{
    public class LuceneIxnFavorites : LuceneFavorites, ILuceneIxnFavorites
    {
        public LuceneIxnFavorites(IUnityContainer container, IConfigurationService configurationService, ILogger log,
                IAgent agent, IConfigParser configParser, ITeamComContactObjectManager teamComContactObjectManager) :
                base(container, configurationService, log, agent, configParser, teamComContactObjectManager)
        {
            // Overwrites the log field after the base constructor has run, so every later use of
            // that field, inherited code included, goes through a child logger named for this
            // class.
            this.log = log.CreateChildLogger("LuceneIxnFavorites");
         }

        /// <summary>
        /// Passed as is to LoadLuceneFromCorporateList on each reload; nothing here assigns it, so
        /// it holds whatever a caller set, or null.
        /// </summary>
        public List<string> CorpFavsNames { get; set; }

        public override string Name
        {
            get
            {
                return "LuceneIxnFavorites";
            }
        }

        public void ReLoadLuceneSearcher(ITeamCommunicatorViewModel oTeamCommunicatorViewModel)
        {
            log.Info("LuceneIxnFavorites ReLoadLuceneSearcher begin");
            TeamCommunicatorViewModel = oTeamCommunicatorViewModel;
            // The person table comes from the supplied view model here, whereas Reload reads a
            // static field instead.
            hashPerson = TeamCommunicatorViewModel.GetHashTablePerson();

            // The index is opened before either configParser load is handed this instance.
            OpenIndex();

            configParser.LoadLuceneFromKVList(this, sDirectoryKey);

            configParser.LoadLuceneFromCorporateList(this, CorpFavsNames);

            bConfigLoaded = true;
            log.Info("LuceneIxnFavorites ReLoadLuceneSearcher begin");

            // After a reload, the index is not yet initialized
            bInitialized = false;

        }


        #region CorporateFavoriteManager_Interface
        /// <summary>
        /// Each of these four members forwards unchanged to the LuceneFavorites implementation and
        /// returns its result.
        /// </summary>
        public bool UpdateContactInLucene( ObjectTC objectTC)
        {
            return base.UpdateContactInLucene(objectTC);
        }
        public bool AddContactInLucene(ObjectTC objectTC)
        {
            return base.AddContactInLucene(objectTC);
        }
        public bool RemoveContactInLucene(ObjectTC objectTC)
        {
            return base.RemoveContactInLucene(objectTC);
        }
        public bool CheckContactInLucene(ObjectTC objectTC)
        {
            return base.CheckContactInLucene(objectTC);
        }

        #endregion

        public void Reload()
        {
            log.Info("LuceneIxnFavorites ReLoad begin");
            // Cleared before loading here, while ReLoadLuceneSearcher clears it after; on both
            // paths the flag ends false.
            bInitialized = false;
            // Reads the static table on the TeamCommunicatorViewModel class, so this path needs no
            // view model instance and leaves the stored TeamCommunicatorViewModel unchanged.
            hashPerson = Torravan.Desktop.Modules.TeamCommunicator.TeamCommunicatorViewModel.hashPerson;

            OpenIndex();

            configParser.LoadLuceneFromKVList(this, sDirectoryKey);

            configParser.LoadLuceneFromCorporateList(this, CorpFavsNames);

            bConfigLoaded = true;
            log.Info("LuceneIxnFavorites ReLoad begin");

        }

    }
}
