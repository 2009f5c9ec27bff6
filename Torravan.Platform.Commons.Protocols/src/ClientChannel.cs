using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Sockets;
using System.Threading;
using Torravan.Platform.Commons.Collections;
using Torravan.Platform.Commons.Connection;
using Torravan.Platform.Commons.Connection.Configuration;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols.Custom;
using Torravan.Platform.Commons.Protocols.Internal;
using Torravan.Platform.Commons.Threading;

namespace Torravan.Platform.Commons.Protocols
{
    ///<summary>
    /// Client channel is a 'client'-side message channel over TCP/IP.
    ///</summary>
    ///<remarks>
    /// As any channel it uses endpoint to get remote host and port
    /// to connect. In addition the client channel can assign itself any
    /// (random) local port when connects to remote side.
    /// Use <see cref="Open"/> and <see cref="Close"/> to open/clole connection.
    /// Use different overloads of <see cref="Send(Torravan.Platform.Commons.Protocols.IMessage)"/>
    /// and <see cref="Request(Torravan.Platform.Commons.Protocols.IMessage)"/>
    /// to send messages.
    /// Message will be encoded by instance of class <see cref="IMessageCodec"/> and
    /// sent in series of low-level packets. Packets pass through filter <see cref="IInputFilter"/>
    /// on the input side, and passed through <see cref="IOutputFilter"/> on the send side.
    ///</remarks>
    public class ClientChannel : DuplexChannel, IRequestChannelEx, ICustomHandshakeSupport
    {
        /// <summary>
        /// Lock that guards the registering flag. It serializes parking in OnReceived with
        /// InitRegistration, ProcessRegistrationStep and DeliverMessagesToUser, so no message is
        /// parked while the queues are being drained.
        /// </summary>
        private object registeringSynk = new Object();

        /// <summary>
        /// Created anew in every OnOpened, so it is null until the first open; DoRequest throws
        /// while it is null.
        /// </summary>
        private MessageCorrelator correlator;
        private readonly IReferenceBuilder referenceBuilder;
        /// <summary>
        /// When true, a response that matched a waiting request is also passed to base.OnReceived,
        /// but only outside registration.
        /// </summary>
        private bool copyResponse;
        /// <summary>
        /// When set, registration is driven by this handler instead of the ProtocolHandshake step
        /// chain; assigning it through RegistrationHandler also sets registering.
        /// </summary>
        private IRegistrationHandler regHandler;
        /// <summary>
        /// True while a handshake is in progress, and OnReceived parks uncorrelated messages while
        /// it is set. The finally block of FinalyzeRegistration clears it.
        /// </summary>
        private bool registering;
        /// <summary>
        /// Set by Dispose; once set, AsyncHandleCloseConnection no longer waits for the handshake
        /// to become free.
        /// </summary>
        private bool disposing;
        /// <summary>
        /// The last message sent by ProcessRegistrationStep. Its reference is what tells a real
        /// registration response apart from an unsolicited message.
        /// </summary>
        private IMessage _registeringMessage;
        /// <summary>
        /// Holds messages parked during registration, plus a SkippedInputQueue of messages set
        /// aside for delivery after registration. Dispose disposes it and sets it to null.
        /// </summary>
        private SyncQueueResource regSync = new SyncQueueResource();
        ///<summary>
        /// Construct channel to remote TCP/IP server.
        ///</summary>
        ///<param name="messageFactory">message fatory</param>
        ///<param name="endpoint">endpoint to connect to</param>
        ///<param name="referenceBuilder">helper to generate references</param>
        /// <exception cref="System.ArgumentNullException"><em> referenceBulder</em> is <c>null</c></exception>
        public ClientChannel(IMessageFactory messageFactory, Endpoint endpoint, IReferenceBuilder referenceBuilder)
            : base(messageFactory, endpoint ?? Torravan.Platform.Commons.Protocols.Endpoint.EmptyEndpoint)
        {
            // OnUnexpectedHandshakeMessage throws when the queue count is at least this limit.
            // With the value 0, the first unexpected handshake message already fails registration
            // (0 >= 0).
            RegUnsolicitedEventsPassLimit = 0;

            // The base constructor has already run here; a null endpoint was replaced by
            // EmptyEndpoint in the base call, while a null reference builder is rejected.
            if (referenceBuilder == null)
            {
                throw new ArgumentNullException("referenceBuilder", "referenceBuilder is null.");
            }
            this.referenceBuilder = referenceBuilder;
            copyResponse = false;

            // One handshake object serves every open of this channel; NotifyInitiateOpen
            // re-initializes it before each connection attempt.
            _handshake = new ProtocolHandshake(this);
        }

        ///<summary>
        /// Message reference builder.
        ///</summary>
        public virtual IReferenceBuilder ReferenceBuilder
        {
            get { return referenceBuilder; }
        }

        ///<summary>
        /// If <c>true</c> then response is sent also to the Received event
        /// of super class.
        ///</summary>
        public virtual bool CopyResponse
        {
            get { return copyResponse; }
            set { copyResponse = value; }
        }

        ///<summary>
        /// Message correlator
        ///</summary>
        protected MessageCorrelator Correlator
        {
            get { return correlator; }
        }

        ///<summary>
        /// Sends message and waits for response in <c>DefaultTimeout</c>.
        ///</summary>
        ///<param name="message">message to send</param>
        ///<returns>received response or null if timeout expired</returns>
        ///<seealso cref="DuplexChannel.Timeout"/>
        public virtual IMessage Request(IMessage message)
        {
            return Request(message, Timeout);
        }

        ///<summary>
        /// Sends message and waits for response in the <em>timeout</em>.
        ///</summary>
        ///<param name="message">message to send</param>
        ///<param name="timeout">time to wait for response</param>
        ///<returns>received response or null if timeout expired</returns>
        ///<seealso cref="ClientChannel.Timeout"/>
        public virtual IMessage Request(IMessage message, TimeSpan timeout)
        {
            // The open-state check happens here and not in DoRequest, which lets
            // SubmitRegistrationMessage call DoRequest while the channel is still negotiating.
            ThrowNotOpenedOnSend();
            return DoRequest(message, timeout);
        }

        /// Common point for creating <see cref="AsyncRequestResult"/> instances
        protected virtual AsyncRequestResult CreateAsyncRequestResult(IProtocol protocol, MessageCorrelator pCorrelator
            , Torravan.Platform.Commons.Threading.IAsyncInvoker defaultInvoker, IMessage message
            , AsyncCallback asyncCallback, object state
            , TimeSpan timeout
            )
        {
            // Subclasses can override this to supply their own AsyncRequestResult type; this
            // overload takes no channel state counter.
            return new AsyncRequestResult(protocol, pCorrelator, defaultInvoker, message, asyncCallback, state, timeout);
        }

        /// Common point for creating <see cref="AsyncRequestResult"/> instances
        protected virtual AsyncRequestResult CreateAsyncRequestResult(IProtocol protocol, MessageCorrelator pCorrelator
            , Torravan.Platform.Commons.Threading.IAsyncInvoker defaultInvoker, IMessage message
            , AsyncCallback asyncCallback, object state
            , TimeSpan timeout
            , int stateCounter
            )
        {
            // The stateCounter passed here lets EndRequest detect, through
            // result.ChannelChangeStateCounter, that the channel changed state after the request
            // began.
            return new AsyncRequestResult(protocol, pCorrelator, defaultInvoker, message, asyncCallback, state, timeout, stateCounter);
        }

        ///<summary>
        /// Begins send request for the message and waits for response <c>DefaultTimeout</c>
        /// asynchronously.
        ///</summary>
        ///<param name="message">message to send request for</param>
        ///<param name="asyncCallback">callback to call on complete</param>
        ///<param name="state">user object to store into the result</param>
        ///<returns>async result object</returns>
        public virtual IAsyncResult BeginRequest(IMessage message, AsyncCallback asyncCallback, object state)
        {
            return BeginRequest(message, asyncCallback, state, Timeout);
        }

        ///<summary>
        /// Begins send request for the message and waits for response
        /// in the <c>timeout</c> asynchronously.
        ///</summary>
        ///<param name="message">message to send request for</param>
        ///<param name="asyncCallback">callback to call on complete</param>
        ///<param name="state">user object to store into the result</param>
        ///<param name="timeout">time to wait before giving up on response</param>
        ///<returns>async result object</returns>
        public virtual IAsyncResult BeginRequest(IMessage message, AsyncCallback asyncCallback, object state
                                                 , TimeSpan timeout)
        {
            // The timeout is adjusted before any argument validation, so the value stored in the
            // result is the adjusted one.
            timeout = AdjustTimeoutValue(timeout);

            if (message == null) { throw new ArgumentNullException("message"); }

            // The counter is read before the open check, so CheckClosedOnSend catches any state
            // change between this point and the send.
            int stateCounter = ChannelChangeStateCounter;
            ThrowNotOpenedOnSend();

            if (!IsMessageAllowed(message))
            {
                // A disallowed message yields a null IAsyncResult instead of an exception, so
                // callers must check for null before calling EndRequest.
                return null;
            }

            // Asynchronous results are matched to responses only by reference, so messages without
            // one are refused instead of waiting forever.
            if (!(message is IReferenceable))
            {
                throw new ProtocolException(
                    "Can not execute asynchronous request with non-referenceable message. Please use Send(IMessage) method.");
            }
            // The reference is assigned before the result is created and initialized, so the
            // result sees the reference the response will carry.
            EnsureReference(message);

            AsyncRequestResult result = CreateAsyncRequestResult(this, correlator, GetInvoker(), message, asyncCallback, state, timeout, stateCounter);
            if (Logger != null)
            {
                result.EnableLogging(Logger.CreateChildLogger(typeof(AsyncRequestResult).Name));
            }
            result.Initialize();
            // result.Entry is passed so that, if the state changed, the entry is removed from the
            // correlator before ChannelClosedOnSendException is thrown.
            CheckClosedOnSend(stateCounter, message, result.Entry);

            // Send reaches OnSend, which calls EnsureReference again; because the reference
            // already exists, no second reference is created.
            Send(message);
            return result;
        }

        ///<summary>
        /// Ends asynchronous request. Blocks until response received
        /// or the timeout is expired if the response is not yet received.
        ///</summary>
        ///<param name="asyncResult">the object returned by <see cref="BeginRequest(Torravan.Platform.Commons.Protocols.IMessage,System.AsyncCallback,object)"/> method.</param>
        ///<returns>message returned by remote server or null if timeout expired.</returns>
        public virtual IMessage EndRequest(IAsyncResult asyncResult)
        {
            if (asyncResult == null) { throw new ArgumentNullException("asyncResult"); }

            var result = asyncResult as AsyncRequestResult;
            // Only results produced by this channel's BeginRequest are accepted; a foreign
            // IAsyncResult or one from another channel is rejected.
            if (result == null || result.Protocol != this) { throw new ArgumentException("Invalid asyncResult parameter"); }


            // Blocks until the response arrives, the timeout expires or the correlator releases
            // waiters on close.
            IMessage response = result.InternalWaitForCompletion();
            // This throws ChannelClosedOnRequestException when the wait ended because of a close
            // cause, or when the channel state moved on since BeginRequest (other than a single
            // step to Opened).
            ThrowOnClosedChannel(result.FailureCause, result.ChannelChangeStateCounter, result.SourceMessage, response);

            return response;
        }

        /// <summary>
        /// Core of every synchronous request, including the referenceable registration messages
        /// from SubmitRegistrationMessage. It deliberately does not check whether the channel is
        /// open.
        /// </summary>
        protected virtual IMessage DoRequest(IMessage message, TimeSpan timeout)
        {
            // The counter is captured first, before any validation, as the baseline for the state
            // checks after the send and after the wait.
            int stateCounter = ChannelChangeStateCounter;

            timeout = AdjustTimeoutValue(timeout);

            if (message == null) { throw new ArgumentNullException("message"); }

            if (!IsMessageAllowed(message))
            {
                // A disallowed message returns null, which the caller cannot tell apart from a
                // timed-out request.
                return null;
            }

            LogChannelState();
            EnsureReference(message);

            if (correlator == null)
            {
                throw new ArgumentNullException("correlator is null. (Channel is not opened?)");
            }
            // The entry is registered before Send, so a response that arrives immediately after
            // sending can already be matched in OnReceived.
            MessageCorrelator.MessageEntry entry = correlator.RegisterMessage(message);
            CheckClosedOnSend(stateCounter, message, entry);

            Send(message);

            if (Logger.IsDebugEnabled)
            {
                if (HiddenAttributesList != null)
                {
                    // When HiddenAttributesList is set, messages are logged through the ToString
                    // overload that takes that list, both here and below.
                    Logger.DebugFormat("{0}: Waiting for response on message...\n{1}"
                        , LogObject, message.ToString(true, true, HiddenAttributesList));
                }
                else
                {
                    Logger.DebugFormat("{0}: Waiting for response on message...\n{1}"
                        , LogObject, message);
                }
            }


            IMessage response = null;
            // With no entry there is nothing to wait on, and null is returned at once.
            if (entry != null)
            {
                // Returns null when the timeout expires without a matching response.
                response = correlator.Wait(entry, timeout);

                // Checked right after the wait: a close cause with no response, or a state change
                // during the wait, turns into ChannelClosedOnRequestException.
                ThrowOnClosedChannel(entry.FailureCause, stateCounter, message, response);
                if (Logger.IsDebugEnabled)
                {
                    if (HiddenAttributesList != null)
                    {
                        if (response == null)
                        {
                            Logger.DebugFormat("{0}: Got no response message in given timeout for request:\n{1}"
                                , LogObject, message.ToString(true, true, HiddenAttributesList));
                        }
                        else
                        {
                            Logger.DebugFormat("{0}: Response is received.\n{1}"
                                , LogObject, response.ToString(true, true, HiddenAttributesList));
                        }
                    }
                    else
                    {
                        if (response == null)
                        {
                            Logger.DebugFormat("{0}: Got no response message in given timeout for request:\n{1}"
                                , LogObject, message);
                        }
                        else
                        {
                            Logger.DebugFormat("{0}: Response is received.\n{1}"
                                , LogObject, response);
                        }
                    }
                }
            }

            LogChannelState();
            return response;
        }

        /// <summary>
        /// A negative stateCounter disables the check. Otherwise the captured counter is compared
        /// with the current one: captured 5 and current 6 with State Opened is accepted, while
        /// current 7 or any other state throws.
        /// </summary>
        private void CheckClosedOnSend(int stateCounter, IMessage message, MessageCorrelator.MessageEntry entry)
        {
            int currentStateCounter = ChannelChangeStateCounter;

            if (stateCounter >= 0)
            {
                if (stateCounter != currentStateCounter)
                {
                    // Exactly one state change ending in Opened is treated as the expected
                    // opening-to-opened transition and is tolerated.
                    if (State == ChannelState.Opened && currentStateCounter - stateCounter == 1)
                    {
                        //Expected state opening->opened while yet in send-cycle.
                        //This might happen in m_buf.cnf-aware channels.
                        return;
                    }

                    if (Logger != null && Logger.IsDebugEnabled)
                    {
                        Logger.DebugFormat("{0}: Channel state has been changed to '{1}'.Can't send message{2}", LogObject, State, message == null ? "." : ":\n" + message);
                    }
                    // Removing the entry keeps an unsent request from staying registered in the
                    // correlator.
                    if (entry != null && correlator != null)
                    {
                        correlator.RemoveEntry(entry);
                    }
                    throw new ChannelClosedOnSendException("Channel state had changed before the message was sent.");
                }
            }
        }

        /// <summary>
        /// Runs after the response wait. A missing response with a failure cause always throws and
        /// keeps that cause as the inner exception. Otherwise the state counter is compared the
        /// same way as in CheckClosedOnSend, so even a received response is discarded with an
        /// exception when the counter moved in any other way.
        /// </summary>
        private void ThrowOnClosedChannel(Exception failureCause, int stateCounter, IMessage sourceMessage, IMessage responseMessage)
        {
            if (responseMessage == null && failureCause != null)
            {
                if (Logger != null && Logger.IsDebugEnabled)
                {
                    if (sourceMessage != null)
                    {
                        Logger.DebugFormat("{0}: Response has not been received 'cause a channel is closed. Source message:\n{1}", LogObject, sourceMessage);
                    }
                }
                throw new ChannelClosedOnRequestException("Got no response message because channel has been closed", failureCause);
            }

            int currentStateCounter = ChannelChangeStateCounter;
            ChannelState curState = State;

            if (stateCounter >= 0)
            {
                if (stateCounter != currentStateCounter)
                {
                    if (curState == ChannelState.Opened && currentStateCounter - stateCounter == 1)
                    {
                        //Expected state opening->opened while yet in send-cycle.
                        //This might happen in m_buf.cnf-aware channels.
                        return;
                    }

                    // Closed and any other changed state throw the same exception type; only the
                    // message and the debug log differ.
                    if (curState == ChannelState.Closed)
                    {
                        if (Logger != null && Logger.IsDebugEnabled)
                        {
                            if (sourceMessage != null)
                            {
                                Logger.DebugFormat("{0}: Response has not been received 'cause a channel is closed. Source message:\n{1}", LogObject, sourceMessage);
                            }
                        }
                        throw new ChannelClosedOnRequestException("Got no response message because channel has been closed", null);
                    }
                    if (Logger != null && Logger.IsDebugEnabled)
                    {
                        if (sourceMessage != null)
                        {
                            Logger.DebugFormat("{0}: Got no response message because channel state has been changed. Source message:\n{1}", LogObject, sourceMessage);
                        }
                    }
                    throw new ChannelClosedOnRequestException("Got no response message because channel state has been changed", null);
                }
            }
        }

        ///<summary>
        /// Sets the connection configuration.
        ///</summary>
        public override void Configure(IConnectionConfiguration connectionConfiguration)
        {
            base.Configure(connectionConfiguration);
        }

        protected override void OnSend(IMessage message)
        {
            EnsureReference(message);
            base.OnSend(message);
        }

        /// <summary>
        /// Creates a reference only when the message has none, so a reference the caller set
        /// already is kept as it is.
        /// </summary>
        private void EnsureReference(IMessage message)
        {
            object reference = referenceBuilder.RetrieveReference(message);
            if (reference == null)
            {
                reference = referenceBuilder.CreateReference();
                referenceBuilder.UpdateReference(message, reference);
                if (Logger.IsDebugEnabled)
                {
                    if (HiddenAttributesList != null)
                    {
                        Logger.DebugFormat("Reference {0} added to the message\n{1}"
                                , reference, message.ToString(true, true, HiddenAttributesList));
                    }
                    else
                    {
                        Logger.DebugFormat("Reference {0} added to the message\n{1}"
                                , reference, message);

                    }
                }
            }
        }

        /// <summary>
        /// Runs on the thread pool. While a handshake is active and the channel is not being
        /// disposed, it first waits up to OpenTimeout for parked handshake messages to be
        /// processed, then performs the base close handling.
        /// </summary>
        internal override void AsyncHandleCloseConnection(Exception cause, int counter)
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                if (registering && !disposing)
                {
                    _handshake.WaitForFree(OpenTimeout);
                }
                base.AsyncHandleCloseConnection(cause, counter);
            });
        }

        /// <summary>
        /// Correlation is tried first and outside the lock; a message that matches a waiting
        /// request is never parked.
        /// </summary>
        protected override void OnReceived(object message)
        {
            bool allowCorrelate = false;
            bool isRegistering = false;

            if (correlator != null)
            {
                // Objects that are not IMessage are passed to Correlate as null.
                allowCorrelate = correlator.Correlate(message as IMessage) != null;
            }

            lock (registeringSynk)
            {
                isRegistering = registering;
                // During registration, every uncorrelated message is parked in regSync and this
                // method returns without delivering it.
                if (isRegistering && !allowCorrelate)
                {
                    regSync.Put(message);
                    // With a handler, each parked message starts one asynchronous
                    // ProcessRegistrationStep, unless the channel overrides
                    // SubmitRegistrationMessage.
                    if (regHandler != null)
                    {
                        // A channel that submits its registration itself polls them in ProcessRegistration.
                        if (!SubmitsRegistration)
                        {
                            ProcessRegistrationStepDelegate prsDelegate = ProcessRegistrationStep;
                            var asyncMethod = prsDelegate.BeginInvoke(null, this);
                        }
                    }
                    else
                    {
                        // Without a handler, the handshake is marked busy;
                        // WaitForRegistrationComplete handles the parked message and frees it
                        // again once the queue is empty.
                        _handshake.SetBusy();
                    }
                    return;
                }
            }

            // isRegistering holds the value read under the lock, so a correlated message that
            // arrives during registration reaches neither the base class nor the user, even when
            // CopyResponse is set.
            if (!isRegistering)
            {
                // Outside registration, uncorrelated messages always go to the base class;
                // correlated responses go there only when CopyResponse is true.
                if (!allowCorrelate || CopyResponse)
                {
                    base.OnReceived(message);
                }
            }
        }

        protected IRegistrationHandler RegistrationHandler
        {
            get => regHandler;
            // Assigning any non-null handler sets registering to true and assigning null clears
            // it. The handler field itself is written outside the lock.
            set
            {
                regHandler = value;
                lock (registeringSynk)
                {
                    registering = value != null;
                }
            }
        }

        [Obsolete("Do not use this feature directly, because server should not send any unsolicited messages during handshake procedure.")]
        public int RegUnsolicitedEventsPassLimit { get; set; }

        /// <summary>
        /// The queue is regSync.SkippedInputQueue, so the limit counts the messages already set
        /// aside. With a limit of 2, the first two unexpected messages are queued (counts 0 and 1)
        /// and the third throws RegistrationException.
        /// </summary>
        protected virtual void OnUnexpectedHandshakeMessage(IMessage request, IMessage response, Queue queue)
        {
            if (queue.Count >= RegUnsolicitedEventsPassLimit)
            {
                RegistrationException e = new RegistrationException(string.Format("[{0}] Too many unaccepted unsolicited messages", EndpointInfo));
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error("Protocol has got too many unaccepted unsolicited messages during handshake procedure", e);
                }
                throw e;
            }
            queue.Enqueue(response);
        }

        /// <summary>
        /// Allowed only while the channel is closed; the resolver is stored in the connection
        /// context under "dns-resolver".
        /// </summary>
        public void SetAddressResolver(ISocketAddressResolver resolver)
        {
            ThrowNotClosed();

            ConnectionContext.SetAttribute("dns-resolver", resolver);
        }

        /// <summary>
        /// Parses "key=value;key=value". CR and LF are removed rather than replaced, so "a=1;\nb=2"
        /// becomes "a=1;b=2" and then {a:"1", b:"2"}. Keys and values are trimmed, only the first
        /// '=' splits, and a repeated key keeps its last value.
        /// </summary>
        public void SetAddressResolverParams(string parameters)
        {
            if (parameters == null) throw new ArgumentNullException("parameters");

            // Replace all newlines with space
            parameters = parameters.Replace("\n", "").Replace("\r", "").Trim();

            Dictionary<string, object> dstParams = new Dictionary<string, object>();
            if (!string.IsNullOrEmpty(parameters))
            {
                foreach (string param in parameters.Split(';'))
                {
                    int i = param.IndexOf('=');
                    // Rejects any part without a key before '=': "=x" gives i = 0 and a part with
                    // no '=' gives -1. A trailing ';' therefore also throws, because it produces
                    // an empty part.
                    if (!(i > 0))
                    {
                        throw new ArgumentException("Invalid Custom DNS Resolver param declaration: '" + param + "'");
                    }

                    string key = param.Substring(0, i).Trim();
                    dstParams[key] = param.Substring(i + 1).Trim();
                }
            }

            // An empty or whitespace-only string still reaches the dictionary overload, with no
            // entries.
            SetAddressResolverParams(dstParams);
        }

        /// <summary>
        /// Resolution order is an instance under "dns-resolver" first, else a class named by
        /// "dns-resolver-class" loaded from the optional "dns-resolver-library". A non-string class
        /// value becomes null and is ignored.
        /// </summary>
        public void SetAddressResolverParams(IDictionary<string, object> parameters)
        {
            ThrowNotClosed();

            if (parameters == null) throw new ArgumentNullException("parameters");

            object resolverInstance;
            resolverInstance = parameters.ContainsKey("dns-resolver") ? parameters["dns-resolver"] : null;
            if (resolverInstance == null)
            {
                string resolverClassName = parameters.ContainsKey("dns-resolver-class") 
                    ? parameters["dns-resolver-class"] as string : null;

                string resolverLibrary = parameters.ContainsKey("dns-resolver-library") 
                    ? parameters["dns-resolver-library"] as string : null;
                if (!string.IsNullOrEmpty(resolverClassName))
                {
                    Type resolverType = PsdkLibraryLoader.GetTypeByName(resolverClassName, resolverLibrary);
                    if (resolverType == null)
                    {
                        throw new ArgumentException("Failed to get Custom DNS resolver class " + resolverClassName);
                    }

                    // Any failure to construct the resolver is reported as
                    // ProtocolSecurityException, without the original exception attached.
                    try
                    {
                        resolverInstance = Activator.CreateInstance(resolverType);
                    }
                    catch (Exception)
                    {
                        throw new ProtocolSecurityException("Failed to create instance of external DNS resolver");
                    }
                }
            }

            // A new resolver replaces the existing one, and a warning is logged when one was
            // already set.
            if (resolverInstance is ISocketAddressResolver)
            {
                if (ConnectionContext.GetAttribute("dns-resolver") != null && Logger != null && Logger.IsWarnEnabled)
                {
                    Logger.WarnFormat("Overriding AddressResolver instance to {0}", resolverInstance.GetType().Name);
                }
                ConnectionContext.SetAttribute("dns-resolver", (ISocketAddressResolver)resolverInstance);
            }
            else if (resolverInstance != null)
            {
                // A value that does not implement ISocketAddressResolver is refused, and in that
                // case the parameters are not stored.
                throw new ArgumentException("Wrong DNS resolver is provided: " + resolverInstance.GetType().Name + " (must implement ISocketAddressResolver interface)");
            }
            // A copy of the parameters is stored on every path that does not throw, including when
            // no resolver was supplied at all.
            ConnectionContext.SetAttribute("dns-resolver-params", new Dictionary<string, object>(parameters));
        }

        /// <summary>
        /// Chooses how registration runs. With no handler and ConnectionRegistering set, the
        /// handshake completes at once but registering stays true, so messages are parked until
        /// DeliverMessagesToUser. With no handler otherwise, the step chain starts. With a handler,
        /// the handler-driven exchange starts on another thread.
        /// </summary>
        private void InitRegistration()
        {
            if (Logger != null && Logger.IsDebugEnabled)
            {
                Logger.DebugFormat("{0}: Starting registration...", LogObject);
            }
            LogChannelState();
            lock (registeringSynk)
            {
                if (regHandler == null)
                {
                    if (ConnectionRegistering)
                    {
                        // connection library wants to handle registration in its way
                        _handshake.CompleteRegistration();
                        registering = true;
                    }
                    else
                    {
                        registering = _handshake.StartRegistration();
                    }
                    // Sends the messages the current step queued during its Initialize, while
                    // registeringSynk is still held.
                    _handshake.SendRegistrationMessages();
                }
                else
                {
                    registering = true;
                    // Clearing the last registration message keeps references from an earlier open
                    // from matching new responses.
                    _registeringMessage = null;                    
                    if (SubmitsRegistration)
                    {
                        // Channels that override SubmitRegistrationMessage run the whole
                        // synchronous loop on a pool thread, and the opening thread returns at
                        // once.
                        ThreadPool.QueueUserWorkItem(RunRegistration);
                        return;
                    }
                    ProcessRegistrationStepDelegate prsDelegate = ProcessRegistrationStep;
                    // The first step finds no parked response, so it only fetches and sends the
                    // handler's first registration message.
                    var asyncMethod = prsDelegate.BeginInvoke(null, this);
                }
            }
        }

        /// <summary>
        /// Returns true when either side lacks a reference, or when both references are equal.
        /// Otherwise the response is set aside in SkippedInputQueue for delivery after registration
        /// and false is returned.
        /// </summary>
        private bool CheckMessageCorrelation(IMessage response)
        {
            if (!(response is IReferenceable))
            {
                return true;
            }
            if (!(_registeringMessage is IReferenceable))
            {
                return true;
            }
            object registrationReference =((IReferenceable)_registeringMessage).RetrieveReference();
            object responseReference = ((IReferenceable)response).RetrieveReference();
            if (registrationReference != null && registrationReference.Equals(responseReference))
            {
                return true;
            }
            regSync.SkippedInputQueue.Enqueue(response);
            return false;
        }

        /// <summary>
        /// Processes one parked message per call, under registeringSynk so steps never interleave
        /// with parking in OnReceived. When Take yields null, response handling is skipped and the
        /// next registration message is sent.
        /// </summary>
        private void ProcessRegistrationStep()
        {
            lock (registeringSynk)
            {
                try
                {
                    IMessage response = regSync.Take() as IMessage;

                    if (response != null)
                    {
                        if (!CheckMessageCorrelation(response))
                        {
                            return;
                        }
                        if (Logger != null && Logger.IsDebugEnabled)
                        {
                            Logger.Debug("Start handling of registation message...");
                        }
                        // A rejected response that carries the registration message's reference
                        // means the server refused registration. Any other rejected message is
                        // treated as unsolicited and counted against
                        // RegUnsolicitedEventsPassLimit.
                        if (!regHandler.HandleResponse(response))
                        {
                            bool accepted = false;
                            if (_registeringMessage is IReferenceable &&
                                response is IReferenceable)
                            {
                                var registrationReference =
                                    ((IReferenceable) _registeringMessage).RetrieveReference();
                                var responseReference =
                                    ((IReferenceable) response).RetrieveReference();

                                accepted = registrationReference != null && registrationReference.Equals(responseReference);
                            }

                            if (accepted)
                            {
                                if (Logger != null && Logger.IsDebugEnabled)
                                {
                                    Logger.Debug("Response is not accepted, registration failed, closing channel");
                                }
                                throw new RegistrationException(
                                    string.Format("[{0}] Client registration failed", EndpointInfo), response);
                            }
                            OnUnexpectedHandshakeMessage(_registeringMessage, response, regSync.SkippedInputQueue);

                            return;
                        }

                        // Completing the handshake signals the event that OnOpened waits on.
                        if (regHandler.IsRegistrationComplete)
                        {
                            _handshake.CompleteRegistration();
                            return;
                        }
                    }

                    // Reached after a null take, or after an accepted response while registration
                    // is still incomplete; the handler's next message is sent.
                    _registeringMessage = regHandler.GetRegistrationMessage();
                    if (_registeringMessage != null)
                    {
                        DoSend(_registeringMessage);
                    }
                }
                catch (ProtocolException pe)
                {
                    // Every failure aborts the handshake, which records the exception and wakes
                    // OnOpened; OnOpened then maps and rethrows it.
                    _handshake.AbortRegistration(pe);
                }
                catch (ThreadInterruptedException tie)
                {
                    _handshake.AbortRegistration(new RegistrationException(string.Format("[{0}] Interrupted while registering", EndpointInfo), tie));
                }
                catch (Exception e)
                {
                    if (Logger != null && Logger.IsErrorEnabled)
                        Logger.Error(e.Message);
                    _handshake.AbortRegistration(new RegistrationException(string.Format("[{0}] Exception while registering", EndpointInfo), e));
                }
            }
        }

        /// <summary>
        /// Synchronous registration loop for channels that override SubmitRegistrationMessage.
        /// HandleResponse is called even with a null response. A rejected non-null response either
        /// fails registration (same reference) or is counted as unexpected, after which the loop
        /// only waits for the next response. An accepted or null response ends the loop when the
        /// handler reports completion, and otherwise the next message is submitted.
        /// </summary>
        private void ProcessRegistration()
        {
            if (regHandler != null)
            {
                LogChannelState();

                if (Logger != null && Logger.IsDebugEnabled)
                {
                    Logger.DebugFormat("{0}: Starting registration...", LogObject);
                }

                // Anything parked before the loop starts is discarded.
                regSync.Clear();

                try
                {
                    IMessage registeringMessage = regHandler.GetRegistrationMessage();
                    IMessage response = SubmitRegistrationMessage(registeringMessage);

                    while (true)
                    {
                        if (!regHandler.HandleResponse(response) && response != null)
                        {
                            bool accepted = false;
                            if (registeringMessage is IReferenceable && response is IReferenceable)
                            {
                                var source = (registeringMessage as IReferenceable).RetrieveReference();
                                var target = (response as IReferenceable).RetrieveReference();

                                accepted = source != null && source.Equals(target);
                            }

                            if (accepted)
                            {
                                if (Logger.IsDebugEnabled)
                                {
                                    Logger.Debug("Response is not accepted, registration failed, closing channel");
                                }
                                throw new RegistrationException("Client registration failed", response);
                            }
                            else
                            {
                                OnUnexpectedHandshakeMessage(registeringMessage, response, regSync.SkippedInputQueue);
                                response = SubmitRegistrationMessage(null);
                            }
                        }
                        else
                        {
                            if (regHandler.IsRegistrationComplete)
                            {
                                break;
                            }
                            else
                            {
                                registeringMessage = regHandler.GetRegistrationMessage();
                                response = SubmitRegistrationMessage(registeringMessage);
                            }
                        }
                    }
                }
                catch (ProtocolException)
                {
                    // ProtocolExceptions pass through unchanged; interruptions and other failures
                    // are wrapped, and RunRegistration turns them into a handshake abort.
                    throw;
                }
                catch (ThreadInterruptedException tie)
                {
                    throw new ProtocolException("Interrupted while registering", tie);
                }
                catch (Exception e)
                {
                    Logger.Error(e.Message);
                    throw new ProtocolException("Exception while registering", e);
                }
            }
        }

        /// <summary>
        /// True for a channel that overrides SubmitRegistrationMessage: its registration runs
        /// through ProcessRegistration, the loop that calls it.
        /// </summary>
        private bool SubmitsRegistration
        {
            get
            {
                // GetMethod with Instance and NonPublic returns the most derived override, whose
                // DeclaringType is the overriding class. The lookup runs through reflection on
                // every access.
                return GetType().GetMethod("SubmitRegistrationMessage", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .DeclaringType != typeof(ClientChannel);
            }
        }

        /// <summary>
        /// Runs ProcessRegistration off the opening thread, with the channel negotiating so that
        /// registration requests may be sent, and completes or aborts the handshake OnOpened waits on.
        /// </summary>
        private void RunRegistration(object state)
        {
            try
            {
                // Negotiating is set first because SubmitRegistrationMessage sends referenceable
                // messages only in Initialized, Negotiating or Opened.
                SetState(ChannelState.Negotiating);
                ProcessRegistration();
                _handshake.CompleteRegistration();
            }
            catch (Exception e)
            {
                _handshake.AbortRegistration(e);
            }
        }

        /// <summary>
        /// A referenceable message goes through DoRequest, so its response is matched by the
        /// correlator and never parked, and a timeout yields null. Any other message is sent, and
        /// the reply is then polled from regSync for up to Timeout, with a timeout there raising an
        /// exception. Passing null only polls, which ProcessRegistration uses after an unexpected
        /// message.
        /// </summary>
        protected virtual IMessage SubmitRegistrationMessage(IMessage regMessage)
        {
            IMessage response = null;
            TimeSpan responseTimeout = Timeout;

            if (regMessage is IReferenceable)
            {
                // Outside Initialized, Negotiating or Opened the message is not sent and null is
                // returned with a warning.
                if (State == ChannelState.Initialized || State == ChannelState.Negotiating || State == ChannelState.Opened)
                {
                    response = DoRequest(regMessage, responseTimeout);
                }
                else
                {
                    if ((Logger != null) && (Logger.IsWarnEnabled))
                    {
                        Logger.Warn("Can not register. Channel is not opened.");
                    }
                    LogChannelState();
                }
            }
            else
            {
                if (regMessage != null)
                {
                    DoSend(regMessage);
                }

                var regResponse = regSync.Poll(responseTimeout);
                if (regResponse == null)
                {
                    ThrowTimeout("register client");
                }
                response = (IMessage)regResponse;
            }

            return response;
        }

        /// <summary>
        /// Draining under registeringSynk holds back OnReceived until registering is false, so
        /// parked messages reach the user before any message that arrives later.
        /// </summary>
        protected sealed override void DeliverMessagesToUser()
        {
            lock (registeringSynk)
            {
                FinalyzeRegistration();
            }
        }

        /// <summary>
        /// The early returns still run the finally block, so registering is cleared after an abort
        /// too. Set-aside messages are delivered first, then the parked ones; parked objects that
        /// are not IMessage are only logged, while set-aside ones are delivered whatever their
        /// type.
        /// </summary>
        private void FinalyzeRegistration()
        {
            try
            {
                if (_handshake.IsAborted)
                {
                    return;
                }

                if (!registering)
                {
                    return; // already registered
                }

                if (Logger != null && Logger.IsDebugEnabled)
                {
                    Logger.Debug("Finalyze registration");
                }

                // если были сообщения во время регистрации они остались в queue	
                object o;
                while ((o = regSync.PoolSkipped()) != null)
                {
                    if (o is IMessage && Logger != null && Logger.IsDebugEnabled)
                    {
                        Logger.Debug("Delivering message: " + (o as IMessage).Name);
                    }
                    base.OnReceived(o);
                }

                while ((o = regSync.Take()) != null)
                {
                    if (o is IMessage)
                    {
                        if (Logger != null && Logger.IsDebugEnabled)
                        {
                            Logger.Debug("Delivering message: " + (o as IMessage).Name);
                        }
                        base.OnReceived(o);
                    }
                    else if (Logger != null && Logger.IsWarnEnabled)
                    {
                        Logger.WarnFormat("Unexpected event during handshake procedure: {0}", o);
                    }
                }
            }
            catch (InvalidPacketSizeException ipse)
            {
                // Packet size problems during the drain are reported as ProtocolIOException; other
                // non-protocol failures are wrapped in RegistrationException.
                throw new ProtocolIOException(String.Format("[{0}] Exception while registering", EndpointInfo), ipse);
            }
            catch (ProtocolException pe)
            {
                throw pe;
            }
            catch (Exception e)
            {
                throw new RegistrationException(String.Format("[{0}] Exception while registering", EndpointInfo), e);
            }
            finally
            {
                registering = false;
                if (Logger != null && Logger.IsDebugEnabled)
                {
                    Logger.Debug(_handshake.IsAborted ? "Registration aborted" : "Registration finished");
                }
                LogChannelState();
            }
        }

        /// <summary>
        /// Maps the stored handshake exception to what OnOpened throws. The checks run in order and
        /// the first matching type wins; an unmatched type gives null, and OnOpened then throws the
        /// original exception unchanged.
        /// </summary>
        private Exception ResolveRegistrationException()
        {
            if (_handshake.RegistrationException == null)
            {
                return null;
            }
            if (_handshake.RegistrationException is InvalidPacketSizeException)
            {
                return new ProtocolException("Error opening connection", _handshake.RegistrationException);
            }
            if (_handshake.RegistrationException is ConnectionException)
            {
                return new RegistrationException("Error opening connection", _handshake.RegistrationException);
            }
            if (_handshake.RegistrationException is ProtocolTimeoutException)
            {
                return new RegistrationTimeoutException("Handshake timeout", _handshake.RegistrationException);
            }
            if (_handshake.RegistrationException is RegistrationException)
            {
                return _handshake.RegistrationException;
            }
            return null;
        }

        protected override void OnOpened()
        {
            // A fresh correlator for each open, before registration begins, so referenceable
            // registration requests can already be matched.
            correlator = new MessageCorrelator(referenceBuilder);
            if (Logger != null)
            {
                correlator.EnableLogging(Logger.CreateChildLogger("MessageCorrelator"));
            }
            // The custom first step must be installed before InitRegistration, because
            // StartRegistration initializes whatever step is current.
            SetCustomHandshake();

            InitRegistration();
            // Without a handler, this wait is also what drives the step chain, by polling parked
            // messages on the opening thread. Exceeding OpenTimeout raises a handshake timeout.
            if (!_handshake.IsAborted && !_handshake.WaitForRegistrationComplete(OpenTimeout))
            {
                throw new RegistrationTimeoutException(string.Format("[{0}] Handshake timeout ({1} ms)", EndpointInfo, OpenTimeout.TotalMilliseconds));
            }

            // base.OnOpened is reached only when no registration exception was recorded.
            if (_handshake.RegistrationException != null)
            {
                var resolvedException = ResolveRegistrationException();
                if (resolvedException != null)
                {
                    _handshake.UpdateRegisrationException(resolvedException);
                }

                _handshake.RegistrationException.PreserveStackTrace();
                throw _handshake.RegistrationException;
            }

            base.OnOpened();
        }

        /// <summary>
        /// Releasing the correlator's waiters with the close cause, null when closedEventArgs is
        /// missing, lets blocked DoRequest and EndRequest calls return; ThrowOnClosedChannel then
        /// raises ChannelClosedOnRequestException.
        /// </summary>
        protected override void OnClosed()
        {
            regSync.Put(null);

            Exception cause = closedEventArgs == null ? null : closedEventArgs.Cause;

            if (correlator != null)
            {
                correlator.ReleaseWaiters(cause);
            }
            base.OnClosed();
        }

        /// <summary>
        /// Besides releasing waiters, the handshake is aborted with the same cause so the wait in
        /// OnOpened ends; AbortRegistration ignores repeated calls.
        /// </summary>
        protected override void CancelOpenning()
        {
            Exception cause = closedEventArgs == null ? null : closedEventArgs.Cause;

            if (correlator != null)
            {
                correlator.ReleaseWaiters(cause);
            }

            if (_handshake != null)
            {
                _handshake.AbortRegistration(cause);
            }

            regSync.Put(null);

            base.CancelOpenning();
        }

        ///<summary>
        /// If <c>true</c> the channel doesn't perform any handshake,
        /// but fires events in an order
        /// <c>Initialized->Opening->Registering->Opened</c>.
        ///</summary>
        /// <returns>true in default channel</returns>
        protected virtual bool ConnectionRegistering
        {
            // Read by NotifyInitiateOpen to preset registering, and by InitRegistration to skip
            // the handshake exchange.
            get { return false; }
        }


        /// <summary>
        /// Runs before the connection opens. It clears parked messages and resets the handshake,
        /// then presets registering. Unless ConnectionRegistering is true, messages arriving before
        /// InitRegistration go straight to the user.
        /// </summary>
        protected sealed override void NotifyInitiateOpen()
        {
            regSync.Clear();
            _handshake.Initialize();

            base.NotifyInitiateOpen();
            lock (registeringSynk)
            {
                registering = ConnectionRegistering;
            }

            // The external transport is looked up from the protocol description and endpoint, and
            // installed only when one is found.
            var transport = ExternalTransportLoader.GetExternalTransport(this.ProtocolDescription, this.Endpoint, Logger);
            if (transport != null)
            {
                SetExternalTransport(transport);
            }
        }

        /// <summary>
        /// Repeated calls do nothing. The base is disposed first, then the handler when it is
        /// IDisposable, then regSync (which is also set to null) and the correlator.
        /// </summary>
        public override void Dispose()
        {
            if (disposing) return;
            disposing = true;

            base.Dispose();

            if (regHandler is IDisposable)
            {
                (regHandler as IDisposable).Dispose();
            }
            regHandler = null;

            regSync.Dispose();
            regSync = null;

            if (correlator != null)
            {
                correlator.Dispose();
            }

            GC.SuppressFinalize(this);
        }

        #region ClientChannel handshake

        /// <summary>
        /// Signature used to run ProcessRegistrationStep asynchronously through BeginInvoke.
        /// </summary>
        private delegate void ProcessRegistrationStepDelegate();

        /// <summary>
        /// Handler for a one-message registration: the same message is returned on every request,
        /// and IsResponseAccepted alone decides success. An accepted response marks completion and
        /// returns true. A null response marks completion and throws, and any other response
        /// returns false so the channel treats it as a rejection or as unsolicited.
        /// </summary>
        public abstract class SimpleRegistrationHandler : AbstractLogEnabled, IRegistrationHandler, IDisposable
        {
            private bool regComplete;
            private IMessage registrationMessage;
            private ClientChannel clientChannel;

            private bool disposing;

            /// <summary>
            /// Initializes a new instance of the <see cref="SimpleRegistrationHandler"/> class.
            /// </summary>
            /// <param name="registrationMessage">The registration message.</param>
            /// <param name="channel">The channel.</param>
            protected SimpleRegistrationHandler(IMessage registrationMessage, ClientChannel channel)
            {
                if (registrationMessage == null)
                {
                    throw new ArgumentNullException("registrationMessage", "registrationMessage is null");
                }

                if (channel == null)
                {
                    throw new ArgumentNullException("channel", "ClientChannel is null");
                }

                this.registrationMessage = registrationMessage;
                clientChannel = channel;
            }

            /// <summary>
            /// Gets the registration message.
            /// </summary>
            /// <returns></returns>
            public IMessage GetRegistrationMessage()
            {
                return registrationMessage;
            }

            /// <summary>
            /// Handles the response.
            /// </summary>
            /// <param name="response">The response.</param>
            /// <returns>true</returns>
            /// <exception cref="Torravan.Platform.Commons.Protocols.ProtocolException">null</exception>
            public bool HandleResponse(IMessage response)
            {
                // The completion flag is reset on each call, so it reflects only the latest
                // response.
                regComplete = false;
                bool isAccepted = IsResponseAccepted(response);
                if (isAccepted)
                {
                    regComplete = true;
                    return true;
                }

                if (response == null)
                {
                    regComplete = true;
                    throw new ProtocolException("Registration stopped (server response lost)");
                }
                else
                {
                    return false;
                }
            }

            protected abstract bool IsResponseAccepted(IMessage response);

            /// <summary>
            /// Gets a value indicating whether this instance is registration complete.
            /// </summary>
            /// <value>
            /// <c>true</c> if this instance is registration complete; otherwise, <c>false</c>.
            /// </value>
            public bool IsRegistrationComplete
            {
                get { return regComplete; }
            }

            public virtual void Dispose()
            {
                if (disposing) return;
                disposing = true;

                registrationMessage = null;
                clientChannel = null;

                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Supplies the first step that SetCustomHandshake installs on every open.
        /// </summary>
        public interface ICustomHandshakeInitializer
        {
            IProtocolHandshakeStep FirstHandshakeStep { get; }
        }

        /// <summary>
        /// ProtocolHandshake interprets the return values: Initialize returns the step that becomes
        /// current, with null ending the handshake. HandleResponse returns the same step to stay,
        /// another step to advance, or null to finish, and an exception ends the handshake with
        /// that error.
        /// </summary>
        public interface IProtocolHandshakeStep
        {
            IMessage RegistarationMessage { get; }

            IProtocolHandshakeStep HandleResponse(IMessage response);

            IProtocolHandshakeStep Initialize(ClientChannel channel);
        }

        #region Protocol Handshake

        private ProtocolHandshake _handshake;

        /// <summary>
        /// Step-chain handshake shared by one channel across opens. _registrationComplete is
        /// signaled on completion or abort, and _handShakeFree is cleared while parked handshake
        /// messages remain unprocessed.
        /// </summary>
        private class ProtocolHandshake
        {
            #region ResponsHandler

            private delegate void ResponseHandler();

            #endregion ResponsHandler

            #region Private Variables

            private readonly object _syncObject = new object();
            private readonly ManualResetEvent _registrationComplete = new ManualResetEvent(false);
            /// <summary>
            /// Filled by step Initialize and emptied by SendRegistrationMessages; it is locked on
            /// itself, separately from _syncObject.
            /// </summary>
            private readonly Queue<IMessage> _messageQueue = new Queue<IMessage>(); // Registration messages queue
            private IProtocolHandshakeStep _currentStep;
            /// <summary>
            /// Volatile so AbortRegistration and WaitForFree can read it without taking the lock.
            /// </summary>
            private volatile bool _isAborted;
            private readonly ClientChannel _channel;
            private Exception _registrationException;
            /// <summary>
            /// Starts signaled, meaning free; OnReceived resets it when a message is parked without
            /// a handler.
            /// </summary>
            private ManualResetEvent _handShakeFree = new ManualResetEvent(true);
            private volatile bool _isStarted;

            #endregion Private Variables

            #region Public Methods

            internal void SetBusy()
            {
                _handShakeFree.Reset();
            }

            internal void SetFree()
            {
                _handShakeFree.Set();
            }

            /// <summary>
            /// Returns at once when the handshake never started, was aborted or is already free.
            /// Otherwise it waits up to the timeout and ignores whether the wait succeeded.
            /// </summary>
            internal void WaitForFree(TimeSpan timeout)
            {
                if (!_isStarted)
                {
                    return;
                }

                if (_isAborted)
                {
                    return;
                }

                if (_handShakeFree.WaitOne(0))
                {
                    return;
                }

                var logger = _channel.Logger;

                if (logger != null && logger.IsDebugEnabled)
                {
                    logger.Debug("Waiting for channel handshake message processing...");
                }
                _handShakeFree.WaitOne(timeout);
                if (logger != null && logger.IsDebugEnabled)
                {
                    logger.Debug("Waiting for channel handshake message processing is completed.");
                }
            }

            internal ProtocolHandshake(ClientChannel channel)
            {
                _channel = channel;
            }

            /// <summary>
            /// Called for each open; it resets the abort flag, error and completion signal and
            /// frees the handshake, but leaves _currentStep and _isStarted as they are.
            /// </summary>
            internal void Initialize()
            {
                lock (_syncObject)
                {
                    _isAborted = false;
                    _registrationException = null;
                    _registrationComplete.Reset();

                    SetFree();
                }
            }

            /// <summary>
            /// Returns true only when the current step initializes to a non-null step. Every false
            /// path signals completion so the wait in OnOpened returns at once.
            /// </summary>
            internal bool StartRegistration()
            {
                bool result;
                lock (_syncObject)
                {
                    if (IsAborted)
                    {
                        _registrationComplete.Set();
                        result = false;
                    }
                    else
                    {
                        _registrationException = null;
                        if (_currentStep != null)
                        {
                            _registrationComplete.Reset();
                            // Initialize queues the step's registration message, which
                            // InitRegistration then sends.
                            _currentStep = _currentStep.Initialize(_channel);
                            if (_currentStep == null)
                            {
                                _registrationComplete.Set();
                                result = false;
                            }
                            else
                            {
                                _isStarted = true;
                                result = true;
                            }
                        }
                        else
                        {
                            _registrationComplete.Set();
                            result = false;
                        }
                    }
                }
                return result;
            }

            internal bool IsAborted
            {
                get { return _isAborted; }
            }

            internal bool IsStarted
            {
                get
                {
                    return _isStarted;
                }
            }

            internal bool IsComplete
            {
                get { return _currentStep == null; }
            }

            internal Exception RegistrationException
            {
                get { return _registrationException; }
            }

            /// <summary>
            /// Replaces the stored error without taking the lock; OnOpened uses it to swap in the
            /// mapped exception.
            /// </summary>
            internal void UpdateRegisrationException(Exception e)
            {
                _registrationException = e;
            }

            internal void SetRegistrationStep(IProtocolHandshakeStep step)
            {
                lock (_syncObject)
                {
                    _currentStep = step;
                }
            }

            internal void QueueRegistrationMessage(IMessage message)
            {
                lock (_messageQueue)
                {
                    _messageQueue.Enqueue(message);
                }
            }

            /// <summary>
            /// Drains the queue under its lock. It is called from InitRegistration and after every
            /// step switch in HandleResponse.
            /// </summary>
            internal void SendRegistrationMessages()
            {
                lock (_messageQueue)
                {
                    while (_messageQueue.Count > 0)
                    {
                        // The channel is still Opening during the handshake, so the open-state
                        // check of Send is skipped.
                        _channel.DoSend(_messageQueue.Dequeue());
                    }
                }
            }

            /// <summary>
            /// When a handler exists, this simply waits, and a negative timeout waits indefinitely.
            /// Otherwise the calling thread polls regSync with the remaining time, so a 10 s
            /// timeout with 3 s elapsed polls for 7 s, and once elapsed exceeds the timeout it
            /// returns false. The handshake is freed after a message is handled with no error and
            /// an empty queue.
            /// </summary>
            internal bool WaitForRegistrationComplete(TimeSpan timeOut)
            {
                var sw = Stopwatch.StartNew();
                while (!_registrationComplete.WaitOne(0))
                {
                    // A custom registration handler takes the parked messages itself.
                    if (_channel.regHandler != null)
                    {
                        return _registrationComplete.WaitOne(timeOut < TimeSpan.Zero ? TimeSpan.FromMilliseconds(-1) : timeOut);
                    }
                    IMessage message = null;
                    if (timeOut < TimeSpan.Zero)
                    {
                        message = _channel.regSync.Poll(TimeSpan.FromMilliseconds(-1)) as IMessage;
                    }
                    else
                    {
                        var timeOutCorrected = timeOut - sw.Elapsed;
                        if (timeOutCorrected < TimeSpan.Zero)
                        {
                            return false;
                        }
                        message = _channel.regSync.Poll(timeOutCorrected) as IMessage;
                    }

                    if (message != null)
                    {
                        HandleResponse(message);
                        if (_registrationException == null && _channel.regSync.EmptyQueue)
                        {
                            SetFree();
                        }
                    }
                }
                return true;
            }

            /// <summary>
            /// Clears the abort flag, signals completion and frees the handshake in one locked
            /// step.
            /// </summary>
            internal void CompleteRegistration()
            {
                lock (_syncObject)
                {
                    _isAborted = false;
                    _registrationComplete.Set();
                    SetFree();
                }
            }

            /// <summary>
            /// Keeps the first recorded error and does not free the handshake.
            /// </summary>
            internal void CompleteRegistration(Exception exception)
            {
                lock (_syncObject)
                {
                    _isAborted = false;
                    _registrationComplete.Set();
                    if (_registrationException == null)
                    {
                        _registrationException = exception;
                    }
                }
            }

            /// <summary>
            /// Checked before and inside the lock, so the first abort wins and later ones are
            /// ignored until Initialize clears the flag.
            /// </summary>
            internal void AbortRegistration(Exception exception)
            {
                if (_isAborted)
                {
                    return;
                }
                lock (_syncObject)
                {
                    if (_isAborted)
                    {
                        return;
                    }
                    _isStarted = false;
                    _isAborted = true;
                    _registrationException = exception;
                    _registrationComplete.Set();

                    SetFree();
                }
                if (_channel.Logger.IsDebugEnabled)
                {
                    _channel.Logger.Debug("Abort registration...");
                }
            }

            /// <summary>
            /// _currentStep is checked outside and again inside the lock; a null response is
            /// ignored.
            /// </summary>
            internal void HandleResponse(IMessage response)
            {
                if (_currentStep == null)
                {
                    return;
                }

                lock (_syncObject)
                {
                    if (_currentStep == null)
                    {
                        return;
                    }

                    if (_channel.Logger.IsDebugEnabled)
                    {
                        _channel.Logger.Debug("Try to handle registration message " +
                            (response == null ? "[null]" : ("[Id = " + response.Id + "]")) +
                            " by " + _currentStep);
                    }


                    if (response != null)
                    {
                        try
                        {
                            var nextStep = _currentStep.HandleResponse(response);
                            // Returning the same step keeps waiting. A null step finishes
                            // registration, and a new step is initialized and its queued message
                            // sent immediately.
                            if (!ReferenceEquals(_currentStep, nextStep))
                            {
                                if (_channel.Logger.IsDebugEnabled)
                                {
                                    _channel.Logger.Debug("Switch to next registration step " +
                                        (nextStep == null ? "[null]" : ("[Id = " + nextStep + "]")));
                                }

                                if (nextStep == null)
                                {
                                    _currentStep = null;
                                    _registrationComplete.Set();
                                }
                                else
                                {
                                    _currentStep = nextStep.Initialize(_channel);

                                    SendRegistrationMessages();
                                    if (_currentStep == null)
                                    {
                                        _registrationComplete.Set();
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // Any exception from a step ends the chain and completes registration,
                            // recording the error for OnOpened.
                            _currentStep = null;
                            CompleteRegistration(e);
                        }
                    }
                }

            }

            #endregion Public Methods
        }

        /// <summary>
        /// Base for handshake steps. The registration message is built once on first access. The
        /// default HandleResponse treats every message as unexpected: a correlated one fails
        /// registration, and any other one is counted and the step stays current, so subclasses
        /// override it to accept responses.
        /// </summary>
        protected internal abstract class ProtocolHandshakeStepBase : IProtocolHandshakeStep
        {
            private readonly object _lockObject = new object();
            protected ClientChannel Channel;

            private IMessage _registrationMessage;
            public IMessage RegistarationMessage
            {
                get
                {
                    // Checked before and inside the lock so that GetRegistarationMessage runs at
                    // most once after it returns a non-null message; a null result is rebuilt on
                    // the next access.
                    if (_registrationMessage != null)
                    {
                        return _registrationMessage;
                    }
                    lock (_lockObject)
                    {
                        if (_registrationMessage != null)
                        {
                            return _registrationMessage;
                        }
                        _registrationMessage = GetRegistarationMessage();
                        return _registrationMessage;
                    }
                }
            }

            /// <summary>
            /// False when either message has no reference, or when the registration message's
            /// reference is null.
            /// </summary>
            protected bool IsResponseCorrelated(IMessage response)
            {
                bool result = false;
                var regMessage = RegistarationMessage;
                if (regMessage is IReferenceable && response is IReferenceable)
                {
                    var source = (regMessage as IReferenceable).RetrieveReference();
                    var target = (response as IReferenceable).RetrieveReference();

                    result = source != null && source.Equals(target);
                }
                return result;
            }

            public virtual IProtocolHandshakeStep HandleResponse(IMessage response)
            {
                if (Channel.Logger.IsWarnEnabled)
                {
                    Channel.Logger.Warn("Unexpected message registering client: " + response);
                }
                if (IsResponseCorrelated(response))
                {
                    if (Channel.Logger.IsDebugEnabled)
                    {
                        Channel.Logger.Debug("Response is not accepted, registration failed, closing channel");
                    }
                    throw new RegistrationException(string.Format("[{0}] Client registration failed", Channel.EndpointInfo), response);
                }
                DeliverMessageToUser(response);
                return this;
            }

            protected abstract IMessage GetRegistarationMessage();

            /// <summary>
            /// A null channel returns null, which ProtocolHandshake treats as the end of the
            /// handshake.
            /// </summary>
            public virtual IProtocolHandshakeStep Initialize(ClientChannel channel)
            {
                if (channel == null)
                {
                    return null;
                }
                Channel = channel;
                if (Channel.Logger.IsDebugEnabled)
                {
                    Channel.Logger.Debug("Initialization registration step: " + ToString());
                }
                if (RegistarationMessage != null)
                {
                    // Если registarationMessage = null, то мы пропускаем некоторые регистрирующие шаги,
                    // В таком случае очередь не надо чистить.
                    Channel._handshake.QueueRegistrationMessage(RegistarationMessage);
                }
                return this;
            }

            /// <summary>
            /// Counts against RegUnsolicitedEventsPassLimit and may throw; the message is delivered
            /// after registration.
            /// </summary>
            protected void DeliverMessageToUser(IMessage message)
            {
                if (Channel != null)
                {
                    Channel.OnUnexpectedHandshakeMessage(RegistarationMessage, message, Channel.regSync.SkippedInputQueue);
                }
            }

            /// <summary>
            /// Sets the message aside for delivery after registration without counting it against
            /// the limit.
            /// </summary>
            protected void DirectDeliverMessageToUser(IMessage message)
            {
                if (Channel != null)
                {
                    Channel.regSync.SkippedInputQueue.Enqueue(message);
                }
            }
        }

        #endregion Protocol Handshake

        /// <summary>
        /// Allow replacement default hadshake by another handshake
        /// </summary>
        protected void SetRegistrationStep(IProtocolHandshakeStep step)
        {
            // On the next OnOpened, the step set here is replaced by a custom initializer's first
            // step if one is installed.
            if (_handshake != null)
            {
                _handshake.SetRegistrationStep(step);
            }
        }

        #endregion ClientChannel handshake

        #region ICustomHandshakeSupport

        private ICustomHandshakeInitializer _customHandshakeInitializer;

        /// <summary>
        /// Called from OnOpened, so the initializer's first step is read again on every open.
        /// </summary>
        private void SetCustomHandshake()
        {
            if (_customHandshakeInitializer != null && _handshake != null)
            {
                _handshake.SetRegistrationStep(_customHandshakeInitializer.FirstHandshakeStep);
            }
        }

        void ICustomHandshakeSupport.SetCustomHandshake(ICustomHandshakeInitializer customHandshakeInitializer)
        {
            // Only stores the initializer; it takes effect at the next OnOpened.
            _customHandshakeInitializer = customHandshakeInitializer;
        }

        #endregion ICustomHandshakeSupport
    }
}
