/*
 * Runs a client's registration handshake with a configuration server as an ordered list of request
 * and expected-response steps. Reset builds the list: protocol version, then register or restore
 * session, then schema file, then an optional locale read. GetRegistrationMessage returns the
 * request for the current step and HandleResponse checks each reply, advances the step and hands
 * the event to a handler that writes results into the channel's context. Handlers may upgrade the
 * connection to TLS, lower the bound protocol version, replace the register request after a
 * recoverable error, or skip the schema step. Reset must run before the first
 * GetRegistrationMessage, and the step index, step list and metadata flag carry state between
 * calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml.Linq;

using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Commons;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Protocols.Auth;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Configuration.Protocols.Utilities;
using Torravan.Platform.Configuration.Protocols.Types;
using Torravan.Platform.Configuration.Protocols.ConfServer.Events;
using Torravan.Platform.Configuration.Protocols.ConfServer.Requests.Connectivity;
using Torravan.Platform.Configuration.Protocols.ConfServer.Requests.Locale;
using Torravan.Platform.Configuration.Protocols.Exceptions;
using Torravan.Platform.Configuration.Protocols.Utilities.Extensions;


namespace Torravan.Platform.Configuration.Protocols.Internal
{
    class ConfServerRegistrationHandler : IRegistrationHandler
    {
        /// <summary>
        /// Sent as SecureLibrary in the protocol version request that Reset builds.
        /// </summary>
        public const int MultilanguageSupport = 1;
        /// <summary>
        /// Lowest numeric protocol version, as returned by GetProtocolVersion, at which
        /// GetKerberosTicket allows a Kerberos ticket.
        /// </summary>
        public const int KerberosSupportVersion = 379;
        /// <summary>
        /// Lowest numeric protocol version for GSS tokens. handleEventClientRegistered also uses it
        /// as the cut-off at or below which the schema file request is skipped.
        /// </summary>
        public const int GSSTokenSupportVersion = 380;
        ConfServerProtocol channel = null;
        ILogger logger = null;

        /// <summary>
        /// Holds RegistrationStep objects in the order they are sent. regStep indexes into it, and
        /// handlers may replace the entry at index 1.
        /// </summary>
        ArrayList regExchanges = new ArrayList();

        bool regComplete = false;
        /// <summary>
        /// Index of the step whose response is awaited. isResponseAccepted advances it, and
        /// handleEventClientRegistered and handleEventError can advance it further to skip a step.
        /// </summary>
        int regStep = 0;

        /// <summary>
        /// Copy of channel.useSession taken by Reset, so createRequestRegister uses the setting in
        /// force when registration began.
        /// </summary>
        bool runtimeUseSession = false;
        /// <summary>
        /// True while the register step is a session restore. setRegistrationComplete mirrors it to
        /// context.isSessionRestored.
        /// </summary>
        bool runtimeSessionRestored = false;
        /// <summary>
        /// Set once metadata has been bound to a protocol version. HandleResponse then calls
        /// SetProtocolDataPhase2, and the client-registered handler skips binding again.
        /// </summary>
        volatile bool isMetadataLoaded = false;

        public ConfServerRegistrationHandler(ConfServerProtocol channel)
        {
            this.channel = channel;
            logger = this.channel.ProtocolLogger;
        }

        /// <summary>
        /// Clears all state and rebuilds the step list. The order matters:
        /// handleEventProtocolVersion writes the negotiated version into the request at index 1,
        /// and handleEventClientRegistered may jump from index 2 straight to the locale step at
        /// index 3.
        /// </summary>
        public void Reset()
        {
            regStep = 0;
            setRegistrationComplete(false);

            isMetadataLoaded = false;
            // Must be set before createRequestRegister runs below, because that method reads
            // runtimeUseSession to choose between session restore and a plain register.
            runtimeUseSession = channel.useSession;

            if (regExchanges.Count > 0)
            {
                regExchanges.Clear();
            }

            var protVersionReq = Configuration.Protocols.ConfServer.Requests.Connectivity.RequestProtocolVersion.Create();
            protVersionReq.SecureLibrary = MultilanguageSupport;
            protVersionReq.ClientName = channel.ClientName;
            protVersionReq.ProtocolVersion = channel.context.boundProtocolVersion;

            regExchanges.Add(new RegistrationStep(protVersionReq, EventProtocolVersion.MessageId));

            // Chooses between restore session, register with a new password, and plain register.
            // It also decides whether the restore flag is set.
            var regReqMsg = createRequestRegister();

            regExchanges.Add(new RegistrationStep(regReqMsg, EventClientRegistered.MessageId));

            var schemReq = Configuration.Protocols.ConfServer.Requests.Connectivity.RequestSchemaFile.Create("cfglibschema.xml");
            regExchanges.Add(new RegistrationStep(schemReq, EventSchemaFile.MessageId));

            // The locale step exists only with localization on. Without it the list has three
            // steps, and completion may come from handleEventClientRegistered instead of the step
            // count.
            if (channel.UseLocalization)
            {
                var localReq = Configuration.Protocols.ConfServer.Requests.Locale.RequestReadLocale.Create(0);
                regExchanges.Add(new RegistrationStep(localReq, EventLocaleRead.MessageId));
            }
        }

        #region IRegistrationHandler Members

        /// <summary>
        /// Returns the request at regStep. It is only valid while regStep is below the number of
        /// steps. Each call stamps a new ReferenceId, so a resent step gets a fresh reference.
        /// </summary>
        public IMessage GetRegistrationMessage()
        {
            IMessage msg = ((RegistrationStep)regExchanges[regStep]).RequestMessage;
            msg["ReferenceId"] = channel.CreateReference();
            logRequest(msg);
            // Continuous reading stays off until the protocol version reply is handled, or until
            // error code 3 is accepted at step 0. Both paths turn it back on and restore ADDP
            // settings.
            if (msg.Id == RequestProtocolVersion.MessageId && channel != null)
            {
                channel.ContinuouslyReading = false;
            }
            // For a plain register request, the server encoding learned from the version reply is
            // copied in and a Kerberos ticket or GSS token is attached. The ticket is fetched
            // again on every call for this step.
            if (msg is Configuration.Protocols.ConfServer.Requests.Connectivity.RequestRegisterClient)
            {
                if (channel != null)
                {
                    if (channel.Context.ServerEncoding != null)
                        (msg as Configuration.Protocols.ConfServer.Requests.Connectivity.RequestRegisterClient).ClientEncoding = channel.Context.ServerEncoding.Value;
                }
                AssignKerberosTicket(msg as Configuration.Protocols.ConfServer.Requests.Connectivity.RequestRegisterClient);
            }
            // The new-password request gets the encoding only. No Kerberos ticket is attached to
            // it.
            if (msg is Configuration.Protocols.ConfServer.Requests.Connectivity.RequestRegisterClient2)
            {
                if (channel != null)
                {
                    if (channel.Context.ServerEncoding != null)
                        (msg as Configuration.Protocols.ConfServer.Requests.Connectivity.RequestRegisterClient2).ClientEncoding = channel.Context.ServerEncoding.Value;
                }
            }
            return msg;

        }

        /// <summary>
        /// Accepts a response or throws. If the response is null, ProtocolException is thrown. Any
        /// other rejection throws the RegistrationException raised while checking, or a generic
        /// one. The dispatch below runs only for accepted responses. A recovered EventError matches
        /// no case and changes only the step state.
        /// </summary>
        public bool HandleResponse(IMessage response)
        {
            bool result = false;
            RegistrationException abortReason = null;
            try
            {
                result = isResponseAccepted(response);
            }
            catch (RegistrationException ex)
            {
                abortReason = ex;
            }
            finally
            {
                // Runs from finally, so a rejection always clears the completion flag before the
                // exception leaves the method.
                if (result == false)
                {
                    if (logger.IsDebugEnabled)
                        logger.Debug("Response is not accepted, registration failed, closing channel");

                    setRegistrationComplete(false);

                    if (response == null)
                    {
                        throw new ProtocolException("Registration stopped (server response lost)");
                    }
                    else
                    {
                        throwAbortReason(abortReason);
                    }
                }
            }

            switch (response.Id)
            {
                case EventProtocolVersion.MessageId:
                    handleEventProtocolVersion((EventProtocolVersion)response);
                    break;
                case EventClientRegistered.MessageId:
                    handleEventClientRegistered((EventClientRegistered)response);
                    break;
                case EventSchemaFile.MessageId:
                    HandleEventSchemaFile((EventSchemaFile)response);
                    break;
                case EventLocaleRead.MessageId:
                    handleEventLocaleRead((EventLocaleRead)response);
                    break;
            };

            // Checked after every accepted response, so once metadata is bound
            // SetProtocolDataPhase2 is called for this response and for each later one.
            if (isMetadataLoaded)
            {
                channel.SetProtocolDataPhase2();
            }

            return result;
        }

        public bool IsRegistrationComplete
        {
            get { return regComplete; }
        }
        #endregion

        #region Response Handlers
        /// <summary>
        /// A match with the expected id advances regStep. When it reaches the step count,
        /// registration is marked complete. For example, with four steps, the locale reply moves
        /// regStep from 3 to 4 and completes. An EventError is either recovered by handleEventError
        /// or turned into an exception. Any other message is logged and rejected.
        /// </summary>
        bool isResponseAccepted(IMessage response)
        {
            if (response == null)
            {
                return false;
            }

            if (response.Id == ((RegistrationStep)regExchanges[regStep]).ResponseMessageId)
            {
                if (++regStep == regExchanges.Count)
                {
			        setRegistrationComplete(true);
		        }
                return true;
            }

            var eventError = response as EventError;
            if (eventError != null)
            {
                if (handleEventError(eventError) == true)
                    return true;

                string desc = string.Format(CultureInfo.InvariantCulture, "Error registering. Code: {0} Description: {1}", eventError.ErrorCode, eventError.Description);
                if (logger.IsErrorEnabled)
                {
                    logger.Error(desc);
                }
                // A must-change-password error that handleEventError could not recover becomes
                // ChangePasswordException instead of the general registration exception.
                if (CfgUtilities.GetErrorType(eventError.ErrorCode) == CfgErrorType.CFGUserMustChangePassword)
                {
                    throw new ChangePasswordException(desc, eventError);
                }
                throw new RegistrationException(desc, eventError);
            }
            else
            {
                if (logger.IsWarnEnabled)
                {
                    logger.WarnFormat("Unexpected message while registering client: {0}", response);
                }
            }

            return false;
        }

        /// <summary>
        /// Rethrows the stored exception so the caller sees the server's error details. Without
        /// one, a generic failure message is used.
        /// </summary>
        void throwAbortReason(RegistrationException abortReason)
        {
            if (abortReason != null)
            {
                throw abortReason;
            }
            else
            {
                throw new RegistrationException("Client registration failed");
            }
        }

        private void LogSecurityParameters(bool apply, String key, String value)
        {
            if (logger.IsInfoEnabled)
            {
                logger.Info(string.Format("{0} ['{1}'='{2}']",
                            apply ? "Apply configuration key: " : "*Skip configuration key: ", key, value));
            }
        }

        /// <summary>
        /// Maps one lower-cased key from the server's security parameter string onto a TLS option.
        /// An empty key or value is logged as applied but nothing is set. Unknown keys are logged
        /// as skipped. "certificate" is stored under "tls-cert".
        /// </summary>
        private void AppendConfigValue(IConnectionConfiguration configuration,
                String key, String value)
        {
            if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(value))
            {
                LogSecurityParameters(true, key, value);
                return;
            }
            switch (key)
            {
                case "tls":
                    // The tls value is stored and read back as a boolean with a false default.
                    // Anything that does not read as true aborts with PlatformException, since
                    // this path exists only to switch TLS on.
                    configuration.SetOption("tls",
                            value);
                    if (!configuration.GetBoolean("tls",
                            false))
                    {
                        throw new PlatformException("Error parsing security parameters received from config server "
                                + "[tls].");
                    }
                    break;
                case "certificate":
                case "tls-cert":
                    configuration.SetOption("tls-cert",
                            value);
                    break;
                case "certificate_name":
                    configuration.SetOption("certificate_name", value);
                    break;
                case "tls-target-name-check":
                    configuration.SetOption(
                            "tls-target-name-check",
                            value);
                    break;
                case "tls-mutual":
                    configuration.SetOption("tls-mutual", value);
                    break;
                case "tls-crl":
                    configuration.SetOption("tls-crl", value);
                    break;
                default:
                    LogSecurityParameters(false, key, value);
                    return;
            }
            LogSecurityParameters(true, key, value);
        }

        /// <summary>
        /// Parses a semicolon-separated key=value list. Each pair splits at its first '=' only. For
        /// example, "tls=true;;tls-mutual=a=b" gives tls "true", skips the empty entry and gives
        /// tls-mutual "a=b". A pair without '=' is ignored. An empty input leaves the TLS settings
        /// untouched.
        /// </summary>
        private void ConfigureTlsProperties(String properties)
        {
            if (string.IsNullOrEmpty(properties))
            {
                if (logger.IsInfoEnabled)
                {
                    logger.Info("Empty security parameters received from " + "config server");
                }
                return;
            }
            IConnectionConfiguration configuration = new PropertyConfiguration();
            String[] pairs = properties.Split(new char[] { ';' });
            foreach (string pairString in pairs)
            {
                if (string.IsNullOrEmpty(pairString))
                {
                    continue;
                }
                String[] pair = pairString
                        .Split(new char[] { '=' }, 2);
                if (pair.Length >= 2)
                {
                    AppendConfigValue(configuration, pair[0].ToLower(), pair[1]);
                }
            }
            // The resulting configuration is handed to the channel's TLS settings with the
            // opened-connection check turned off. This is because the connection is already open
            // when the upgrade happens.
            configuration.SetBoolean("skipCheckForOpenedConnection", true);
            
            ((TlsSupport)channel.TlsProperties).Configure(configuration);
        }

        /// <summary>
        /// Switches string attributes on the endpoint's connection configuration to UTF-8. Nothing
        /// happens if there is no channel, endpoint or configuration.
        /// </summary>
        private void UpdateConnectionEncodingToUTF8()
        {
            if (channel == null) return;
            if (channel.Endpoint == null) return;

            IConnectionConfiguration configuration = channel.Endpoint.GetConfiguration();
            if (configuration != null)
            {
                configuration.SetOption("string-attribute-encoding", Encoding.UTF8.BodyName);
            }
        }

        /// <summary>
        /// Handles the first step's reply in a fixed order: optional TLS upgrade, resuming reads,
        /// version negotiation, server encoding, then codec activation and metadata binding.
        /// Because binding sets isMetadataLoaded, HandleResponse calls SetProtocolDataPhase2 right
        /// after this handler returns.
        /// </summary>
        void handleEventProtocolVersion(EventProtocolVersion eventProtocolVersion)
        {
            // Error code 38 is the case the log reports as the unsecure connection being denied.
            // The server's security parameters configure TLS before the connection is upgraded in
            // place.
            if (eventProtocolVersion.ErrorCode == 38)
            {
                if (logger.IsInfoEnabled)
                {
                    logger.Info("Unsecure connection denied, upgrading connection...");
                }
                ConfigureTlsProperties(eventProtocolVersion.SecurityParams);
                channel.UpgradeConnectionToTls();

                if (logger.IsInfoEnabled)
                {
                    logger.Info("Connection upgraded.");
                }
            }
            if (channel != null)
            {
                channel.ContinuouslyReading = true;
                channel.RestoreAddpSettings();
            }

            channel.context.serverProtocolVersion = eventProtocolVersion.OldProtocolVersion;

            int clientProtocolVersion = channel.context.GetProtocolVersion(channel.context.boundProtocolVersion);
            int serverProtocolVersion = channel.context.GetProtocolVersion(channel.context.serverProtocolVersion);
            
            // Lowers the bound version to the server's when the client's numeric version is
            // higher, or always with forward compatibility. For example, a client at 380 and a
            // server at 379 bind to the server's version string. The register request at index 1,
            // whichever of the three kinds it is, is then updated before it is sent.
            if (clientProtocolVersion > serverProtocolVersion || channel.useForwardCompatibility)
            {
                channel.context.boundProtocolVersion = channel.context.serverProtocolVersion;

                IMessage regClient = ((RegistrationStep)regExchanges[1]).RequestMessage;
                if (regClient.Id == RequestRegisterClient.MessageId)
                {
                    ((RequestRegisterClient)regClient).ProtocolVersion = channel.context.boundProtocolVersion;
                }
                else if (regClient.Id == RequestRegisterClient2.MessageId)
                {
                    ((RequestRegisterClient2)regClient).ProtocolVersion = channel.context.boundProtocolVersion;
                }
                else if(regClient.Id == RequestRestoreSession.MessageId)
                {
                    ((RequestRestoreSession)regClient).ProtocolVersion = channel.context.boundProtocolVersion;
                }
            }

            // The raw property is read so that a missing or non-integer value clears the stored
            // encoding rather than keeping an old one. Encoding 1 switches the connection to
            // UTF-8.
            object val = eventProtocolVersion["ServerEncoding"];
            if (val is int)
            {
                channel.Context.ServerEncoding = (int)val;
            }
            else {
                channel.Context.ServerEncoding = null;
            }
            if (eventProtocolVersion.ServerEncoding == 1)
            {
                UpdateConnectionEncodingToUTF8();
            }

            if (logger.IsInfoEnabled)
            {
                logger.InfoFormat("Server Protocol version <{0}> is obtained.",
                    channel.context.serverProtocolVersion);
            }
            channel.SetProtocolDataPhase1();
            if(logger.IsInfoEnabled)
            {
                logger.Info("Aes Codec is activated.");
            }
            bindSchemaProtocol();
        }

        /// <summary>
        /// Copies session, encoding, locale, update id, description and database ids into the
        /// context. At this point regStep already points past the register step. Binding uses the
        /// version from this event only if the version step was skipped, because then metadata is
        /// not loaded yet.
        /// </summary>
        void handleEventClientRegistered(EventClientRegistered eventClientRegistered)
        {
            setSessionId(eventClientRegistered.SessionId);
            //set the ExternalAuthentication attribute if present
            setExternalAuthentication(eventClientRegistered);
            setServerEncoding(eventClientRegistered);
            setLocaleVersion(eventClientRegistered.LocaleVersion);

            if (isMetadataLoaded == false)
            {
                setProtocolVersion(eventClientRegistered.ProtocolVersion);
            }

            setLastUpdateId(eventClientRegistered.UnsolisitedEventNumber);
            setDescription(eventClientRegistered.Description);
            setDbid(eventClientRegistered.ServerDbid);
            setBackupDbid(eventClientRegistered.BackupServerDbid);
            
            // A successful register with a new password makes that password the channel's current
            // one, so later registrations use it.
            if(channel.newUserPassword != null)
            {
                channel.UserPassword = channel.newUserPassword;
                channel.newUserPassword = null;
            }

            // For numeric bound versions up to and including GSSTokenSupportVersion, metadata is
            // bound without the server schema file. regStep then moves from the schema step to the
            // locale step, or registration completes right away when localization is off. Higher
            // versions go on to request the schema.
            if (ConfServerRegistrationHandler.GSSTokenSupportVersion >= channel.context.GetProtocolVersion(channel.context.boundProtocolVersion))
            {
                if (isMetadataLoaded == false)
                {
                    bindSchemaProtocol();
                }

                if (channel.UseLocalization)
                {
                    regStep++;
                }
                else
                {
                    setRegistrationComplete(true);
                }
            }
            else if (logger.IsInfoEnabled)
            {
                logger.Info("Requesting the Schema from the Server...");
            }
            setLastLoginInfo(eventClientRegistered.Parameters2);
        }

        /// <summary>
        /// Parses the server's schema XML into the metadata and rebinds it to the bound version. A
        /// parse failure propagates out of HandleResponse after regStep has already advanced.
        /// </summary>
        void HandleEventSchemaFile(EventSchemaFile eventSchemaFile)
        {
            loadServerSchema(eventSchemaFile.SchemaFileContent);
            bindSchemaProtocol();

            if (logger.IsInfoEnabled)
            {
                logger.InfoFormat("Metadata data is obtained.",
                    channel.context.serverProtocolVersion);
            }
        }

        /// <summary>
        /// Takes the enumTable element under the first child of the locale schema root as the
        /// locale table, loads the locales, and marks registration complete. This is the last step
        /// in the list.
        /// </summary>
        void handleEventLocaleRead(EventLocaleRead eventLocaleRead)
        {
            var schemaInfo = eventLocaleRead.SchemaInfo;

            channel.context.CfgMetadata.LocalesSchema = ((XElement)schemaInfo.Root.FirstNode).Element(StringExtensions.GetXName("enumTable"));
            if (logger.IsInfoEnabled)
            {
                logger.InfoFormat("Localization data is obtained.",
                    channel.context.serverProtocolVersion);
            }

            channel.context.CfgMetadata.LoadLocales();
            setRegistrationComplete(true);
        }

        /// <summary>
        /// Returns true when an error can be recovered, and HandleResponse then accepts the
        /// response. At step 0, code 3 skips the version request and restores reading. At step 1
        /// the failed request is replaced in place and regStep is not moved, so the next
        /// GetRegistrationMessage sends the replacement.
        /// </summary>
        bool handleEventError(EventError eventError)
        {
            bool resultSuccess = false;

            if(regStep == 0)
            {
                if(eventError.ErrorCode == 3)
                {
                    if(logger.IsWarnEnabled)
                    {
                        logger.Warn("RequestProtocolVersion failed.");
                    }
                    if (channel != null)
                    {
                        channel.ContinuouslyReading = true;
                        channel.RestoreAddpSettings();
                    }
                    regStep++;
                    resultSuccess = true;
                }
            } 
            else if (regStep == 1)
            {
                // A failed session restore falls back to a plain register with the same
                // credentials. The restored flag is cleared so the next session id is logged as a
                // fresh registration.
                if (((RegistrationStep)regExchanges[regStep]).RequestMessage.Id == RequestRestoreSession.MessageId)
                {
                    if (logger.IsWarnEnabled)
                    {
                        logger.Warn("RequestRestoreSession failed.");
                    }

                    var replaceRegReq = RequestRegisterClient.Create(channel.ClientApplicationType, channel.ClientName, channel.UserName, channel.UserPassword, channel.context.boundProtocolVersion);
                    AssignKerberosTicket(replaceRegReq);
                    regExchanges[regStep] = new RegistrationStep(replaceRegReq, EventClientRegistered.MessageId);
                    runtimeSessionRestored = false;
                    resultSuccess = true;
                }else if(((RegistrationStep)regExchanges[regStep]).RequestMessage.Id == RequestRegisterClient.MessageId
                    && CfgUtilities.GetErrorType(eventError.ErrorCode) == CfgErrorType.CFGUserMustChangePassword
                    && !string.IsNullOrEmpty(channel.newUserPassword))
                {
                    if(logger.IsWarnEnabled)
                    {
                        logger.Warn("RequestRegisterClient failed. Server requests to change password.");
                    }
                    // Registering with a new password needs numeric version 377 or later. Below
                    // that the error becomes a RegistrationException, which HandleResponse
                    // rethrows.
                    if(channel.context.GetProtocolVersion(channel.context.boundProtocolVersion) < 377)
                    {
                        throw new RegistrationException("Opening channel with a new user password is not supported by the protocol versions earlier then 377");
                    }
                    if(logger.IsInfoEnabled)
                    {
                        logger.Info("The channel will be open with a new user password");
                    }

                    var replaceRegReq = RequestRegisterClient2.Create(channel.ClientApplicationType,
                        channel.ClientName, channel.UserName, channel.UserPassword, channel.context.boundProtocolVersion, channel.newUserPassword);

                    regExchanges[regStep] = new RegistrationStep(replaceRegReq, EventClientRegistered.MessageId);
                    resultSuccess = true;
                }
            }
            return resultSuccess;
        }
        #endregion

        #region Assignment Helpers
        /// <summary>
        /// When a session was restored, the old id is logged before it is overwritten and the new
        /// one after.
        /// </summary>
        void setSessionId(Int32 sessionId)
        {
            //Set session id
            if (runtimeSessionRestored)
            {
                if (logger.IsInfoEnabled)
                {
                    logger.InfoFormat("Session {0} is restored.", channel.context.sessionId);
                }
            }
            channel.context.sessionId = sessionId;
            if (runtimeSessionRestored)
            {
                if (logger.IsInfoEnabled)
                {
                    logger.InfoFormat("New sessionId: '{0}'.", channel.context.sessionId);
                }
            }
            else
            {
                if (logger.IsInfoEnabled)
                {
                    logger.InfoFormat("Client is registered, sessionId: '{0}'.", channel.context.sessionId);
                }
            }
        }

        /// <summary>
        /// Only a boxed Int32 is stored. Any other type is logged as a warning and the context
        /// value is left unchanged. A missing attribute changes nothing.
        /// </summary>
        void setExternalAuthentication(EventClientRegistered eventClientRegistered)
        {
            object val = eventClientRegistered["ExternalAuthentication"];
            if (val != null)
            {
                if (val.GetType().Equals(typeof(System.Int32)))
                {
                    Int32 i = (Int32)val;
                    if (i != 0)
                    {
                        logger.InfoFormat("Got valuable ExternalAuthentification: {0}", i);
                    }
                    channel.context.ExternalAuthentication = i;
                }
                else
                {
                    logger.WarnFormat("The type of ExternalAuthentication attribute {0} can not be converted to int", val.GetType());
                }
            }
        }

        void setLocaleVersion(string localeVersion)
        {
            channel.context.LocaleVersion = localeVersion;
        }

        /// <summary>
        /// Unlike the version reply handler, a missing or non-integer value here leaves the stored
        /// encoding as it was. Only an Int32 value of 1 switches the connection to UTF-8.
        /// </summary>
        void setServerEncoding(EventClientRegistered eventClientRegistered)
        {
            object val = eventClientRegistered["ServerEncoding"];
            if (val != null)
            {
                if (val.GetType().Equals(typeof(System.Int32)))
                {
                    channel.context.ServerEncoding = (Int32)val;
                    if ((Int32)val == 1)
                    {
                        UpdateConnectionEncodingToUTF8();
                    }
                }
            }
        }

        /// <summary>
        /// Takes effect only while the server version is still unknown, which happens when the
        /// version step was skipped. It then sets both the server and bound versions to the
        /// registered event's value.
        /// </summary>
        void setProtocolVersion(string protocolVersion)
        {
            if (channel.context.serverProtocolVersion != null)
            {
                return;
            }

            channel.context.boundProtocolVersion = channel.context.serverProtocolVersion = protocolVersion;
        }

        /// <summary>
        /// Updates the metadata for the numeric bound version and sets isMetadataLoaded. It can run
        /// more than once per registration, once from the version reply and again from the schema
        /// file reply.
        /// </summary>
        void bindSchemaProtocol()
        {
            channel.context.CfgMetadata.Update(channel.context.GetProtocolVersion(channel.context.boundProtocolVersion));

            isMetadataLoaded = true;

            if (logger.IsInfoEnabled)
            {
                logger.InfoFormat("Client protocol version: {0}", "CfgProtocol 5.1.3.80");
                logger.InfoFormat("Server protocol version: {0}", channel.context.serverProtocolVersion);
                logger.InfoFormat("Bound  protocol version: {0}", channel.context.boundProtocolVersion);
            }
        }

        void setDbid(int dbid)
        {
            channel.context.dbid = dbid;
        }

        void setBackupDbid(int dbid)
        {
            channel.context.backupDbid = dbid;
        }

        /// <summary>
        /// Last-login parameters are kept only when the metadata protocol version is 375 or later
        /// and the parameters are not null. Otherwise the earlier value stays.
        /// </summary>
        void setLastLoginInfo(KeyValueCollection parameters)
        {
            if (channel.context.CfgMetadata.ProtocolVersion < 375)
                return;

            if(parameters == null)
                return;

            channel.context.LastLoginInfo = parameters;
        }

        /// <summary>
        /// Zero or negative values are ignored, so an earlier update id is not overwritten by an
        /// absent one.
        /// </summary>
        void setLastUpdateId(int lastUpdateId)
        {
            if (lastUpdateId <= 0)
            {
                return;
            }

            if (logger.IsInfoEnabled)
            {
                logger.InfoFormat("LastUpdateId ({0}) is set.", lastUpdateId);
            }
            channel.context.lastUpdateId = lastUpdateId;
        }

        void setDescription(string description)
        {
            channel.context.description = description;
        }

        void loadServerSchema(string schemaFileContent)
        {
            if (logger.IsDebugEnabled)
            {
                logger.Debug("Loading Server's Schema ...");
            }

            channel.context.CfgMetadata.ObjectSchema = XElement.Parse(schemaFileContent);

            if (logger.IsDebugEnabled)
            {
                logger.Debug("Schema loading done.");
            }
        }
        /// <summary>
        /// Writes a progress line for each registration request type sent. Other ids are not
        /// logged.
        /// </summary>
        void logRequest(IMessage message)
        {
            if (!logger.IsInfoEnabled) return;
            switch (message.Id)
            {
                case RequestProtocolVersion.MessageId:
                    logger.Info("Trying obtain server protocol version...");
                    break;
                case RequestRestoreSession.MessageId:
                    logger.InfoFormat("Trying to restore session, sessionId: {0} ...",
                        ((Configuration.Protocols.ConfServer.Requests.Connectivity.RequestRestoreSession)message).SessionId);
                    break;
                case RequestRegisterClient.MessageId:
                    logger.Info("Trying to register client...");
                    break;
                case RequestRegisterClient2.MessageId:
                    logger.Info("Trying to register client with new password set...");
                    break;
                case 71:
                    logger.Info("Trying to obtain the metadata from server...");
                    break;
                case RequestReadLocale.MessageId:
                    logger.Info("Trying to obtain the localization data from server...");
                    break;
            }
        }

        /// <summary>
        /// Returns null when neither an acquirer nor an endpoint SPN is present, which means
        /// username and password login. Otherwise it returns the ticket as hex, or throws
        /// KerberosTicketAcquirerException for a version below 379, a failed or empty acquisition,
        /// or GSS use below version 380. GSS use is checked twice: once as the acquirer declares it
        /// before acquisition, and once as the returned ticket reports it.
        /// </summary>
        string GetKerberosTicket(out bool usedGSS)
        {
            usedGSS = false;
            Endpoint endpoint = channel.Endpoint;
            IKerberosTicketAcquirer ticketAcquirer = channel.KerberosTicketAcquirer;
            if (ticketAcquirer == null && endpoint.ServicePrincipalName == null)
            {
                if (logger != null && logger.IsDebugEnabled)
                    logger.Debug("Protocol's endpoint does not have assigned SPN, going to username/password login.");
                return null;
            }

            String versionErrMess;
            if (channel.context.GetProtocolVersion(channel.context.ProtocolVersion) < KerberosSupportVersion)
            {
                versionErrMess = String.Format("Server protocol version [{0}] does not support Kerberos", channel.context.ProtocolVersion);

                if (logger != null && logger.IsDebugEnabled)
                    logger.DebugFormat(versionErrMess);

                throw new KerberosTicketAcquirerException(versionErrMess);
            }

            if (ticketAcquirer == null)
            {
                // With an SPN but no configured acquirer, a default acquirer is created. It gets a
                // child logger when logging is available.
                ticketAcquirer = new DefaultKerberosTicketAcquirer();
                if (logger != null) (ticketAcquirer as DefaultKerberosTicketAcquirer).EnableLogging(logger.CreateChildLogger("DefaultKerberosTicketAcquirer"));
            }

            if (ticketAcquirer is IKerberosTicketAcquirerGSSSupport
                    && (ticketAcquirer as IKerberosTicketAcquirerGSSSupport).UseGSS
                    && channel.context.GetProtocolVersion(channel.context.ProtocolVersion) < GSSTokenSupportVersion)
            {
                versionErrMess = string.Format("Server protocol version [{0}] does not support GSS Token.", channel.context.ProtocolVersion);

                if (logger != null && logger.IsDebugEnabled)
                    logger.DebugFormat(versionErrMess);

                throw new KerberosTicketAcquirerException(versionErrMess);
            }

            IKerberosTicket kt = null;
            try
            {
                kt = ticketAcquirer.AcquireTicket(endpoint.ServicePrincipalName);
            }
            catch (Exception e)
            {
                if (logger != null && logger.IsErrorEnabled)
                    logger.Error("Exception is thrown during ticket acquiring: ", e);
                throw new KerberosTicketAcquirerException("Exception is thrown during ticket acquiring", e);
            }

            if (kt == null)
            {
                if (logger != null && logger.IsDebugEnabled)
                    logger.Debug("Could not get authentication ticket.");
                throw new KerberosTicketAcquirerException("Could not get authentication ticket");
            }

            usedGSS = kt.UseGSS;
            if (usedGSS && channel.context.GetProtocolVersion(channel.context.ProtocolVersion) < GSSTokenSupportVersion)
            {
                versionErrMess = string.Format("Server protocol version [{0}] does not support GSS Token.", channel.context.ProtocolVersion);

                if (logger != null && logger.IsDebugEnabled)
                    logger.DebugFormat(versionErrMess);

                throw new KerberosTicketAcquirerException(versionErrMess);
            }

            String ticketHex = kt.TicketHex;
            if (String.IsNullOrEmpty(ticketHex))
            {
                if (logger != null && logger.IsDebugEnabled)
                    logger.Debug("Authentication ticket data is empty");
                throw new KerberosTicketAcquirerException("Authentication ticket data is empty");
            }

            return ticketHex;
        }

        /// <summary>
        /// Picks the register-step request. With session use on and a positive session id, a
        /// restore request is built and the restored flag is set. Credentials are sent only when no
        /// Kerberos acquirer is set. Otherwise a pending new password gives RegisterClient2, which
        /// needs version 377 or later. Every remaining case falls back to RequestRegisterClient.
        /// </summary>
        IMessage createRequestRegister()
        {
            IMessage resultMsg = null;
            if (runtimeUseSession && channel.context.sessionId > 0)
            {
                var restoreReq = Configuration.Protocols.ConfServer.Requests.Connectivity.RequestRestoreSession.Create();
                restoreReq.ClientType = channel.ClientApplicationType;
                restoreReq.ClientName = channel.ClientName;
                restoreReq.ProtocolVersion = channel.context.boundProtocolVersion;
                restoreReq.SessionId = channel.context.sessionId;

                if (channel.KerberosTicketAcquirer == null)
                {
                    restoreReq.UserName = channel.UserName;
                    restoreReq.UserPassword = channel.UserPassword;
                }

                resultMsg = restoreReq;
                runtimeSessionRestored = true;

                if (logger.IsInfoEnabled)
                {
                    logger.InfoFormat("Session usage is enforced, sessionId: {0}.", channel.context.sessionId);
                }
            }else if (channel.newUserPassword != null)
            {
                // With Kerberos, the new password is ignored with a warning. resultMsg stays null,
                // so a plain register request is built below.
                if (channel.KerberosTicketAcquirer != null)
                {
                    logger.Warn("Password change isn't supported when Kerberos is used");
                }
                else
                {
                    if (channel.context.GetProtocolVersion(channel.context.boundProtocolVersion) < 377)
                    {
                        throw new RegistrationException("Opening channel with a new user password is not supported by the protocol versions earlier then 377");
                    }
                    if (logger.IsInfoEnabled)
                    {
                        logger.Info("The channel will be open with a new user password");
                    }
                    resultMsg = RequestRegisterClient2.Create(channel.ClientApplicationType,
                        channel.ClientName, channel.UserName, channel.UserPassword, channel.context.boundProtocolVersion, channel.newUserPassword);
                }
            }

            if (resultMsg == null)
            {
                if (logger.IsInfoEnabled)
                {
                    if (runtimeUseSession == false)
                    {
                        logger.Info("Session usage is not enforced.");
                    }
                    else if (channel.context.sessionId <= 0)
                    {
                        logger.InfoFormat("Session usage is enforced, but SessionId ({0}) is invalid.",
                            channel.context.sessionId);
                    }
                }
                resultMsg = RequestRegisterClient.Create(channel.ClientApplicationType,
                    channel.ClientName, channel.UserName, channel.UserPassword, channel.context.boundProtocolVersion);
            }

            return resultMsg;
        }

        /// <summary>
        /// Does nothing when GetKerberosTicket returns no ticket, so password login stays in place.
        /// With a ticket, it sets either the GSS token or the Kerberos ticket and then removes the
        /// UserName and UserPassword properties so credentials are not sent with it.
        /// </summary>
        void AssignKerberosTicket(RequestRegisterClient request)
        {
            if (request == null) return;

            bool usedGSS;
            string ticket = GetKerberosTicket(out usedGSS);
            if (String.IsNullOrEmpty(ticket))
            {
                return;
            }

            if (channel.UserName != null || channel.UserPassword != null)
                logger.Warn("The user name and password aren't necessary when Kerberos is used");

            if (usedGSS)
                request.GSSToken = ticket;
            else
                request.KerberosTicket = ticket;

            var dataEventArgs = request as IDataSupport;
            if (dataEventArgs != null)
            {
                if (dataEventArgs.Properties.Contains("UserName"))
                    dataEventArgs.Properties.Remove("UserName");
                if (dataEventArgs.Properties.Contains("UserPassword"))
                    dataEventArgs.Properties.Remove("UserPassword");
            }
        }
        /// <summary>
        /// Clearing completion also clears the restored flag, so context.isSessionRestored is true
        /// only after a completed registration that used a restore.
        /// </summary>
        void setRegistrationComplete(bool registered)
        {
            regComplete = registered;
            if (!registered)
            {
                runtimeSessionRestored = false;
            }
            channel.context.isSessionRestored = runtimeSessionRestored;
        }
        #endregion
    }

    /// <summary>
    /// Pairs a registration request with the id of the response expected for it. The pairing is
    /// fixed, but the request object itself is mutable: handlers set its version, reference id,
    /// encoding and tickets before it is sent.
    /// </summary>
    class RegistrationStep
    {
        private IMessage requestMessage;
        private int responseMessageId;

        public IMessage RequestMessage
        {
            get { return requestMessage; }
        }

        public int ResponseMessageId
        {
            get { return responseMessageId; }
        }

        public RegistrationStep(IMessage request, int responseId)
        {
            requestMessage = request;
            responseMessageId = responseId;
        }
    }
}
