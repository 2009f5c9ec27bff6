/*
 * Reads the SMS sender numbers that are configured as values of a business attribute. The
 * attribute's name comes from the open media SmsFromNumbers option, and the numbers are returned
 * in a response object resolved from the Unity container. The attribute is looked up by name in
 * the working tenant and its values are fetched. Each enabled value becomes a from-number whose
 * display text is formatted from the value's annex, falling back to its name. The list is then
 * sorted, and the error code names the first check that failed, or No on success.
 */
#region + Using Directives +

using System;
using System.Collections.Generic;
using Microsoft.Practices.Unity;

#endregion

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions.Sms.FromNumber
{
    #region Class SmsFromNumberManager

    /// <summary>
    /// The internal implementation of the singleton Manager instance.
    /// The Manager provides an access to the SmsFromNumber finder library.
    /// </summary>
    internal class SmsFromNumberManager : ISmsFromNumberManager
    {
        #region + Dependences +

        /// <summary>
        /// IUnityContainer interface dependency.
        /// </summary>
        protected readonly IUnityContainer container;

        /// <summary>
        /// IConfigurationService interface dependency.
        /// </summary>
        protected Core.SDK.Configurations.IConfigurationService configurationService;

        /// <summary>
        /// Logger interface dependency.
        /// </summary>
        protected Platform.Commons.Logging.ILogger log;

        #endregion

        #region + Constructor +

        /// <summary>
        /// Initializes a new instance of the <see cref="SmsFromNumberManager"/> class.
        /// </summary>
        /// <param name="container">The IUnityContainer implementation.</param>
        /// <param name="configurationService">The configuration service.</param>
        /// <param name="log">The log service.</param>
        public SmsFromNumberManager( IUnityContainer container
            , Core.SDK.Configurations.IConfigurationService configurationService
            , Platform.Commons.Logging.ILogger log )
        {
            {
                // Create a child logger SmsFromNumberManager
                this.log = log.CreateChildLogger( "SmsFromNumberManager" );
            }
            this.container = container;
            this.configurationService = configurationService;

            // This check and message go through the logger passed in, not the child logger created
            // above.
            if ( log.IsDebugEnabled )
            {
                log.Debug( "SmsFromNumberManager()" );
            }

        }
        #endregion

        #region Implementation of ISmsFromNumberManager

        /// <summary>
        /// Get FromNumbers
        /// </summary>
        /// <returns></returns>
        public ISmsFromNumberResponse GetFromNumbers()
        {
            // Container create and initialize
            ISmsFromNumberResponse result = container.Resolve<ISmsFromNumberResponse>();

            // Default status
            result.ErrorCode = ISmsFromNumberResponseError.ConfigServerNoConnected;

            // Get option
            string businessAttributeName = OpenMediaOptions.Default.SmsFromNumbers;

            if ( log.IsDebugEnabled )
            {
                // The literal key logged here is the same string that OptionName returns.
                log.DebugFormat( "the value of option {0} is {1}", "sms.from-numbers-business-attribute", businessAttributeName );
            }

            // Before each step, ErrorCode is set to the code that applies if that step ends the
            // flow. An empty option gives OptionEmpty, a missing attribute
            // BusinessAttributeNotFound, no values BusinessAttributeIsEmpty, only disabled values
            // BusinessAttributeValuesAreDisables, and any enabled value No.
            try
            {
                //
                // Check if data exists
                //

                string fromNumbersBusinessAttribute = businessAttributeName;
                // Overwrites the ConfigServerNoConnected default; after this only a
                // ProtocolException sets it back.
                result.ErrorCode = ISmsFromNumberResponseError.OptionEmpty;
                if ( !string.IsNullOrEmpty( fromNumbersBusinessAttribute ) )
                {
                    //
                    // Check business attribute name
                    Platform.ApplicationBlocks.ConfigurationObjectModel.Queries.CfgEnumeratorQuery query = new Platform.ApplicationBlocks.ConfigurationObjectModel.Queries.CfgEnumeratorQuery();
                    query.TenantDbid = configurationService.WorkingTenant;
                    query.Name = fromNumbersBusinessAttribute;
                    result.ErrorCode = ISmsFromNumberResponseError.BusinessAttributeNotFound;
                    Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects.CfgEnumerator eumerator = configurationService.RetrieveObject<Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects.CfgEnumerator>( query );
                    if ( eumerator != null )
                    {
                        //
                        // Read all values
                        //
                        Platform.ApplicationBlocks.ConfigurationObjectModel.Queries.CfgEnumeratorValueQuery q = new Platform.ApplicationBlocks.ConfigurationObjectModel.Queries.CfgEnumeratorValueQuery();
                        // The enumerator is used only for its DBID, which scopes the value query
                        // to this attribute within the working tenant.
                        q.EnumeratorDbid = eumerator.DBID;
                        q.TenantDbid = configurationService.WorkingTenant;
                        if ( log.IsDebugEnabled )
                        {
                            log.Debug( "RetrieveMultipleObjects Begin CfgEnumeratorValue" );
                        }

                        ICollection
                        <Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects.CfgEnumeratorValue> enumValues = configurationService.RetrieveMultipleObjects<Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects.CfgEnumeratorValue>( q );
                        if ( log.IsDebugEnabled )
                        {
                            log.Debug( "RetrieveMultipleObjects End CfgEnumeratorValue" );
                        }
                        result.ErrorCode = ISmsFromNumberResponseError.BusinessAttributeIsEmpty;
                        // If RetrieveMultipleObjects returns null, Count throws, the general catch
                        // logs it, and the code stays BusinessAttributeIsEmpty.
                        if ( enumValues.Count > 0 )
                        {
                            //
                            // Items
                            //
                            List<ISmsFromNumber> fromNumbers = new List<ISmsFromNumber>();
                            // The list is attached before it is filled, so a response whose values
                            // are all disabled still carries an empty, non-null list, and an
                            // exception mid-loop leaves the entries added so far.
                            result.SmsFromNumbers = fromNumbers;
                            ISmsFromNumber fromNumber = null;
                            string display = "";
                            result.ErrorCode = ISmsFromNumberResponseError.BusinessAttributeValuesAreDisables;
                            ISmsFromNumber fromNumberDefault = null;
                            foreach ( Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects.CfgEnumeratorValue e in enumValues )
                            {
                                // Disabled values are skipped; a single enabled value is enough to
                                // switch the code to No.
                                if ( e.State == Platform.Configuration.Protocols.Types.CfgObjectState.CFGEnabled )
                                {
                                    result.ErrorCode = ISmsFromNumberResponseError.No;
                                    // A number object is resolved for each enabled value, and the
                                    // value's Name is used as the phone number.
                                    fromNumber = container.Resolve<ISmsFromNumber>();
                                    fromNumber.PhoneNumber = e.Name;
                                    // Get display name from Annex/display/name
                                    Core.DisplayFormat.IFormattedCfgBusinessAttribute formattedValue = container.Resolve<Core.DisplayFormat.IFormattedCfgBusinessAttribute>();
                                    // The formatting helper is fed the value's fields, the
                                    // attribute name as parent and the annex value read from the
                                    // value's user properties, and it is released once its
                                    // FormattedString has been read.
                                    formattedValue.Name = e.Name;
                                    formattedValue.DisplayName = e.DisplayName;
                                    formattedValue.Description = e.Description;
                                    formattedValue.Parent = fromNumbersBusinessAttribute;
                                    formattedValue.AnnexValue = formattedValue.GetAnnexValue( e.UserProperties );
                                    display = formattedValue.FormattedString;
                                    formattedValue.Release();
                                    // When formatting yields null or empty, the raw value name,
                                    // which is the phone number itself, is shown instead.
                                    if ( string.IsNullOrEmpty( display ) )
                                    {
                                        display = e.Name;
                                    }
                                    fromNumber.DisplayName = display;
                                    fromNumbers.Add( fromNumber );
                                    // When several enabled values are flagged as default, each
                                    // keeps IsDefault true, but only the last one seen is
                                    // remembered for DefaultIndex.
                                    if ( e.IsDefault.HasValue && e.IsDefault == Platform.Configuration.Protocols.Types.CfgFlag.CFGTrue )
                                    {
                                        fromNumber.IsDefault = true;
                                        fromNumberDefault = fromNumber;
                                    }
                                }
                            }
                            // Sort uses the elements' default comparer; for SmsFromNumber, that
                            // compares DisplayName.
                            fromNumbers.Sort();
                            if ( fromNumberDefault != null )
                            {
                                // The index is taken after sorting, so it points into the sorted
                                // list: display names C, A and B with B as default sort to A, B, C
                                // and give DefaultIndex 1. With no default, DefaultIndex is not
                                // assigned here.
                                result.DefaultIndex = fromNumbers.IndexOf( fromNumberDefault );
                            }
                        }
                    }
                }
            }
            catch ( Platform.Commons.Protocols.ProtocolException p )
            {
                // A protocol failure reverts the code to ConfigServerNoConnected and is logged as
                // a warning; the partly built result is still returned.
                result.ErrorCode = ISmsFromNumberResponseError.ConfigServerNoConnected;
                log.WarnFormat( "GetFromNumber: Connection Config Server Exception: {0}", p.Message );
            }
            catch ( Exception e )
            {
                // Any other exception is logged and leaves ErrorCode at whatever the last step
                // set.
                log.Error( "GetFromNumber Exception", e );
            }
            //
            return result;
        }

        /// <summary>
        /// Gets the name of the option.
        /// </summary>
        /// <value>The name of the option.</value>
        public string OptionName
        {
            get
            {
                // The option key whose value BusinessAttribute reads.
                return "sms.from-numbers-business-attribute";
            }
        }

        /// <summary>
        /// Gets the value of the option.
        /// </summary>
        /// <value>The option.</value>
        public string BusinessAttribute
        {
            get
            {
                // Read on every access, so it reflects the option's current value, the same source
                // GetFromNumbers uses.
                return OpenMediaOptions.Default.SmsFromNumbers;
            }
        }

        #endregion
    }

    #endregion
}
