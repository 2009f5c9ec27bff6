/*
 * Builds the list of sender addresses offered for a new email, either from the POP client sections
 * of email servers linked to the interaction server, or from the enabled values of a business
 * attribute named by the "email.from-addresses" option. The result object is resolved from the
 * Unity container, filled, sorted and given an error code that records how far the lookup got
 * before it stopped. The result for the default option value is kept in a field and returned on
 * later calls. Results for any other value are rebuilt on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Desktop.Infrastructure;
using Microsoft.Practices.Unity;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.Queries;
using Torravan.Desktop.Modules.Core.DisplayFormat;
using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
using Torravan.Platform.Commons.Collections;
using Torravan.Desktop.Modules.Contacts.GraphicContact;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Contacts.Protocols.ContactServer;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Email.FromAddress
{
    /// <summary>
    /// Management of the list of email addresses.
    /// </summary>
    class EmailFromAddressManager : IEmailFromAddressManager
    {
        const string SECTION_POP_CLIENT_PREFIX                  = "pop-client";
        const string SECTION_POP_CLIENT_OPTION_ADDRESS          = "address";
        const string SECTION_POP_CLIENT_OPTION_MAILBOX          = "mailbox";
       
        const string SECTION_EMAIL_PROCESSING                   = "email-processing";
        const string SECTION_EMAIL_PROCESSING_OPTION_DEFAULT_DOMAIN = "default-domain";
        const string SECTION_EMAIL_PROCESSING_OPTION_EXTERNAL_RESOURCE = "ext-resource-incoming-address";

        #region properties and fields

        /// <summary>
        /// Resolves the response and address objects. Every new response and every entry in its
        /// list comes from this container.
        /// </summary>
        protected readonly IUnityContainer container = null;
        /// <summary>
        /// Source of the working tenant, the Interaction Server connection and the Config Server
        /// queries used to build the list.
        /// </summary>
        protected Torravan.Desktop.Modules.Core.SDK.Configurations.IConfigurationService configurationService = null;
        protected ILogger log = null;
        /// <summary>
        /// Cached response for the default option value. It stays null until a default-value build
        /// is stored, and is then returned as-is until it is replaced.
        /// </summary>
        IEmailFromAddressResponse emailFromAddressResponse = null;
        #endregion
        #region constructor and methods

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="container">The new unity container of the model.</param>
        /// <param name="configurationService">The ConfigurationServices of the OpenMedia model.</param>
        /// <param name="log">The logger of the OpenMedia model.</param>
        public EmailFromAddressManager(IUnityContainer container, IConfigurationService configurationService, ILogger log)
        {
            // Later calls log through a child logger named for this class. The constructor's own
            // debug line goes to the logger that was passed in.
            this.log = log.CreateChildLogger("EmailFromAddressManager");


            this.container = container;
            this.configurationService = configurationService;
            if (log.IsDebugEnabled)
                log.Debug("EmailFromAddressManager()");
        }

        /// <summary>
        /// Retrieve the list of available email addresses.
        /// </summary>
        /// <returns>The response (IEmailFromAddressResponse). List of email addresses and a Default value (email or business attribute Value or send empty email).</returns>
        public IEmailFromAddressResponse GetEmailAddresses()
        {
            // A null options object makes the overload use the default option value, so this call
            // takes the cached path.
            return GetEmailAddresses(null);
        }

        /// <summary>
        /// Retrieve the list of available email addresses.
        /// </summary>
        /// <param name="openMediaOptionsRef">The new OpenMedia options.</param>
        /// <returns>The response (IEmailFromAddressResponse). List of email addresses and a Default value (email or business attribute Value or send empty email).</returns>
        public IEmailFromAddressResponse GetEmailAddresses(OpenMediaOptions openMediaOptionsRef)
        {
            // optimize network access, the GetEmailAddresses function is call for every new email interaction
            string optionValue = OpenMediaOptions.Default.EmailFromAddresses;
            // Explicit options override the default value. If their value equals the default, the
            // cache is still used.
            if (openMediaOptionsRef != null)
                optionValue = openMediaOptionsRef.EmailFromAddresses;

            bool isFunctionParamEmailFromAddressesOptionValueIsSameAsDefaultOptionsNewOne = false;
            IEmailFromAddressResponse localEmailFromAddressResponse = null;
            // The cache is keyed only on equality with the default value. For example, options
            // whose EmailFromAddresses equals the default are served from the cached response, if
            // one exists.
            if (optionValue == OpenMediaOptions.Default.EmailFromAddresses)
            {
                localEmailFromAddressResponse = this.emailFromAddressResponse;
                isFunctionParamEmailFromAddressesOptionValueIsSameAsDefaultOptionsNewOne = true;
            }
            // These branches only log which case applies. They do not change the result.
            if (isFunctionParamEmailFromAddressesOptionValueIsSameAsDefaultOptionsNewOne)
            {
                if (localEmailFromAddressResponse == null)
                {
                    log.DebugFormat("GetEmailAddresses... EmailFromAddresses option value of the function param is same as the default options and emailFromAddressResponse == null...");
                }
                else
                {
                    log.DebugFormat("GetEmailAddresses... EmailFromAddresses option value of the function param is same as the default options but emailFromAddressResponse != null...");
                }
            }
            else
            {
                log.DebugFormat("GetEmailAddresses... EmailFromAddresses option value of the function param is NOT same as the default options...");
            }

            // Builds a fresh response when there is no cached one, or when a non-default value is
            // used. It starts with ConfigServerNoConnected and an empty list. The list is attached
            // before it is filled, so later additions appear in the response.
            if (localEmailFromAddressResponse == null)
            {
                localEmailFromAddressResponse = container.Resolve<IEmailFromAddressResponse>();
                localEmailFromAddressResponse.ErrorCode = EmailFromAddressResponseError.ConfigServerNoConnected;
                List<IEmailFromAddress> list = new List<IEmailFromAddress>();
                localEmailFromAddressResponse.EmailAddresses = list;

                if (log.IsDebugEnabled) log.DebugFormat("the value of option {0} is {1}", "email.from-addresses", optionValue);

                // The literal "$EMAILSERVER$" selects the email server source. Any other value is
                // treated as a business attribute name further down.
                if ("$EMAILSERVER$".CompareTo(optionValue) == 0)
                {
                    // read options of accounts in the email server: get the e-mail address corresponding to POP clients
                    CfgApplication app = null;
                    try
                    {
                        // The tenant is read first so that only email servers serving this tenant
                        // contribute addresses.
                        int tenantDbid = configurationService.WorkingTenant;
                        // The Interaction Server's configuration application is reached through
                        // its available connection. With no connection, app stays null and the
                        // list stays empty.
                        Torravan.Desktop.Modules.Core.SDK.Configurations.Cluster.IConnectionDefinition inxServerConnDef = configurationService.GetAvailableConnection(CfgAppType.CFGInteractionServer);
                        if (inxServerConnDef != null)
                        {
                            if (log.IsDebugEnabled) log.DebugFormat("[EmailFromAddressManager] Get InxServer from {0}", inxServerConnDef);
                            app = inxServerConnDef.ReferenceApplication;
                        }
                        if (app != null)
                        {
                            // Walks the applications listed as connections of the Interaction
                            // Server and keeps those of email server type that include the working
                            // tenant.
                            foreach (CfgConnInfo connInfo in app.AppServers)
                            {
                                //Get only for the current tenant...
                                CfgApplication inxSrv = connInfo.AppServer;
                                if (inxSrv != null)
                                {
                                    CfgAppType? inxSrvType = inxSrv.Type;
                                    if (inxSrvType == CfgAppType.CFGEmailServer && inxSrvType != null
                                        && UtilsMediaOpenMedia.ContainsTenant(inxSrv.Tenants, tenantDbid))
                                    {
                                        KeyValueCollection emailProcessingSectionKeyValueCollection = null;
                                        // Reads the default-domain and external-resource options
                                        // of the "email-processing" section when they are present.
                                        // Their values are not stored.
                                        if (inxSrv.Options.ContainsKey(SECTION_EMAIL_PROCESSING))
                                        {
                                            emailProcessingSectionKeyValueCollection = inxSrv.Options.GetAsKeyValueCollection(SECTION_EMAIL_PROCESSING);
                                            if (emailProcessingSectionKeyValueCollection != null)
                                            {
                                                if (emailProcessingSectionKeyValueCollection.ContainsKey(SECTION_EMAIL_PROCESSING_OPTION_DEFAULT_DOMAIN))
                                                {
                                                    emailProcessingSectionKeyValueCollection.GetAsString(SECTION_EMAIL_PROCESSING_OPTION_DEFAULT_DOMAIN);
                                                }
                                                if (emailProcessingSectionKeyValueCollection.ContainsKey(SECTION_EMAIL_PROCESSING_OPTION_EXTERNAL_RESOURCE))
                                                {
                                                    emailProcessingSectionKeyValueCollection.GetAsString(SECTION_EMAIL_PROCESSING_OPTION_EXTERNAL_RESOURCE);
                                                }
                                            }
                                        }
                                        KeyValueCollection collection = null;
                                        string address = null;

                                        localEmailFromAddressResponse.EmailAddresses = list;
                                        // Every option section whose name starts with
                                        // "pop-client", such as "pop-client1", is read for its
                                        // "address" option.
                                        foreach (string sect in inxSrv.Options.Keys)
                                        {
                                            if (sect.StartsWith(SECTION_POP_CLIENT_PREFIX))
                                            {
                                                collection = inxSrv.Options.GetAsKeyValueCollection(sect);
                                                if (collection != null)
                                                {
                                                    if (collection.ContainsKey(SECTION_POP_CLIENT_OPTION_ADDRESS))
                                                    {
                                                        address = collection.GetAsString(SECTION_POP_CLIENT_OPTION_ADDRESS);
                                                    }

                                                    // A non-empty address becomes one entry whose
                                                    // display name and address are the same string.
                                                    if (!string.IsNullOrEmpty(address))
                                                    {
                                                        IEmailFromAddress emailFromAddress = container.Resolve<IEmailFromAddress>();
                                                        emailFromAddress.DisplayName = address;
                                                        emailFromAddress.EmailAddress = address;
                                                        list.Add(emailFromAddress);
                                                    }
                                                }
                                            }
                                        }

                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception is logged and stops the scan. Addresses collected before it
                        // are kept.
                        log.Error("Exception getting incoming addresses, ", ex);
                    }


                    // Whatever happened above, this branch ends with BusinessAttributeIsEmpty for
                    // an empty list, or No after sorting. It then caches the default-value result
                    // without checking the error code.
                    if (localEmailFromAddressResponse.EmailAddresses.Count == 0)
                        localEmailFromAddressResponse.ErrorCode = EmailFromAddressResponseError.BusinessAttributeIsEmpty;
                    else
                    {
                        list.Sort();
                        localEmailFromAddressResponse.ErrorCode = EmailFromAddressResponseError.No;
                    }
                    if (isFunctionParamEmailFromAddressesOptionValueIsSameAsDefaultOptionsNewOne)
                    {
                        this.emailFromAddressResponse = localEmailFromAddressResponse;
                    }
                    return localEmailFromAddressResponse;
                }
                // Any value other than "$EMAILSERVER$" is used as the name of a business attribute
                // (a CfgEnumerator) in the working tenant.
                string businessAttributeName = optionValue;
                try
                {
                    // The error code is moved forward before each step: OptionEmpty,
                    // BusinessAttributeNotFound, BusinessAttributeIsEmpty,
                    // BusinessAttributeValuesAreDisables, then No. An early stop or an exception
                    // therefore leaves the code naming the step that was reached. For example, an
                    // attribute with three disabled values ends as
                    // BusinessAttributeValuesAreDisables.
                    localEmailFromAddressResponse.ErrorCode = EmailFromAddressResponseError.OptionEmpty;
                    // A null or empty attribute name leaves OptionEmpty and an empty list.
                    if (!string.IsNullOrEmpty(businessAttributeName))
                    {
                        CfgEnumeratorQuery cfgEnumeratorQuery = new CfgEnumeratorQuery();
                        cfgEnumeratorQuery.TenantDbid = configurationService.WorkingTenant;
                        cfgEnumeratorQuery.Name = businessAttributeName;
                        localEmailFromAddressResponse.ErrorCode = EmailFromAddressResponseError.BusinessAttributeNotFound;
                        // A null result means no attribute with that name exists in the tenant, so
                        // the code stays BusinessAttributeNotFound.
                        CfgEnumerator cfgEnumerator = configurationService.RetrieveObject<CfgEnumerator>(cfgEnumeratorQuery);
                        if (cfgEnumerator != null)
                        {
                            CfgEnumeratorValueQuery cfgEnumeratorValueQuery = new CfgEnumeratorValueQuery();
                            cfgEnumeratorValueQuery.EnumeratorDbid = cfgEnumerator.DBID;
                            cfgEnumeratorValueQuery.TenantDbid = configurationService.WorkingTenant;
                            if (log.IsDebugEnabled) log.Debug("RetrieveMultipleObjects Begin CfgEnumeratorValue");
                            // Fetches every value of the attribute in the tenant. A collection
                            // with no values leaves BusinessAttributeIsEmpty.
                            ICollection<CfgEnumeratorValue> cfgEnumeratorValueCollection = configurationService.RetrieveMultipleObjects<CfgEnumeratorValue>(cfgEnumeratorValueQuery);
                            if (log.IsDebugEnabled) log.Debug("RetrieveMultipleObjects End CfgEnumeratorValue");
                            localEmailFromAddressResponse.ErrorCode = EmailFromAddressResponseError.BusinessAttributeIsEmpty;
                            if (cfgEnumeratorValueCollection.Count > 0)
                            {
                                IEmailFromAddress newEmailFromAddress = null;
                                IEmailFromAddress defaultEmailFromAddress = null;
                                localEmailFromAddressResponse.ErrorCode = EmailFromAddressResponseError.BusinessAttributeValuesAreDisables;
                                string displayName = "";
                                foreach (CfgEnumeratorValue value in cfgEnumeratorValueCollection)
                                {
                                    // Disabled values are skipped without logging.
                                    if (value.State == CfgObjectState.CFGEnabled)
                                    {
                                        //value is a string valid email address ?
                                        if (MediaInfo.IsStringValidEmailAddressCanIncludeDisplayName(value.Name))
                                        {
                                            // The first enabled value that is a valid address,
                                            // with or without a display name, switches the code to
                                            // No.
                                            localEmailFromAddressResponse.ErrorCode = EmailFromAddressResponseError.No;
                                            newEmailFromAddress = container.Resolve<IEmailFromAddress>();
                                            newEmailFromAddress.EmailAddress = value.Name;

                                            // The display text comes from the value's name,
                                            // display name, description, parent attribute and
                                            // annex user properties. The formatter is released as
                                            // soon as its string has been read.
                                            IFormattedCfgBusinessAttribute formattedCfgBusinessAttribute = container.Resolve<IFormattedCfgBusinessAttribute>();
                                            formattedCfgBusinessAttribute.Name = value.Name;
                                            formattedCfgBusinessAttribute.DisplayName = value.DisplayName;
                                            formattedCfgBusinessAttribute.Description = value.Description;
                                            formattedCfgBusinessAttribute.Parent = businessAttributeName;
                                            formattedCfgBusinessAttribute.AnnexValue = formattedCfgBusinessAttribute.GetAnnexValue(value.UserProperties);
                                            displayName = formattedCfgBusinessAttribute.FormattedString;
                                            formattedCfgBusinessAttribute.Release();

                                            // If formatting yields nothing, the raw value name is
                                            // shown.
                                            if (string.IsNullOrEmpty(displayName))
                                                displayName = value.Name;
                                            newEmailFromAddress.DisplayName = displayName;
                                            list.Add(newEmailFromAddress);

                                            // If several enabled, valid values are flagged as
                                            // default, each is marked IsDefault, and the last one
                                            // seen becomes the one whose index is reported.
                                            if (value.IsDefault == CfgFlag.CFGTrue)
                                            {
                                                defaultEmailFromAddress = newEmailFromAddress;
                                                newEmailFromAddress.IsDefault = true;
                                            }
                                        }
                                        else
                                        {
                                            // A value that is enabled but not a valid address is
                                            // only logged and is left out of the list.
                                            log.Warn("Business Attribut Value " + value.Name + " is not a valid email address, don't add it to From Addresses list");
                                        }
                                    }
                                }
                                // Sorting happens before the lookup, so DefaultIndex gives the
                                // position in the sorted list. With no default value, DefaultIndex
                                // is left as the resolved object had it.
                                list.Sort();
                                if (defaultEmailFromAddress != null)
                                    localEmailFromAddressResponse.DefaultIndex = list.IndexOf(defaultEmailFromAddress);
                            }
                        }
                    }
                }
                catch (ProtocolException ex)
                {
                    // A protocol failure while talking to Config Server is reported as
                    // ConfigServerNoConnected. This is the one code the caching check below
                    // excludes.
                    localEmailFromAddressResponse.ErrorCode = EmailFromAddressResponseError.ConfigServerNoConnected;
                    log.WarnFormat("GetEmailAddresses: Connection Config Server Exception: {0}", ex.Message);
                }
                catch (Exception ex)
                {
                    // Any other exception keeps whichever code the steps above had reached when it
                    // was thrown.
                    log.Error("GetEmailAddresses Exception", ex);
                }



                // A Config Server connection failure is not cached, so a later call retries; other
                // default-list errors persist until the cache is replaced.
                if (isFunctionParamEmailFromAddressesOptionValueIsSameAsDefaultOptionsNewOne
                    && localEmailFromAddressResponse.ErrorCode != EmailFromAddressResponseError.ConfigServerNoConnected)
                {
                    this.emailFromAddressResponse = localEmailFromAddressResponse;
                }
                return localEmailFromAddressResponse;
            }

            // Reached only when a cached response was found. It is stored back and returned
            // unchanged.
            if (isFunctionParamEmailFromAddressesOptionValueIsSameAsDefaultOptionsNewOne)
            {
                this.emailFromAddressResponse = localEmailFromAddressResponse;
            }
            return localEmailFromAddressResponse;
        }

        /// <summary>
        /// Reference to the option related to the manager.
        /// </summary>
        /// <returns>The option name.</returns>
        public string OptionName
        {
            // The option key this manager reads. It is the same name used in the debug log of
            // GetEmailAddresses.
            get { return "email.from-addresses"; }
        }

        /// <summary>
        /// Return the default value of the option related to the manager.
        /// </summary>
        /// <returns>The default value of the option.</returns>
        public string BusinessAttribute
        {
            // The default option value. GetEmailAddresses compares against it to decide whether
            // its cache applies.
            get { return OpenMediaOptions.Default.EmailFromAddresses; }
        }
        #endregion
    }
}
