/*
 * Gives the desktop access to the UCS standard response library (SRL): browsing categories,
 * looking up responses by id or by path, searching, managing agent favorites, and preparing a
 * response's subject, body and attachments for insertion. The class holds two contact services,
 * one resolved from the Unity container (IW) and one from the enterprise service (E-SDK), and one
 * channel registered with the channel manager. ConnectToUCS must set that channel before the query
 * methods can use it; several getters call it lazily when the channel is still null. Channel
 * Opened, Closed and Error events drive a small connection-status state machine that publishes
 * view events and alerts, starts a background preload of categories and queries the server's index
 * properties on another thread. Per-case category lists are cached in rootCategories and evicted
 * when the interaction manager reports a closed case, while DisconnectFromUCS undoes the
 * subscriptions and the channel registration.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Microsoft.Practices.Unity;
using Microsoft.Practices.Composite.Events;

using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Enterprise.Protocols;

using Torravan.Enterprise.Model.Channel;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Platform.Commons.Collections;
using Torravan.Enterprise.Services.Contact;

using Torravan.Enterprise.Model.Contact;
using System.Threading;
using Torravan.Desktop.Modules.Contacts.Requests;
using Torravan.Desktop.Modules.Core.SDK.Protocol;
using IChannelManager = Torravan.Desktop.Modules.Core.SDK.Protocol.IChannelManager;
using Torravan.Desktop.Modules.Core.SDK.Contact;
using Torravan.Desktop.Modules.Core.Model.Interactions;
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.StandardResponse
{
    /// <summary>
    /// Each instance owns one registered channel and its own per-case category cache, so handlers
    /// and caches attached here live as long as the instance does.
    /// </summary>
    class StandardResponseHandling : IStandardResponseHandling
    {
        /// <summary>
        /// Used to resolve services on demand: the channel manager, interaction manager, event
        /// aggregator and the IContactRequests probe.
        /// </summary>
        readonly IUnityContainer container;
        /// <summary>
        /// Child logger named "StandardResponseHandling", created in the constructor from the
        /// injected logger.
        /// </summary>
        readonly ILogger log;
        readonly IConfigurationService configurationService;
        /// <summary>
        /// Supplies the tenant DBID passed to category and response queries, and the person DBID
        /// used for favorites.
        /// </summary>
        readonly IAgent agent;
        /// <summary>
        /// Publishes the GenericViewEvent that reports UCS connection state; alerts are published
        /// through a separately resolved IEventAggregator.
        /// </summary>
        private IEventAggregator aggregator;

        /// <summary>
        /// This variable will contain the UCS channel from the SDK side
        /// </summary>
        IProtocol ucsProtocol;

        /// <summary>
        /// This variable will contain the ContactService from the SDK side
        /// </summary>
        IContactService contactServiceIW;


        /// <summary>
        /// This variable will contain the ContactService from the E-SDK side
        /// </summary>
        Torravan.Enterprise.Services.IContactService contactServiceESDK;

        /// <summary>
        /// UCS Appplication exposing the Standard Responses web service
        /// </summary>
        public string ucsAppName;

        /// <summary>
        /// current connection status to UCS Application
        /// </summary>
        ConnectionStatus cnxStatus;

        /// <summary>
        /// connection to UCS 
        /// => used for all web service requests
        /// </summary>
        IClientChannel channel;

        /// <summary>
        /// to preload all categories of standard responses
        /// </summary>
        bool bPreloadCategoriesDone;

        /// <summary>
        /// set while the categories are being preloaded
        /// </summary>
        bool bPreloadCategoriesInProgress;

        /// <summary>
        /// set when in index properites data are set
        /// </summary>
        bool bInitializeIndexPropertiesDone;

        /// <summary>
        /// synchronisation of the index properties
        /// </summary>
        object iLockIndexProperties = new Object();

        /// <summary>
        /// All Root SRL categories List for this StandardResponseHandling instance 
        /// </summary>
        private Dictionary<string, ICategory[]>  rootCategories;

        /// <summary>
        /// Starts true and is set to false only when RefreshIndexMessage sees the index Disabled;
        /// it lets the "index available" information alert appear only after a Disabled state has
        /// been seen.
        /// </summary>
        private bool UCSIndexSrlAvailable = true;

        /// <summary>
        /// to know if the SRL is loaded
        /// </summary>
        /// <returns>true if SRL is loaded</returns>
        public bool bAreSRLLoaded()
        {
            // bPreloadCategoriesDone becomes true only inside the parameterless GetAllCategories,
            // after a fetch on an opened channel returns without throwing; nothing in this class
            // sets it back to false.
            return bPreloadCategoriesDone;
        }

        /// <summary>
        /// Constructor of the <see cref="StandardResponseHandling" />
        /// </summary>
        /// <param name="container">the unity container with the required services</param>
        /// <param name="log">run-time debug trace</param>
        /// <param name="configurationService">configuration service</param>
        /// <param name="agent">the agent</param>
        /// <param name="aggregator">event aggregator</param>
        public StandardResponseHandling(
            IUnityContainer container,
            ILogger log,
            IConfigurationService configurationService,
            IAgent agent,
            IEventAggregator aggregator)
        {
            this.container = container;
            // Every later log line from this instance goes through the child logger, not the
            // injected one.
            this.log = log.CreateChildLogger("StandardResponseHandling");
            this.log.Debug("StandardResponseHandling()");
            this.configurationService = configurationService;
            this.agent = agent;
            this.aggregator = aggregator;
            try
            {
                // In "EDU", contactService is from type IContactService
                contactServiceESDK = agent.EntrepriseService.Resolve<Enterprise.Services.IContactService>("contactService");
                // Subscribes SRLUpdateEventReceived to library update notifications from the E-SDK
                // contact service.
                contactServiceESDK.OnSRLUpdate += SRLUpdateEventReceived;
            }
            catch (Exception e)
            {
                 // The constructor carries on after this failure, so the IW side and the event
                 // wiring are still set up.
                 this.log.Error("Exception getting E-SDK Contact Service: ", e);
            }

            // In "IW", contactService is from type Torravan.Desktop.Modules.Core.SDK.Contact.IContactService
            contactServiceIW = container.Resolve<IContactService>();

            // The UCS application name is taken from the IW contact service and is later used both
            // to register the channel and as the parameter of every connection alert.
            ucsAppName = contactServiceIW.UCSName;
            // NotInitialized lets ucsConnectionSrl_Opened tell a first successful open, which
            // raises no back-in-service alert, from a reopen after a failure.
            cnxStatus = ConnectionStatus.NotInitialized;
            bPreloadCategoriesDone = false;
            bInitializeIndexPropertiesDone = false;
            // Maps a case id to the root categories filtered for that case's options; filled by
            // GetAllCategories(IInteraction) and trimmed by InteractionManager_CaseClosed.
            rootCategories = new Dictionary<string, ICategory[]>();
            IInteractionManager interactionManager = container.Resolve<IInteractionManager>();
            if (interactionManager != null)
            {
                // Without this subscription entries in rootCategories would never be removed for
                // finished cases.
                interactionManager.CaseClosed += new EventHandler<Torravan.Desktop.Infrastructure.EventArgs<ICase>>(InteractionManager_CaseClosed);
            } 
        }

        /// <summary>
        /// Drops the cached category list of a closed case so the next interaction of a new case
        /// reloads categories with its own options.
        /// </summary>
        void InteractionManager_CaseClosed(object sender, Torravan.Desktop.Infrastructure.EventArgs<ICase> e)
        {
            ICase closedCase = e.Value;
            if (closedCase != null)
            {
                // The case id is the same key GetAllCategories(IInteraction) used to store the
                // entry; removing a key that is not present does nothing.
                string caseId = closedCase.CaseId;
                // Remove SRL categories for case just closed
                rootCategories.Remove(caseId);
            }
        }

        #region IStandardResponseHandling interface
        /// <summary>
        /// get the current protocol addressing the UCS Application 
        /// </summary>
        /// <returns>the current UCS protocol</returns>
        public IProtocol GetProtocol() { return ucsProtocol; }

        /// <summary>
        /// Exposes the IW contact service resolved in the constructor; AddStdResponseUsage and
        /// HandleIndexProperties reach it through this accessor.
        /// </summary>
        public IContactService GetContactServiceIW() { return contactServiceIW; }

        /// <summary>
        /// May return null when resolving the E-SDK service failed in the constructor.
        /// </summary>
        public Enterprise.Services.IContactService GetContactServiceESDK() { return contactServiceESDK; }

        /// <summary>
        /// get the UCS Application name (connected or not)
        /// </summary>
        /// <returns>the UCS application name</returns>
        public string GetUcsAppName() { return ucsAppName; }

        /// <summary>
        /// flag to say contact module is installed
        /// </summary>
        private bool isContactModuleLoaded;
        /// <summary>
        /// Marks that isContactModuleLoaded has been computed; once set, the module check is never
        /// repeated.
        /// </summary>
        private bool isContactModuleLoadedInitialized;

        /// <summary>
        /// Decides whether this class or the Contact module manages the UCS connection: the open,
        /// close and error handlers and ConnectToUCS skip their connection work when this is true.
        /// </summary>
        private bool IsContactModuleLoaded
        {
            get
            {
                if (!isContactModuleLoadedInitialized)
                {
                    try
                    {
                        // The Contact module counts as loaded when IContactRequests resolves to a
                        // non-null instance; any exception from Resolve is treated as "not
                        // loaded".
                        isContactModuleLoaded = null != container.Resolve<IContactRequests>();
                    }
                    catch (Exception)
                    {
                        isContactModuleLoaded = false;
                    }

                    // Caching the answer means a module registered after the first read is not
                    // seen by this instance.
                    isContactModuleLoadedInitialized = true;
                }
                return isContactModuleLoaded;
            }
        }

        /// <summary>
        /// If the Contact module is already connected to the UCS, 
        /// then the connection is reused.
        /// Otherwise the "channel.OpenStraightWay()" will open the channel to the UCS application
        /// that will then be registered in the SDK.
        /// </summary>
        public void ConnectToUCS()
        {
            // Does nothing unless the IW contact service exists and reports itself connected, in
            // which case channel stays as it was, possibly null, and the lazy ConnectToUCS calls
            // in the getters have no effect.
            if ((contactServiceIW != null) && contactServiceIW.IsConnected)
            {
                try
                {
                    IChannelManager channelmgr = container.Resolve<IChannelManager>();
                    // Registers under the UCS application name with the client tag
                    // "IW@SRLContactService"; DisconnectFromUCS unregisters with the same tag, so
                    // both strings must stay in step.
                    channel = channelmgr.Register(ucsAppName, "IW@SRLContactService");

                    // Checked first so a repeated connect does not add a second "contacts" entry
                    // to the channel's enterprise protocols.
                    if (!channel.EnterpriseProtocols.ContainsKey("contacts"))
                    {
                        channel.EnterpriseProtocols.Add("contacts",
                            ContactProtocolRequest.CreateCommands("contactsControl"));
                        log.Debug("Add Enterprise Protocol contacts");
                    }

                    // Lets a change of IndexSRLProperty on the IW service trigger
                    // RefreshIndexMessage.
                    contactServiceIW.PropertyChanged += contactServiceIW_PropertyChanged;

                    // ucsProtocol is what IsUCSConnectionOpened, InitializeIndexProperties and
                    // HandleIndexProperties test to know a connection was set up.
                    ucsProtocol = channel.Protocol;
                    // Handlers are attached before any open attempt below, so the Opened event
                    // from OpenStraightWay is not missed.
                    channel.Opened += ucsConnectionSrl_Opened;
                    channel.Error += ucsConnectionSrl_Error;
                    channel.Closed += ucsConnectionSrl_Closed;

                    // When the Contact module is loaded, it opens the UCS connection itself
                    if (!IsContactModuleLoaded)
                    {
                        // Only a closed channel is opened; a channel in another state is left
                        // alone.
                        if (channel.State == ChannelState.Closed)
                        {
                            if(log.IsDebugEnabled) log.Debug("StandardResponseModule tries to open ucs channel");
                            // in other case contact module will open the connection to UCS
                            channel.OpenStraightWay();
                        }

                        // set index properties when connection is already operational
                        if (channel.State == ChannelState.Opened)
                        {
                            // Covers a channel that is already opened when this runs, so index
                            // properties are requested without waiting for another Opened event.
                            InitializeIndexProperties();
                        }

                    }

                    // Start preloading categories
                    if (!bPreloadCategoriesDone && !bPreloadCategoriesInProgress)
                    {
                        // Both flags are checked so a preload is not started when one has finished
                        // or is running.
                        StartThreadPreloadCategories();
                    }

                    // Publishes the index alert that matches the IW service's current index
                    // property, which may still be from an earlier connection.
                    RefreshIndexMessage();
                }

                catch (ProtocolException protocolException)
                {
                    // Only ProtocolException is caught here; any other exception from registration
                    // or opening reaches the caller.
                    log.Error("ConnectToUCS Error : " + protocolException);
                }

            }
            // else case => Server not Connected, no need to open the UCS Connection
        }


        public void DisconnectFromUCS()
        {
            if (contactServiceIW != null)
            {
                // Removes the handler added in ConnectToUCS so index changes no longer raise
                // alerts from this instance.
                contactServiceIW.PropertyChanged -= contactServiceIW_PropertyChanged;
            }

            // The channel event handlers are detached only when the protocol exists and reports
            // the Opened state.
            if (ucsProtocol != null  && ucsProtocol.State == ChannelState.Opened)
            {
                channel.Opened -= ucsConnectionSrl_Opened;
                channel.Error -= ucsConnectionSrl_Error;
                channel.Closed -= ucsConnectionSrl_Closed;
            }

            if (ucsProtocol != null)
            {
                IChannelManager channelMgr =  container.Resolve<IChannelManager>();
                // Unregisters by the channel's own name and the same client tag used in Register.
                channelMgr.Unregister(channel.Name, "IW@SRLContactService");
            }

            // Disconnect event handlers
            IInteractionManager interactionManager = container.Resolve<IInteractionManager>();
            // A new delegate instance removes the original subscription because delegates compare
            // equal by target and method.
            interactionManager.CaseClosed -= new EventHandler<Torravan.Desktop.Infrastructure.EventArgs<ICase>>(InteractionManager_CaseClosed);
        }


        /// <returns>TRUE if the connection is currently opened with UCS, FALSE otherwise</returns>
        public bool IsUCSConnectionOpened()
        {
            // True only after ConnectToUCS set ucsProtocol and while that protocol is in the
            // Opened state.
            return   (ucsProtocol != null)
                   && (ucsProtocol.State == ChannelState.Opened);
        }

        /// <summary>
        /// Reads the index state kept on the IW contact service; with no IW service it reports
        /// Disabled.
        /// </summary>
        public Modules.Contacts.Requests.IndexPropertyValue UCSIndexSrl
        {
            get
            {
                if (contactServiceIW != null)
                {
                    return contactServiceIW.IndexSRLProperty;
                }

                return IndexPropertyValue.Disabled;
            }
        }

        /// <summary>
        /// Unknown and Disabled both give false; only Enabled gives true.
        /// </summary>
        public bool IsUCSIndexSrlEnabled()
        {
            if (UCSIndexSrl == IndexPropertyValue.Enabled)
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        #region Get Generic Service based methods

        public ICategory GetCategory(string categoryId)
        {
            if (null == contactServiceESDK)
            {
                return null;
            }

            // Uses the channel field as set by ConnectToUCS; unlike the category getters this
            // method never connects on its own.
            ICategory category = contactServiceESDK.GetCategory(channel, categoryId);

            if (null == category)
            {
                // Both branches log the channel and id, so a missing category can be traced in the
                // debug log.
                log.Debug("GetCategory <"+channel+", "+categoryId+">: null");
            }
            else
            {
                log.Debug("GetCategory <" + channel + ", " + categoryId + ">: " + category);
            }

            return category;
        }


        public IStandardResponse GetStandardResponse(string responseId)
        {
            if (null == contactServiceESDK)
            {
                return null;
            }

            // The response is fetched for the agent's tenant, with the last argument fixed to
            // false.
            return contactServiceESDK.GetStandardResponse(channel, responseId, agent.ConfPerson.GetTenantDBID().Value, false);
        }
        # endregion Get Generic Service based methods


        /// <summary>
        /// Returns the matching category for the supplied full path name.
        /// </summary>
        /// <param name="categoryFullPathName">category path name</param>
        /// <returns>Matching category</returns>
        public ICategory GetCategoryFromFullPathName(string categoryFullPathName)
        {
            // Resolves a "parent/child/.../name" path against the tenant's full category tree;
            // both '/' and '\' separate levels, and names are matched with case-sensitive string
            // equality.
            if (string.IsNullOrEmpty(categoryFullPathName))
            {
                log.Debug("GetStandardResponseFromFullPathName return NULL: categoryFullPathName is null");
                return null;
            }
            // first split on "/" or "\" tokens
            char[] separator = { '/', '\\' };
            // Example: "Sales/Offers/Spring" becomes ["Sales", "Offers", "Spring"]; a leading
            // separator produces an empty first token that matches no category name.
            string[] categoryPathNameIndividualNames = categoryFullPathName.Split(separator);
            if (null == categoryPathNameIndividualNames || categoryPathNameIndividualNames.Length == 0)
            {
                log.Debug("GetStandardResponseFromFullPathName return NULL: categoryFullPathName is not a correct response path name");
                return null;
            }

            //categoryPathNameIndividualNames will be an array containing the categories and subcategories eg: [cat1, cat2, ... catn]
            // now look for matching category within the category live structure
            ICategory[] rootCategories;
            ICategory theCategory = null;
            ICategory[] relevantCategories = null;

            // This local shadows the rootCategories cache field; it holds the tenant-wide list
            // from the parameterless GetAllCategories, not a per-case list, and the list is
            // requested again on every call.
            rootCategories = GetAllCategories();
            if (rootCategories == null)
            {
                log.Debug("GetStandardResponseFromFullPathName return NULL: no root category");
                return null;
            }

            // now search for the category corresponding to the last item in the pathname
            for (int i = 0; i < categoryPathNameIndividualNames.Length; i++)
            {
                // Every token but the last picks a category at the current level and moves one
                // level down through its children.
                if (i != (categoryPathNameIndividualNames.Length - 1))
                {
                    if (null != rootCategories)
                    {
                        foreach (ICategory aCategory in rootCategories)
                        {
                            if (null != aCategory)
                            {
                                if (aCategory.Name == categoryPathNameIndividualNames[i])
                                {
                                    // if not last item in the path name
                                    if (i == (categoryPathNameIndividualNames.Length - 2))
                                    {
                                        relevantCategories = aCategory.ChildrenCategories;
                                        break;
                                    }

                                    relevantCategories = aCategory.ChildrenCategories;
                                    break;
                                }
                            }
                        }
                        // The next token is matched against the children found here; when nothing
                        // matched, relevantCategories keeps its value from the level before.
                        rootCategories = relevantCategories;
                    }
                }
                else // we are at the last token of the name
                {
                    // last item of path must be a category
                    if (relevantCategories != null)
                    {
                        //look among cats for name match
                        foreach (ICategory aresponse in relevantCategories)
                        {
                            if (aresponse != null)
                            {
                                // Trace with a single token such as "Sales": the loop goes
                                // straight to this branch while relevantCategories is still null,
                                // so the method returns null.
                                if (aresponse.Name == categoryPathNameIndividualNames[i])
                                {
                                    theCategory = aresponse;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            // Null when any level of the path had no matching name at its end or when the path had
            // one token only.
            return theCategory;
        }


        /// <summary>
        /// Returns the matching Standard Response for the supplied full path name.
        /// </summary>
        /// <param name="responseFullPathName">Standard Response path name</param>
        /// <returns>Matching Standard Response </returns>
        public IStandardResponse GetStandardResponseFromFullPathName(string responseFullPathName)
        {
            // Same walk as GetCategoryFromFullPathName, except that the next-to-last token selects
            // a category's StandardResponses and the last token must name a response in it.
            if (string.IsNullOrEmpty(responseFullPathName))
            {
                log.Debug("GetStandardResponseFromFullPathName return NULL: responseFullPathName is null");
                return null;
            }
            // first split on "/" or "\" tokens
            char[] separator = { '/', '\\' };
            // Example: "Sales/Offers/Welcome" becomes ["Sales", "Offers", "Welcome"]; the response
            // is "Welcome" in category "Offers" under root "Sales".
            string[] responsePathNameIndividualNames = responseFullPathName.Split(separator);
            if (null == responsePathNameIndividualNames || responsePathNameIndividualNames.Length == 0)
            {
                log.Debug("GetStandardResponseFromFullPathName return NULL: responseFullPathName is not a correct response path name");
                return null;
            }

            //responsePathNameIndividualNames will be an array containing the categories and subcategories eg: [cat1, cat2, ... response ]
            // now look for matching response within the category live structure
            ICategory[] rootCategories;
            IStandardResponse theResponse = null;
            ICategory[] relevantCategories = null;
            IStandardResponse[] relevantResponses = null;

            // The tenant-wide category list is used here too, not a per-case cached list.
            rootCategories = GetAllCategories();
            if (rootCategories == null)
            {
                log.Debug("GetStandardResponseFromFullPathName return NULL: no root category");
                return null;
            }

            for (int i = 0; i < responsePathNameIndividualNames.Length; i++)
            {
                if (i != (responsePathNameIndividualNames.Length - 1))
                {
                    if (null != rootCategories)
                    {
                        foreach (ICategory aCategory in rootCategories)
                        {
                            if (null != aCategory)
                            {
                                // Trace for "Sales/Welcome": i=0 is already Length-2, so the
                                // responses of root "Sales" are taken and i=1 searches them for
                                // "Welcome"; a deeper path first descends through
                                // ChildrenCategories.
                                if (aCategory.Name == responsePathNameIndividualNames[i])
                                {
                                    // if not last item in the path name
                                    if (i == (responsePathNameIndividualNames.Length - 2))
                                    {
                                        relevantResponses = aCategory.StandardResponses;
                                        break;
                                    }

                                    relevantCategories = aCategory.ChildrenCategories;
                                    break;
                                }
                            }
                        }
                        // Only children lists are assigned to relevantCategories, so the next
                        // level searches the subcategories of the matched category.
                        rootCategories = relevantCategories;
                    }
                }
                else // we are at the last token of the name
                {
                    // last item of path must be a response
                    if (relevantResponses != null)
                    {
                        foreach (IStandardResponse aresponse in relevantResponses)
                        {
                            if (aresponse != null)
                            {
                                // The first response whose Name equals the last token wins; later
                                // duplicates with the same name are ignored.
                                if (aresponse.Name == responsePathNameIndividualNames[i])
                                {
                                    theResponse = aresponse;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            if (theResponse != null)
            {
                // The response found in the tree is not returned itself; it is fetched again by id
                // through GetStandardResponse, which also returns null when the E-SDK service is
                // missing.
                return GetStandardResponse(theResponse.Id);
            }
            return null;
        }


        /// <summary>
        /// Fetches the tenant's full category tree in one call and is the only place that sets
        /// bPreloadCategoriesDone, which is how the background preload marks itself finished.
        /// </summary>
        public ICategory[] GetAllCategories()
        {
            if (null == contactServiceESDK)
            {
                return null;
            }

            // Lazy connect; when the IW service is not connected ConnectToUCS leaves channel null.
            if (channel == null)
            {
                ConnectToUCS();
            }

            ICategory[] allcat = null;
            
            try
            {
                // With a null channel this dereference throws inside the try, so the catch below
                // logs it and the method returns null.
                if (channel.State == ChannelState.Opened)
                {
                    // Language is passed as null, with the flags true and false, the same
                    // arguments used by the no-language branch of the filtered overload.
                    allcat = contactServiceESDK.GetAllCategories(channel, agent.ConfPerson.GetTenantDBID().Value, null, true, false);
                    bPreloadCategoriesDone = true;
                }
                else
                {
                    // Clearing the in-progress flag lets a later Opened event or ConnectToUCS call
                    // start the preload again.
                    bPreloadCategoriesInProgress = false;
                }
            }
            catch (Exception e)
            {
                // A failed fetch likewise leaves the preload restartable and returns null.
                bPreloadCategoriesInProgress = false;
                log.Error("GetAllCategories, Exception", e);
            }

            return allcat;
        }



        /// <summary>
        /// Returns categories filtered by the options for the interaction's case and caches them
        /// per case id, so the server is asked once per case while results are non-empty.
        /// </summary>
        public ICategory[] GetAllCategories(IInteraction interaction)
        {
            if (interaction != null)
            {
                // The case id is the cache key; an interaction without one gets the unfiltered
                // tenant list.
                string caseId = interaction.CaseId;
                if (caseId != null)
                {
                    if (rootCategories.ContainsKey(caseId))
                    {
                        // Entries are only stored with non-empty arrays, so a present key normally
                        // returns here.
                        if (rootCategories[caseId] != null)
                        {
                            return rootCategories[caseId];
                        }
                    }
                    else
                    {
                        // Languages and categories come from the options in the context of this
                        // interaction and are copied into lists for the filtered overload.
                        StandardResponseOptions standardResponseOptions = StandardResponseOptions.GetContextualInstance(interaction);
                        List<string> allLanguages = new List<string>(standardResponseOptions.Languages);
                        List<string> allCategories = new List<string>(standardResponseOptions.Categories);

                        ICategory[] allCat = GetAllCategories(allLanguages, allCategories);

                        // Empty or null results are not cached, so the next call for the same case
                        // asks the server again.
                        if (allCat != null && allCat.Length > 0)
                        {
                            // Cached under the case id until InteractionManager_CaseClosed removes
                            // it.
                            rootCategories[caseId] = allCat;
                            return allCat;
                        }

                        // Default case to keep compatibility with code in other methods that would
                        // expect all cached SRL are present in root categories array
                        return GetAllCategories();
                    }
                }
            }

            // Reached when the interaction or its case id is null, or when a cached entry holds
            // null.
            log.WarnFormat("StandardResponseHandling::GetAllCategories: the interaction is null or no interaction id found. Returning full list of root categories.");

            return GetAllCategories();
        }
        


        /// <summary>
        /// Builds a root-level category list: first merges the categories of each requested
        /// language, then optionally keeps only the requested categories; a first entry of "$all$"
        /// (any letter case) in either list turns that step off.
        /// </summary>
        public ICategory[] GetAllCategories(List<string> languages, List<string> categories)
        {
            if (null == contactServiceESDK)
            {
                return null;
            }
            // Lazy connect, as in the parameterless overload; a null channel ends in the catch
            // below.
            if (channel == null)
            {
                ConnectToUCS();
            }

            ICategory[] allCat = null;
            // Keyed by category name, so when two languages return categories with the same name
            // only the first one seen is kept.
            Dictionary<string, ICategory> dic = new Dictionary<string, ICategory>();

            try
            {
                // get categories per language first then get all categories
                if (languages != null && languages.Count > 0 && !languages[0].ToLower().Equals("$all$"))
                {
                    foreach (string language in languages)
                    {
                        ICategory[] tmpAllCat = null;

                        tmpAllCat = contactServiceESDK.GetAllCategories(channel, agent.ConfPerson.GetTenantDBID().Value, language, true, false);

                        // A null array from the server throws here; the catch then leaves allCat
                        // null.
                        foreach (ICategory theCat in tmpAllCat)
                        {
                            // check for duplicates already added
                            if (!dic.ContainsKey(theCat.Name))
                            {
                                dic.Add(theCat.Name, theCat);
                            }
                        }
                    }
                }
                else
                {
                    ICategory[] tmpAllCat = null;

                    tmpAllCat = contactServiceESDK.GetAllCategories(channel, agent.ConfPerson.GetTenantDBID().Value, null, true, false);

                    foreach (ICategory theCat in tmpAllCat)
                    {
                        // check for duplicates already added
                        if (!dic.ContainsKey(theCat.Name))
                        {
                            dic.Add(theCat.Name, theCat);
                        }
                    }
                }

                // do filtering by name(or full name) per categories, all sub categories will automatically be included if any
                if (categories != null && categories.Count > 0 && !categories[0].ToLower().Equals("$all$"))
                {
                    List<ICategory> catFiltered = new List<ICategory>();
                    ICategory theCat = null;

                    // The category list is first passed through
                    // SRLUtilities.EliminateDuplicateCategories and the returned list is what gets
                    // filtered.
                    List<string> filtered = SRLUtilities.EliminateDuplicateCategories(categories);
                    foreach (string category in filtered)
                    {
                        // An entry containing a separator is a path; others are plain root
                        // category names.
                        if (category.Contains("/") || category.Contains("\\"))
                        {
                            // full category name path not only the name, then get the category object from name
                            theCat = GetCategoryFromFullPathName(category);

                            char[] ca = { '/', '\\' };
                            string[] categoryTree = category.Split(ca);
                            // The resolved category is kept only when the path's first segment
                            // names a root in the language results; example "Sales/Offers" is kept
                            // only if "Sales" was returned for one of the languages.
                            if (categoryTree.Length > 0 && !string.IsNullOrEmpty(categoryTree[0]) && dic.ContainsKey(categoryTree[0]))
                            {
                                catFiltered.Add(theCat);
                            }
                        }
                        else
                        {
                            // A plain name must be a key of the merged dictionary, so only root
                            // categories can be selected this way.
                            if (dic.ContainsKey(category))
                            {
                                theCat = dic[category];

                                if (dic.ContainsKey(category))
                                {
                                    catFiltered.Add(theCat);
                                }
                            }
                            else
                            {
                                // Unknown names are logged at info level and skipped; they do not
                                // fail the call.
                                log.InfoFormat("StandardResponseHandling::GetAllCategories : category [{0}] could not be found in result list. Not adding to result.", category);
                            }
                        }
                    }

                    // The filtered array keeps the order of the filter list.
                    allCat = new ICategory[catFiltered.Count];
                    int i = 0;
                    foreach (ICategory ca in catFiltered)
                    {
                        allCat[i] = ca;
                        i++;
                    }
                }
                else
                {
                    // Without a category filter the result holds every merged root category, in
                    // dictionary enumeration order.
                    allCat = new ICategory[dic.Count];
                    int i = 0;
                    foreach (KeyValuePair<string, ICategory> pair in dic)
                    {
                        allCat[i] = pair.Value;
                        i++;
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception, including those from the server calls or path lookups, is logged
                // and the method returns allCat, which is still null unless the copy at the end
                // finished.
                log.Error("GetAllCategories, Exception", e);
            }

            return allCat;
        }

        private int countCategories(ICategory[] SRLCategories)
        {
            int count = 0;
            foreach (ICategory theCat in SRLCategories)
            {
                count++;
                count += countCategories(theCat.ChildrenCategories);
            }
            return count;
        }

        private ICategory[] makeListofCategories(ICategory theCat, ICategory[] result)
        {
            if (theCat != null && theCat.ChildrenCategories != null)
            {
                foreach (ICategory category in theCat.ChildrenCategories)
                {
                    result = makeListofCategories(category, result);
                }
            }

            return result;
        }

        /// <summary>
        /// Fetches the tenant's root categories and then fetches each one again by id; the result
        /// holds categories, one entry per root, not responses.
        /// </summary>
        public ICategory[] GetAllResponses()
        {
            if (null == contactServiceESDK)
            {
                return null;
            }

            if (channel == null)
            {
                ConnectToUCS();
            }

            ICategory[] cats = null;
            ICategory[] subCategories = null;
            ICategory[] rootCategories = null;

            try
            {
                // A null or empty root list leaves cats null.
                rootCategories = contactServiceESDK.GetRootCategories(channel, agent.ConfPerson.GetTenantDBID().Value);
                if (rootCategories != null && rootCategories.Length > 0)
                {
                    subCategories = new ICategory[rootCategories.Length];

                    for (int i = 0; i < rootCategories.Length; i++)
                    {
                        ICategory category = rootCategories[i];
                        // Each root is re-read by its CategoryId for the agent's tenant, with the
                        // flags true and false.
                        subCategories[i] = contactServiceESDK.GetCategory(channel, category.CategoryId, agent.ConfPerson.GetTenantDBID().Value, true, false);
                    }

                    // Sized to the root count; slot i receives the category fetched for root i.
                    cats = new ICategory[rootCategories.Length];
                    for (int i = 0; i < subCategories.Length; i++)
                    {
                        ICategory theCat = subCategories[i];
                        cats[i] = theCat;

                        cats = makeListofCategories(theCat, cats);
                    }
                }
            }
            catch (Exception e)
            {
                log.Error("GetAllCategories, Exception", e);
            }
            return cats;
        }


        public ICategory[] GetSubCategories(ICategory motherCategory)
        {
            if (null == contactServiceESDK)
            {
                return null;
            }

            if (channel == null)
            {
                ConnectToUCS();
            }

            ICategory[] cats = null;
            ICategory[] subCategories = null;

            try
            {
                if (subCategories != null && subCategories.Length > 0)
                {
                    cats = new ICategory[subCategories.Length];
                    System.Array.Copy(subCategories, cats, subCategories.Length);
                }
            }
            catch (Exception e)
            {
                log.Error("GetAllCategories, Exception", e);
            }

            return cats;
        }


        // The base method, multi-purpose : with this version users have possibility to get their AgentFavorites
        public IStandardResponse[] GetAgentStandardResponseFavorites()
        {
            if (null == contactServiceESDK)
            {
                return null;
            }

            // Favorites belong to the agent's person DBID rather than to the tenant.
            return contactServiceESDK.GetAgentStdRespFavorites(channel, agent.ConfPerson.DBID, false);
        }


        // Convenience method to serve "Search in Library"
        public IStandardResponse[] SearchStandardResponsesInAllLibrary(string queryString)
        {
            if (null == contactServiceESDK)
            {
                return null;
            }

            // Searches the whole library on the current channel, passing the constant 100 like the
            // other search helpers.
            return contactServiceESDK.SearchSRLs(channel, queryString, 100);
        }
        

        // Convenience method to serve "Search in Favorites"
        public IStandardResponse[] SearchStandardResponsesInAgentFavorites(string queryString)
        {
            if (null == contactServiceESDK)
            {
                return null;
            }

            // An agent with no favorites gets null rather than an empty array, and no search is
            // sent.
            IStandardResponse[] agentFavorites = GetAgentStandardResponseFavorites();
            if (agentFavorites == null || agentFavorites.Length == 0)
            {
                log.Info("SearchStandardResponsesInAgentFavorites : no favorites!");
                return null;
            }

            // lets create and array of Responses IDs contained in agentFavorites
            string[] agentFavoritesIDSet = System.Array.ConvertAll<IStandardResponse, string>(agentFavorites, IStandardResponseToId);
            // The whole library is searched and the result is narrowed to favorites afterwards.
            IStandardResponse[] searchResult = contactServiceESDK.SearchSRLs(channel, queryString, 100);

            // Now create an empty ArrayList that will contain the response contained by both search result and agent favorites
            ArrayList intersectionSearchResultAgentFavorites = new ArrayList();
            foreach (IStandardResponse response in searchResult)
            {
                // Match is by response id with a linear scan; example: favorites [A, B] and search
                // result [B, C, A] give [B, A], in search order.
                if (System.Array.IndexOf(agentFavoritesIDSet, response.Id) >= 0)
                {
                    intersectionSearchResultAgentFavorites.Add(response);
                }
            }

            // The ArrayList is converted to a typed array, so a search with no favorite among its
            // results gives an empty array, not null.
            return (IStandardResponse[])intersectionSearchResultAgentFavorites.ToArray(typeof(IStandardResponse));
        }

        // Convenience method to serve "Search in suggested list"
        public Dictionary<IStandardResponse, float> SearchStandardResponsesInList(string queryString, Dictionary<IStandardResponse, float> initialResponses)
        {
            // Allocated before the guards, which return null rather than this empty dictionary.
            Dictionary<IStandardResponse, float> searchResult = new Dictionary<IStandardResponse, float>();
 
            if (null == contactServiceESDK)
            {
                return null;
            }

            // A null or empty suggestion list returns null without searching.
            if (initialResponses == null || initialResponses.Count == 0)
            {
                log.Info("SearchStandardResponsesInList : no Suggested Responses!");
                return null;
            }

            // Parallel arrays: the id at index i and the fitness at index i come from the same
            // suggested response.
            string[] initialResponsesIDSet = new string[initialResponses.Count];
            float[] initialResponsesFitnessSet = new float[initialResponses.Count];

            int i = 0;
            foreach (KeyValuePair<IStandardResponse, float> response in initialResponses)
            {
                initialResponsesIDSet[i] = response.Key.Id;
                // The post-increment stores the fitness at the same index as the id just written,
                // then advances i.
                initialResponsesFitnessSet[i++] = response.Value;
            }

            IStandardResponse[] tmpSearchResponse = contactServiceESDK.SearchSRLs(channel, queryString, 100);

            foreach (IStandardResponse response in tmpSearchResponse)
            {
                // i is reused as the match index; -1 means the search result is not among the
                // suggestions.
                i = System.Array.IndexOf(initialResponsesIDSet, response.Id);
                if (i >= 0)
                {
                    // Example: suggestions {R1: 0.8, R2: 0.5} and a search returning R2 and R3
                    // give {R2: 0.5}; keys are the search result objects, values the suggested
                    // fitness.
                    searchResult.Add(response, initialResponsesFitnessSet[i]);
                }
            }

            return searchResult;
        }



        // Convenience method to serve "Search in suggested list"
        public IStandardResponse[] SearchStandardResponsesInList(string queryString, IStandardResponse[] initialResponses)
        {
            if (null == contactServiceESDK)
            {
                return null;
            }

            if (initialResponses == null || initialResponses.Length == 0)
            {
                log.Info("SearchStandardResponsesInList : no Suggested Responses!");
                return null;
            }

            // lets create and array of Responses IDs contained in the suggested list
            string[] initialResponsesIDSet = System.Array.ConvertAll<IStandardResponse, string>(initialResponses, IStandardResponseToId);
            IStandardResponse[] tmpSearchResponse = contactServiceESDK.SearchSRLs(channel, queryString, 100);

            // Now create an empty ArrayList that will contain the response contained by both search result and suggested list
            ArrayList intersectionSearchResultInitialResponse = new ArrayList();
            // Keeps search results whose id appears among the suggestions, in the order the search
            // returned them.
            foreach (IStandardResponse response in tmpSearchResponse)
            {
                if (System.Array.IndexOf(initialResponsesIDSet, response.Id) >= 0)
                {
                    intersectionSearchResultInitialResponse.Add(response);
                }
            }

            return (IStandardResponse[])intersectionSearchResultInitialResponse.ToArray(typeof(IStandardResponse));
        }
         

        // Convenience method to serve "Set as favorite"
        public bool AddStandardResponseToAgentFavorites(string responseId)
        {
            if (null == contactServiceESDK)
            {
                return false;
            }

            // True is returned once the call comes back; no result from the service is inspected.
            contactServiceESDK.AddAgentStdRespFavorite(channel, agent.ConfPerson.DBID, responseId);

            log.Debug("AddStandardResponseToAgentFavorites : Response added to Agent's favorites");
            
            return true;
        }

        // Convenience method to serve "Remove from favorites"
        public bool RemoveStandardResponseFromAgentFavorites(string responseId)
        {
            if (null == contactServiceESDK)
            {
                return false;
            }

            // Same pattern as adding: the removal is sent and true is returned without checking an
            // outcome.
            contactServiceESDK.DeleteAgentStdRespFavorite(channel, agent.ConfPerson.DBID, responseId);

            log.Debug("RemoveStandardResponseFromAgentFavorites : Response removed from Agent's favorites");

            return true;
        }




        // Convenience method to serve "Insert response"
        /*
         Preconditions:
         *  1. Subject and body fields should be preformated with fieldCodeStart and fieldCodeEnd tags
        */
        public Dictionary<string, object> RenderStandardResponseFieldsCodes(IStandardResponse response, Enterprise.Model.Interaction.IInteraction eSdkInteraction, Enterprise.Agent.IAgent eSdkAgent)
        {
            // Renders the subject, body and structured body of a response through the UCS
            // field-code renderer and returns them with the response's name and id; the E-SDK
            // service is required.
            if (null == contactServiceESDK)
            {
                return null;
            }

            string subjectToRender = response.Subject;
            // An empty subject falls back to the response name, so the rendered subject is never
            // empty just because Subject is empty.
            if (string.IsNullOrEmpty(subjectToRender))
            {
                subjectToRender = response.Name; 
            }

            // Null inputs are turned into "" so the renderer is never given null text.
            if (subjectToRender == null) subjectToRender = "";

            string textToRender = response.Body;
            if (textToRender == null) textToRender = "";
            string structuredTextToRender = response.StructuredBody;
            if (structuredTextToRender == null) structuredTextToRender = "";

            // Custom field codes from the core options are passed to each of the three render
            // calls.
            KeyValueCollection customFieldCodes = CoreOptions.Default.CustomFieldCodes;

            string renderedSubject = "";
            if (subjectToRender != null)
            {
                // Rendering happens only when an interaction or an agent is supplied; with both
                // null all three rendered strings stay "", but name and id are still returned.
                if (eSdkInteraction != null || eSdkAgent != null)
                {
                    renderedSubject = contactServiceESDK.RenderFieldCodes(channel, subjectToRender, eSdkInteraction, eSdkAgent, customFieldCodes);
                }
            }

            string renderedText = "";
            if (textToRender != null)
            {
                if (eSdkInteraction != null || eSdkAgent != null)
                {
                    renderedText = contactServiceESDK.RenderFieldCodes(channel, textToRender, eSdkInteraction, eSdkAgent, customFieldCodes);
                }
            }

            string renderedStructuredText = "";
            if (structuredTextToRender != null)
            {
                if (eSdkInteraction != null || eSdkAgent != null)
                {
                    renderedStructuredText = contactServiceESDK.RenderFieldCodes(channel, structuredTextToRender, eSdkInteraction, eSdkAgent, customFieldCodes);
                }
            }

            log.Debug("RenderStandardResponseFieldsCodes : contactService.RenderFieldCodes() returns (subject or name) : " + renderedSubject);
            log.Debug("RenderStandardResponseFieldsCodes : contactService.RenderFieldCodes() returns (body) : " + renderedText);
            log.Debug("RenderStandardResponseFieldsCodes : contactService.RenderFieldCodes() returns (structuredBody) : " + renderedStructuredText);

            // Callers read these exact keys, including the spelling "StandardResponceName" and
            // "StandardResponceId", so renaming them changes what consumers find.
            return new Dictionary<string, object> {{"subject", renderedSubject},
                                                    { "text", renderedText },
                                                    { "structuredText", renderedStructuredText },
                                                    { "StandardResponceName", response.Name },  // to log SRL inserted in interactions
                                                    { "StandardResponceId", response.Id }};    // to log SRL inserted in interactions
        }


        // Overloaded method to serve "Insert response"
        /*
         Preconditions:
         *  1. Subject and body fields should be preformated with fieldCodeStart and fieldCodeEnd tags
        */
        public Dictionary<string, object> GetStandardResponseParametersToInsert(string responseId, Enterprise.Model.Interaction.IInteraction eSdkInteraction, Enterprise.Agent.IAgent eSdkAgent, string downloadDirectoryPath)
        {
            if (null == contactServiceESDK)
            {
                return null;
            }

            // Resolves the id first; an unknown id is logged as an error and gives null before any
            // rendering.
            IStandardResponse response = GetStandardResponse(responseId);
            if (response == null)
            {
                log.Error("GetStandardResponseParametersToInsert : Response with id = "+responseId+" not found!");
                return null;
            }

            // The download directory is passed on unchanged to the overload taking the response
            // object.
            return GetStandardResponseParametersToInsert(response, eSdkInteraction, eSdkAgent, downloadDirectoryPath);
        }


        // Overloaded method to serve "Insert response"
        /*
         Preconditions:
         *  1. Subject and body fields should be preformated with fieldCodeStart and fieldCodeEnd tags
        */
        public Dictionary<string, object> GetStandardResponseParametersToInsert(IStandardResponse response, Enterprise.Model.Interaction.IInteraction eSdkInteraction, Enterprise.Agent.IAgent eSdkAgent, string downloadDirectoryPath)
        {
            // Does not check the E-SDK service itself; when it is missing
            // RenderStandardResponseFieldsCodes returns null and the warning below is logged
            // instead of adding attachments.
            if (response == null)
            {
                log.Error("GetStandardResponseParametersToInsert : Response is null!");
                return null;
            }

            Dictionary<string,object> standardResponseParameters = RenderStandardResponseFieldsCodes(response, eSdkInteraction, eSdkAgent);

            if (response.HasAttachments == true)
            {
                // Sized to the full attachment count; null attachments are skipped, so example
                // attachments [a0, null, a2] give [a0, a2, null], with empty slots left at the
                // end.
                Dictionary<string, object>[] attachments = new Dictionary<string, object>[response.Attachments.Length];
                int i = 0;
                foreach (IAttachment attachment in response.Attachments)
                {
                    if (attachment != null)
                    {
                        // Each attachment becomes a dictionary with "id", "name", "mime-type",
                        // "description" and "size", the size formatted as a string.
                        Dictionary<string, object> attachmentParameters = new Dictionary<string, object> { { "id", attachment.Id },
                                                                                         { "name", attachment.Name },
                                                                                         { "mime-type", attachment.MimeType },
                                                                                         { "description", attachment.Description },
                                                                                         { "size", attachment.Size.ToString()}                                                               
                                                                                        };
                        attachments[i] = attachmentParameters;
                        ++i;
                    }
                }

                if (standardResponseParameters != null)
                {
                    // The "attachments" key exists only when HasAttachments is true; callers must
                    // treat its absence as no attachments.
                    standardResponseParameters.Add("attachments", attachments);
                }
                else
                {
                    log.Warn("standardResponseParameters is null: could not add attachments.");
                }
            }

            return standardResponseParameters;
        }



        // Convenience method to serve "Insert response"
        /*
         Preconditions:
         *  1. Subject and body fields should be preformated with fieldCodeStart and fieldCodeEnd tags
        */
        public Dictionary<string, object> GetStandardResponseParametersToInsert(IStandardResponse response)
        {
            // Returns the raw, unrendered texts, so callers that render later can use this
            // overload instead of RenderStandardResponseFieldsCodes.
            if (null == contactServiceESDK)
            {
                return null;
            }

            if (response == null)
            {
                log.Error("GetStandardResponseParameters : Response is null!");
                return null;
            }

            // Unlike the rendering path, an empty subject does not fall back to the response name;
            // null just becomes "".
            string subjectToRender = response.Subject;
            if (subjectToRender == null) subjectToRender = "";

            string textToRender = response.Body;
            if (textToRender == null) textToRender = "";
            string structuredTextToRender = response.StructuredBody;
            if (structuredTextToRender == null) structuredTextToRender = "";

            log.Debug("GetStandardResponseParameters : subjectToRender = " + subjectToRender);
            log.Debug("GetStandardResponseParameters : textToRender = " + textToRender);
            log.Debug("GetStandardResponseParameters : structuredTextToRender = " + structuredTextToRender);


            // Keys here differ from the rendered form: "subjectToRender", "textToRender" and
            // "structuredTextToRender" hold raw text, alongside the same name and id keys.
            Dictionary<string,object> standardResponseParameters = new Dictionary<string, object> {{ "StandardResponceName", response.Name },
                                                                                   { "StandardResponceId", response.Id },
                                                                                   { "subjectToRender", subjectToRender},
                                                                                   { "textToRender", textToRender},
                                                                                   { "structuredTextToRender", structuredTextToRender}
                                                                                    };
            // Fill attachments
            if (response.HasAttachments == true)
            {
                // Same packing as the other overload: skipped null attachments leave null slots at
                // the end of the array.
                Dictionary<string, object>[] attachments = new Dictionary<string, object>[response.Attachments.Length];
                int i = 0;
                foreach (IAttachment attachment in response.Attachments)
                {
                    if (attachment != null)
                    {
                        Dictionary<string, object> attachmentParameters = new Dictionary<string, object> { { "id", attachment.Id },
                                                                                         { "name", attachment.Name },
                                                                                         { "mime-type", attachment.MimeType },
                                                                                         { "description", attachment.Description },
                                                                                         { "size", attachment.Size.ToString()}                                                               
                                                                                        };
                        attachments[i] = attachmentParameters;
                        ++i;
                    }
                }

                standardResponseParameters.Add("attachments", attachments);
            }

            return standardResponseParameters;
        }

        #endregion

        #region ucs events

        void ucsConnectionSrl_Opened(object sender, System.EventArgs e)
        {
            // Connection status, view events and alerts are handled here only when the Contact
            // module is not loaded; the preload check below runs in every case.
            if (!IsContactModuleLoaded)
            {
                // Index properties are requested on every open; the lock and flag inside
                // InitializeIndexProperties keep repeats from querying twice.
                InitializeIndexProperties();
     
                // Repeated Opened events while already Connection_OK publish nothing.
                if (cnxStatus != ConnectionStatus.Connection_OK)
                {
                    log.InfoFormat("UCS connection opened " + sender + e);

                    // Notifies views that the UCS connection is up, with true as the action's only
                    // parameter; the Closed handler sends the same action with false.
                    aggregator.GetEvent<Modules.Windows.Event.GenericViewEvent>()
                                .Publish(new Modules.Windows.Event.GenericEvent()
                                {
                                    SourceId = "StandardResponseHandling",
                                    Target = null,
                                    Context = null,
                                    TargetId = null,
                                    Action =
                                new[]
                                            {
                                                new Modules.Windows.Event.GenericAction()
                                                {
                                                     Action = "UCSConnection", Parameters = new object[] { true }
                                                }
                                            }
                                }
                    );

                    // If the connection was previously out of order, then trigger a "back in service"
                    if (cnxStatus != ConnectionStatus.NotInitialized)
                    {

                        // Only a reopen after an earlier state gives this alert; example:
                        // NotInitialized to OK is silent, while NOK to OK raises
                        // "StandardResponse.UCSBackInService".
                        Torravan.Desktop.Infrastructure.Events.AlertEvent alert = container.Resolve<IEventAggregator>()
                            .GetEvent<Torravan.Desktop.Infrastructure.Events.AlertEvent>();
                        alert.Publish(new Torravan.Desktop.Infrastructure.Events.AlertWarning(
                            Torravan.Desktop.Infrastructure.Events.AlertSection.Public)
                        {
                            Id = "StandardResponse.UCSBackInService",
                            Target = "Text",
                            Parameters = new object[] { ucsAppName }
                        });
                    }

                    // Set last, after the checks above that depend on the previous status.
                    cnxStatus = ConnectionStatus.Connection_OK;
                }
            }
            // Start preloading categories
            if (!bPreloadCategoriesDone && !bPreloadCategoriesInProgress)
            {
                // A preload that failed or found the channel closed is retried when the channel
                // opens.
                StartThreadPreloadCategories();
            }
        }

        void ucsConnectionSrl_Closed(object sender, System.EventArgs e)
        {
            if (!IsContactModuleLoaded)
            {
                try
                {

                    // Event and alert are sent once per transition into Connection_NOK; further
                    // Closed events only repeat the resets below.
                    if (cnxStatus != ConnectionStatus.Connection_NOK)
                    {
                        cnxStatus = ConnectionStatus.Connection_NOK;
                        log.InfoFormat("UCS connection closed " + sender + e);

                        aggregator.GetEvent<Modules.Windows.Event.GenericViewEvent>()
                                    .Publish(new Modules.Windows.Event.GenericEvent()
                                    {
                                        SourceId = "StandardResponseHandling",
                                        Target = null,
                                        Context = null,
                                        TargetId = null,
                                        Action =
                                    new[]
                                            {
                                                new Modules.Windows.Event.GenericAction()
                                                {
                                                     // Same view action as the Opened handler, with false
                                                     // as its parameter.
                                                     Action = "UCSConnection", Parameters = new object[] { false }
                                                }
                                            }
                                    }
                        );

                        Torravan.Desktop.Infrastructure.Events.AlertEvent alert = container.Resolve<IEventAggregator>()
                          .GetEvent<Torravan.Desktop.Infrastructure.Events.AlertEvent>();
                        // Out-of-service alert naming the UCS application, raised once per
                        // transition.
                        alert.Publish(new Torravan.Desktop.Infrastructure.Events.AlertWarning(
                            Torravan.Desktop.Infrastructure.Events.AlertSection.Public)
                        {
                            Id = "StandardResponse.UCSOutOfService",
                            Target = "Text",
                            Parameters = new object[] { ucsAppName }
                        });
                    }

                    //
                    // Always call
                    //

                    if (contactServiceIW != null)
                    {
                        // The index state is set to Unknown on every close, so stale Enabled or
                        // Disabled values are not kept across a reconnect.
                        contactServiceIW.IndexSRLProperty = IndexPropertyValue.Unknown;
                    }

                    // Clearing the flag lets InitializeIndexProperties query index properties
                    // again on the next open.
                    bInitializeIndexPropertiesDone = false;
                }
                catch (Exception exp)
                {
                    // Any failure while publishing or resetting is logged and not passed back to
                    // the channel.
                    log.Error("ucsConnection_Closed Exception", exp);
                }
            }
        }

        void ucsConnectionSrl_Error(object sender, System.EventArgs e)
        {
            // An error raises an alert only while the status is Connection_OK and does not change
            // cnxStatus; the Closed handler does that.
            if (!IsContactModuleLoaded && cnxStatus == ConnectionStatus.Connection_OK)
            {
                log.InfoFormat("UCS connection error " + sender + e);

                Torravan.Desktop.Infrastructure.Events.AlertEvent alert = container.Resolve<IEventAggregator>()
                                                                        .GetEvent<Torravan.Desktop.Infrastructure.Events.AlertEvent>();
                alert.Publish(new Torravan.Desktop.Infrastructure.Events.AlertWarning(
                    Torravan.Desktop.Infrastructure.Events.AlertSection.Public)
                {
                        Id = "StandardResponse.UCSConnectionError",
                        Target = "Text",
                        Parameters = new object[] { ucsAppName }
                });
            }
        }


        /// <param name="tenantId">tenant whose SRL was updated</param>
        public void SRLUpdateEventReceived(int tenantId)
        {
            // Subscribed to the E-SDK contact service's OnSRLUpdate event in the constructor; the
            // handler writes a debug line.
            log.Debug("SRLUpdateEventReceived() !!");
        }
        #endregion


        #region Private and Protected methods and attributes
        /// <summary>
        /// Converter for Array.ConvertAll in the search helpers; a null response maps to "" so a
        /// null entry cannot throw.
        /// </summary>
        protected static string IStandardResponseToId(IStandardResponse response)
        {
            if (response != null)
            {
                return response.Id;
            }

            return "";
        }

        /// <summary>
        /// Same mapping for dictionary entries, keyed on the response; a null key gives "".
        /// </summary>
        protected static string IStandardResponseDictToId(KeyValuePair<IStandardResponse, float> response)
        {
            if (response.Key != null)
            {
               IStandardResponse resp = response.Key;
               return resp.Id;
            }

            return "";
        }

        /// <summary>
        /// Generate a thread that will preload the categories through GetAllCategories
        /// </summary>
        protected void StartThreadPreloadCategories()
        {
            // Once categories are loaded no thread is created.
            if (bPreloadCategoriesDone)
            {
                return;
            }

            log.Debug("StartThreadPreloadCategories()...");
            // PreloadCategories runs off the caller's thread, so ConnectToUCS and the Opened
            // handler return without waiting for the server.
            Thread threadPreload = new Thread(PreloadCategories);
            // A background thread does not keep the process alive at shutdown.
            threadPreload.IsBackground = true;
            threadPreload.Priority = ThreadPriority.Lowest;
            threadPreload.Start();
        }

        /// <summary>
        /// Preloading of categories
        /// </summary>
        protected void PreloadCategories()
        {
            log.Debug("PreloadCategories()... BEGIN...");

            // Set inside the new thread, so ConnectToUCS and the Opened handler see it only once
            // the thread has started running.
            bPreloadCategoriesInProgress = true;

            // The returned array is not used; the call is made for bPreloadCategoriesDone and for
            // whatever the E-SDK service keeps in its caches.
            GetAllCategories();

            log.Debug("PreloadCategories()... Categories loaded...");

            //
            // When the cache are initialized, we can set the interval at which they will be refreshed again
            //
            if (contactServiceESDK != null)
            {
                // Each cache of the E-SDK contact service gets its refresh interval only after
                // this first load.
                foreach (Torravan.Enterprise.Services.Contact.IContactCache intCache in contactServiceESDK.Caches.Values)
                {
                    // CheckUpdateInterval is read from the options at this moment and converted to
                    // double.
                    intCache.CacheRefreshInterval = (double)StandardResponseOptions.Default.CheckUpdateInterval; // Value can be updated at runtime...
                }
            }

            log.Debug("PreloadCategories()... END!");
        }        

        /// <summary>
        /// Add standard response usage for one standard response with one interactionId
        /// 1. get UCS version
        /// 2. compare it with Version(8,1)
        /// 3. if it is 8.1 or later, add the usage
        /// </summary>
        /// <param name="agentId">set the real agent id</param>
        /// <param name="standardResponseId">already known</param>
        /// <param name="interactionId">set the real interaction id</param>
        /// <param name="responseType">only 3 values possible (0, 1, 2)</param>
        public void AddStdResponseUsage(int agentId, string standardResponseId, string interactionId, Torravan.Platform.Contacts.Protocols.ContactServer.ResponseType responseType)
        {
            // Usage is recorded only when the IW service reports a UCS version of 8.1 or later;
            // older servers get a warning instead.
            IContactService contactService = GetContactServiceIW();
            Version ucsVersion = contactService.GetVersion();
            Version ucsBuild81 = new Version(8, 1);
            // Version.CompareTo treats missing parts as lower, so 8.0.5 is below 8.1 and only
            // warns, while 8.1, 8.1.0 and 8.2 all record usage.
            if (ucsVersion.CompareTo(ucsBuild81) >= 0)
            {
                // Goes through the E-SDK service on the current channel even though the version
                // came from the IW service.
                contactServiceESDK.AddStdRespUsage(channel, agentId, standardResponseId, interactionId, responseType);
            }
            else
            {
                log.WarnFormat("AddStdResponseUsage: cannot add Standard Response usage feedback as connected UCS version ({0}) is earlier than 8.1.", ucsVersion.ToString());
            }
        }
 

        /// <summary>
        /// Initialization of index properties done in a separated thread
        /// </summary>
        protected void InitializeIndexProperties()
        {
            // The query runs on a new thread, left as a foreground thread, so the channel's Opened
            // handler or ConnectToUCS does not wait on the server.
            Thread threadInitializeIndexProperties = new Thread(
                () =>
                {
                    try
                    {
                        // The lock and the done flag together allow one BeginGetIndexProperties
                        // per connection; the Closed handler clears the flag for the next one.
                        lock (iLockIndexProperties)
                        {
                            if (!bInitializeIndexPropertiesDone && ucsProtocol != null)
                            {
                                // HandleIndexProperties is the completion callback and reads the
                                // result through EndGetIndexProperties.
                                contactServiceESDK.BeginGetIndexProperties(channel, HandleIndexProperties);
                                // The flag is set only after Begin returns; if Begin throws the
                                // flag stays false and a later open tries again.
                                bInitializeIndexPropertiesDone = true;
                            }
                        }
                    }
                    catch (Exception exp)
                    {
                        // A failure leaves the index state unchanged and is only logged.
                        log.Error("[SRL] InitializeIndexProperties, index is not available, Exception", exp);
                    }
                }
                );
            threadInitializeIndexProperties.Start();
        }

        /// <summary>
        /// Handle Standard Response index  properties
        /// </summary>
        /// <param name="asyncResult">asynchronous status</param>
        protected void HandleIndexProperties(IAsyncResult asyncResult)
        {
            try
            {
                // A result is handled only once ConnectToUCS has set ucsProtocol.
                if (ucsProtocol != null)
                {
                    Platform.Contacts.Protocols.ContactServer.IndexData[] indexDatas = contactServiceESDK.EndGetIndexProperties(asyncResult);
                    if (indexDatas != null)
                    {
                        // IsIndexSrlEnabled is cleared first and set again only when an index
                        // named "srl" is listed.
                        GetContactServiceIW().IsIndexSrlEnabled = false;

                        foreach (Platform.Contacts.Protocols.ContactServer.IndexData data in indexDatas)
                        {
                            // Case-insensitive compare: "SRL", "Srl" and "srl" all count.
                            if (String.Compare(data.IndexName, "srl", true) == 0)
                            {
                                GetContactServiceIW().IsIndexSrlEnabled = true;
                                GetContactServiceIW().IndexSRLProperty = IndexPropertyValue.Enabled;
                                break;
                            }
                        }

                        // IndexSRLProperty becomes Disabled unless it already reads Enabled,
                        // either from the loop above or from before this call.
                        if (GetContactServiceIW().IndexSRLProperty != IndexPropertyValue.Enabled)
                        {
                            GetContactServiceIW().IndexSRLProperty = IndexPropertyValue.Disabled;
                        }
                    }
                    else
                    {
                        // A null index list is treated as no SRL index.
                        GetContactServiceIW().IndexSRLProperty = IndexPropertyValue.Disabled;
                    }
                }
            }
            catch (Exception exp)
            {
                // Exceptions here would otherwise surface on the callback's thread, so they are
                // logged instead.
                log.Error("[SRL] HandleIndexProperties, index is not available, Exception", exp);
            }
        }

        private void RefreshIndexMessage()
        {
            // Disabled marks the index as unavailable and raises a warning alert unless the core
            // options suppress it; Unknown raises nothing.
            if (IndexPropertyValue.Disabled == UCSIndexSrl)
            {
                // Remembered so that a later switch to Enabled can announce that the index is
                // available.
                UCSIndexSrlAvailable = false;

                if (!Core.CoreOptions.Default.SuppressIndexAlert)
                {
                    Torravan.Desktop.Infrastructure.Events.AlertEvent alert = container.Resolve<IEventAggregator>()
                        .GetEvent<Torravan.Desktop.Infrastructure.Events.AlertEvent>();
                    alert.Publish(new Torravan.Desktop.Infrastructure.Events.AlertWarning(
                        Torravan.Desktop.Infrastructure.Events.AlertSection.Public)
                    {
                        Id = "StandardResponse.UCSNoSrlIndex",
                        Target = "Text",
                        Parameters = new object[] { ucsAppName }
                    });
                }
            }
            else  if (IndexPropertyValue.Enabled == UCSIndexSrl && !UCSIndexSrlAvailable)
            {
             
                    // Information alert raised when the index reads Enabled after an earlier
                    // Disabled; it does not depend on SuppressIndexAlert.
                    Torravan.Desktop.Infrastructure.Events.AlertEvent alert = container.Resolve<IEventAggregator>()
                        .GetEvent<Torravan.Desktop.Infrastructure.Events.AlertEvent>();
                    alert.Publish(new Torravan.Desktop.Infrastructure.Events.AlertInformation(
                        Torravan.Desktop.Infrastructure.Events.AlertSection.Public)
                    {
                        Id = "StandardResponse.UCSSrlIndexAvailable",
                        Target = "Text"
                    });
            
            }
        }

        private void contactServiceIW_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Other property changes on the IW contact service are ignored.
            if ("IndexSRLProperty" == e.PropertyName)
            {
                RefreshIndexMessage();
            }
        }

        #endregion
    }
}
