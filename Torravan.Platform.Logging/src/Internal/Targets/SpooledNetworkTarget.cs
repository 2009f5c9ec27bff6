/*
 * Sends log entries to a message server over an IProtocol, either at once or through an AgingQueue
 * spool when the buffering flags include On. The buffering flags, the queue and a
 * SingleThreadInvoker are fixed at construction. With buffering on, enqueueing, flushing,
 * stopping, reconfiguring and protocol replacement run as requests through the invoker. Callers
 * that need the result block on an AutoResetEvent that the request sets. The protocol's Opened
 * event triggers a flush, so messages spooled while the channel was down go out once it reopens.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;

using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.Commons.Threading;
using Torravan.Platform.Logging.Configuration;
using Torravan.Platform.Management.Protocols.MessageServer.Events;
using Torravan.Platform.Management.Protocols.MessageServer.Requests;

namespace Torravan.Platform.Logging.Internal.Targets
{
    internal sealed class SpooledNetworkTarget : BaseTarget, IDisposable
    {
        #region fields and properties

        private const string invokerName = "Torravan.Platform.Logging.Targets.SpooledNetworkTarget.Invoker";

        /// <summary>
        /// Swapped by ReplaceCarryingProtocol and set to null by a stop. While it is null, direct
        /// writes are dropped with an error log.
        /// </summary>
        private IProtocol networkProtocol;

        /// <summary>
        /// Created only when buffering is on, which is why queue use is guarded against null.
        /// </summary>
        private readonly AgingQueue<RequestLogMessage> queue;

        /// <summary>
        /// Assigned only in the constructor, so applying configuration never changes these flags.
        /// </summary>
        private volatile Buffering buffering;

        /// <summary>
        /// Created only when buffering is on; disposal disposes it and then sets it to null.
        /// </summary>
        private SingleThreadInvoker invoker;
        /// <summary>
        /// Set at the end of Dispose. It is volatile because invoker requests and the Opened
        /// handler read it from other threads.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1805:DoNotInitializeUnnecessarily")]
        private volatile bool isDisposed = false;

        #region AbstractLogEnabled methods

        /// <summary>
        /// Passes the logger on to the queue and the invoker when they exist, so their diagnostics
        /// go to the same logger.
        /// </summary>
        protected override void OnEnableLogging(ILogger logger)
        {
            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            if (this.queue != null)
            {
                this.queue.EnableLogging(logger);
            }

            if (this.invoker != null)
            {
                this.invoker.EnableLogging(logger);
            }

            base.OnEnableLogging(logger);
        }

        #endregion

        protected override string TargetName
        {
            get { return "Network target"; }
        }

        /// <summary>
        /// True only when every bit of flag is set in target, so a flag value made of several bits
        /// counts only if all of them are present.
        /// </summary>
        private static bool IsFlagSet(Buffering target, Buffering flag)
        {
            return (target & flag) == flag;
        }

        private bool BufferingOn
        {
            get { return IsFlagSet(this.buffering, Buffering.On); }
        }

        private bool KeepOnProtocolChange
        {
            get { return IsFlagSet(this.buffering, Buffering.KeepOnProtocolChange); }
        }

        private bool KeepOnReconfiguration
        {
            get { return IsFlagSet(this.buffering, Buffering.KeepOnReconfiguration); }
        }

        private bool KeepOnVerboseChange
        {
            get { return IsFlagSet(this.buffering, Buffering.KeepOnVerboseChange); }
        }

        #endregion

        #region Protocol implementatation details

        protected override void DoActivate()
        {
            CheckDisposed();
            this.IsEnabled = true;
        }

        protected override void DoWrite(LogEntry entry)
        {
            CheckDisposed();

            if (entry == null)
            {
                return;
            }

            // Entries whose level maps below the current Verbose are dropped before any message is
            // built.
            if (Helpers.GetVerboseLevelFromLog(entry.Level) < Verbose)
            {
                return;
            }

            var reqLogMessage = CreateRequestLogMessage(entry, ClientHost);

            if (BufferingOn)
            {
                // Enqueueing and flushing are two separate invoker requests, so every buffered
                // write also tries to drain the whole queue from its head.
                this.invoker.Invoke(new Action<RequestLogMessage>(EnqueueMessageRequest), reqLogMessage);
                //send all buffered  messages    
                this.invoker.Invoke(new Action(this.SendAllBufferedMessagesRequest));
            }
            else
            {
                // Without buffering, the send happens on the calling thread and nothing is kept if
                // the channel is not open.
                DirectSendToNetwork(entry, reqLogMessage);
            }
        }

        protected override void DoStop()
        {
            CheckDisposed();

            if (this.networkProtocol != null)
            {
                if (BufferingOn)
                {
                    // Unsubscribing first keeps an Opened event from starting a new flush while
                    // the stop is under way.
                    this.networkProtocol.Opened -= this.OnProtocolOpened;
                }
            }

            var sync = new AutoResetEvent(false);

            if (BufferingOn)
            {
                // The caller blocks until DoStopRequest, running through the invoker, sets sync.
                this.invoker.Invoke(new Action<EventWaitHandle>(DoStopRequest), sync);
                sync.WaitOne();
            }
            else
            {
                // Without buffering there is no queue, so this only disables the target and drops
                // the protocol. Sync is set, but nothing waits on it.
                DoStopRequest(sync);
            }
        }

        protected override void DoApplyConfiguration(ILogConfiguration configuration)
        {
            CheckDisposed();

            // The host check runs before anything changes. The enabled check comes after
            // ClientHost is updated but before Verbose, Filter or the format are touched.
            if (string.IsNullOrEmpty(configuration.ApplicationHost))
            {
                throw new System.ArgumentException("Error in passed configuration: Client Host is null or empty");
            }
            this.ClientHost = configuration.ApplicationHost;

            var config = configuration.Targets.Network;
            if (!config.IsEnabled)
            {
                throw new LoggerException("Application should stop logger explicitly if it is not Enablead anymore");
            }

            this.Logger.DebugFormat("Network Target: Applying configuration {0}. Buffering options will not be affected", config);

            // The previous Verbose is kept so the queue request can tell whether verbosity was
            // raised and spooled entries need filtering.
            var oldVerbose = Verbose;

            Verbose = config.Verbose;
            Filter = config.Filter;
            this.Formatter.MessageHeaderFormat = config.MessageHeaderFormat;

            // The delimiter is taken only from configurations that implement
            // ITargetConfigurationEx; otherwise the formatter keeps its current one.
            if (config is ITargetConfigurationEx)
            {
                this.Formatter.MessageHeaderDelimiter = (config as ITargetConfigurationEx).MessageHeaderDelimiter;
            }

            // The settings above take effect on the calling thread. Only the spool cleanup runs on
            // the invoker, and the caller waits for it to finish.
            if (BufferingOn)
            {
                var sync = new AutoResetEvent(false);
                this.invoker.Invoke(new Action<EventWaitHandle, VerboseLevel, VerboseLevel>(ApplyConfigurationRequest),
                    sync, oldVerbose, Verbose);
                sync.WaitOne();
            }
        }

        /// <summary>
        /// Builds a disabled target with Buffering.None and no protocol, so no queue or invoker is
        /// created.
        /// </summary>
        internal SpooledNetworkTarget() : this(new NetworkTargetConfiguration(false, VerboseLevel.None, string.Empty) { Buffering = Buffering.None }, null)
        {
        }

        public SpooledNetworkTarget(INetworkTargetConfiguration configuration, IProtocol protocol)
            : base(configuration.Verbose, new Formatter(TimeFormat.Time, MessageHeaderFormat.Short))
        {
            if (configuration == null)
            {
                throw new ArgumentNullException("configuration");
            }

            this.networkProtocol = protocol;

            this.buffering = configuration.Buffering;
            // The spool file, the in-memory capacity and the expiry all come from this
            // configuration and are used only when buffering is on.
            this.queue = BufferingOn
                ? new AgingQueue<RequestLogMessage>(configuration.SpoolFile, configuration.InMemoryBufferCapacity, configuration.Expire)
                : null;

            this.invoker = BufferingOn ? new SingleThreadInvoker(invokerName) : null;

            if (BufferingOn && this.networkProtocol != null)
            {
                // The subscription exists only with buffering, since the Opened handler serves to
                // flush the spool.
                this.networkProtocol.Opened += this.OnProtocolOpened;
            }
        }

        public void ReplaceCarryingProtocol(IProtocol argProt)
        {
            CheckDisposed();

            // Passing the current protocol again does nothing, so no second Opened subscription is
            // made.
            if (ReferenceEquals(this.networkProtocol, argProt))
            {
                return;
            }

            if (!BufferingOn)
            {
                // Without buffering there is no spool or subscription to manage, so a plain
                // assignment is enough.
                networkProtocol = argProt;
                return;
            }

            // unsubscribe from previous protocol channel
            if (this.networkProtocol != null)
            {
                if (BufferingOn)
                {
                    this.networkProtocol.Opened -= this.OnProtocolOpened;
                }
            }

            var sync = new AutoResetEvent(false);
            // The swap and the spool handling run on the invoker, where the flushes that read
            // networkProtocol also run, and the caller waits for sync.
            this.invoker.Invoke(new Action<IProtocol, EventWaitHandle>(ReplaceCarryingProtocolRequest), argProt, sync);
            sync.WaitOne();
        }

        internal string ClientHost { get; set; }

        /// <summary>
        /// Runs on whatever thread raises Opened, so it only hands a flush to the invoker. An
        /// InvalidOperationException from Invoke is logged at debug level instead of reaching the
        /// protocol.
        /// </summary>
        private void OnProtocolOpened(object sender, System.EventArgs e)
        {
            if (isDisposed)
            {
                return;
            }

            if (!this.IsEnabled || !BufferingOn)
            {
                return;
            }

            try
            {
                invoker.Invoke(new Action(this.SendAllBufferedMessagesRequest));
            } 
            catch (InvalidOperationException ex)
            {
                if (this.Logger != null && this.Logger.IsDebugEnabled)
                {
                    this.Logger.DebugFormat(@"[SpooledNetworkTarget.OnProtocolOpened] has thrown an exception: '{0}'", ex);
                }
            }
        }

        private void DirectSendToNetwork(LogEntry entry, IMessage reqLogMessage)
        {
            CheckDisposed();

            // Reading the field once into a local keeps the state check and Send on the same
            // instance, even if the field is reassigned meanwhile.
            var theProtocol = this.networkProtocol;

            if (theProtocol == null)
            {
                this.Logger.ErrorFormat(@"Can not send message {0} using null protocol instance", entry);
                return;
            }

            var protocolState = theProtocol.State;
            // A channel that is not Opened drops the message with an error log rather than
            // throwing.
            if (protocolState != ChannelState.Opened)
            {
                this.Logger.ErrorFormat(@"Can not send message {0} using protocol with incorrect state:{1}", entry, protocolState);
                return;
            }

            // Send failures are rethrown as LoggerException, with the entry included in the text.
            try
            {
                theProtocol.Send(reqLogMessage);
            }
            catch (Commons.PlatformException ex)
            {
                throw new LoggerException("Error sending message" + entry + " to message server", ex);
            }
            catch (ObjectDisposedException ex)
            {
                throw new LoggerException("Error sending message" + entry + " to message server", ex);
            }
        }

        private static RequestLogMessage CreateRequestLogMessage(LogEntry entry, string clientHost)
        {
            var reqLogMessage = RequestLogMessage.Create();

            reqLogMessage.EntryCategory = entry.Category;
            reqLogMessage.EntryId = entry.Id;
            reqLogMessage.EntryText = entry.Message;
            reqLogMessage.Time = entry.Time;
            reqLogMessage.Level = entry.Level;
            reqLogMessage.ClientHost = clientHost;

            // Attributes are copied only when there is at least one, so an empty collection is
            // never assigned.
            if (entry.Attributes != null && entry.Attributes.Count > 0)
            {
                reqLogMessage.Attributes = entry.Attributes;
            }

            return reqLogMessage;
        }

        private void FilterQueueDueToVerbose(VerboseLevel verbose)
        {
            CheckDisposed();

            var list = queue.ToDatedList();
            // Keeps only entries whose level maps to at least the new verbosity, the same test
            // DoWrite applies to new entries.
            var filtered = list.Where(x => Helpers.GetVerboseLevelFromLog(x.Key.Level) >= verbose).ToList();
            try
            {
                queue.RefillFromDatedList(filtered);
            }
            catch (ArgumentException e)
            {
                throw new LoggerException(@"Error filtering queue", e);
            }
        }

        private void DoStopRequest(EventWaitHandle sync)
        {
            if (this.queue != null)
            {
                // Clearing in finally empties the spool even when the final flush cannot send
                // everything, so nothing spooled survives a stop.
                try
                {
                    this.SendAllBufferedMessagesRequest();
                }
                finally
                {
                    queue.Clear();
                }
            }

            this.IsEnabled = false;
            this.networkProtocol = null;
            // Signals the waiting DoStop only after the target is disabled and the protocol
            // dropped.
            sync.Set();
        }

        private void ReplaceCarryingProtocolRequest(IProtocol argProt, EventWaitHandle sync)
        {
            // The finally releases the waiting caller on every path, including the early returns.
            try
            {
                if (isDisposed)
                {
                    return;
                }

                // set new channel
                networkProtocol = argProt;

                // subscribe to new protocol channel
                if (this.networkProtocol != null)
                {
                    this.networkProtocol.Opened += this.OnProtocolOpened;
                }

                if (!BufferingOn)
                {
                    return;
                }

                // refurbish queue if necessary
                if (!KeepOnProtocolChange)
                {
                    if (this.queue != null)
                    {
                        queue.Clear();
                    }
                }
                else
                {
                    // buffering is on && KeepOnProtochange is on
                    // and new channel has Opened status
                    // message may be sent 

                    if (this.networkProtocol != null
                        && BufferingOn
                        && networkProtocol.State == ChannelState.Opened)
                    {
                        SendAllBufferedMessagesRequest();
                    }
                }
            }
            finally
            {
                if (sync != null)
                {
                    sync.Set();
                }
            }
        }

        private void ApplyConfigurationRequest(EventWaitHandle sync, VerboseLevel oldverbose, VerboseLevel newverbose)
        {
            try
            {
                if (isDisposed)
                {
                    return;
                }

                if (this.queue == null || !BufferingOn)
                {
                    return;
                }

                if (sync == null)
                {
                    throw new System.ArgumentNullException("sync");
                }

                // A disabled target, or one without KeepOnReconfiguration, loses its whole spool
                // on every reconfiguration.
                if (!IsEnabled || !KeepOnReconfiguration)
                {
                    queue.Clear();
                    return;
                }

                // queue may not be empty
                try
                {
                    SendAllBufferedMessagesRequest();
                }
                catch (LoggerException ex)
                {
                    Logger.ErrorFormat("{0}", ex);
                }

                // remove expired
                try
                {
                    queue.RemoveExpired();
                    if (!KeepOnVerboseChange)
                    {
                        // Filtering applies only when verbosity was raised. Lowering it cannot
                        // make a spooled entry fail the check, since each entry already passed the
                        // higher level.
                        if (oldverbose < newverbose)
                        {
                            FilterQueueDueToVerbose(newverbose);
                        }
                    }
                }
                catch (LoggerException ex)
                {
                    Logger.ErrorFormat("{0}", ex);
                }
            }
            finally
            {
                if (sync != null)
                {
                    sync.Set();
                }
            }
        }

        private void EnqueueMessageRequest(RequestLogMessage requestLogMessage)
        {
            if (isDisposed)
            {
                return;
            }

            if (requestLogMessage == null)
            {
                return;
            }

            // Messages that arrive while the target is disabled are dropped rather than spooled.
            if (!IsEnabled)
            {
                return;
            }

            if (this.queue != null)
            {
                this.queue.Enqueue(requestLogMessage);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void SendAllBufferedMessagesRequest()
        {
            // This check sits outside the try, so disposal throws to the caller while every other
            // failure here is only logged.
            CheckDisposed();

            try
            {
                if (this.networkProtocol == null || !IsEnabled || this.queue == null)
                {
                    return;
                }

                if (networkProtocol.State != ChannelState.Opened)
                {
                    return;
                }

                // NOTE: queue.SyncRoot is being locked, do not use the lock() statement !!!
                RequestLogMessage requestLogMessage = null;
                // The queue's SyncRoot is held for the whole drain, and the finally below releases
                // it on every return path.
                Monitor.Enter(queue.SyncRoot);

                try
                {
                    while (queue.Count > 0)
                    {
                        if (!queue.TryPeek(out requestLogMessage))
                        {
                            return;
                        }

                        // The channel is checked again before each send, because it may close
                        // partway through a long drain.
                        if (this.networkProtocol == null
                            || this.networkProtocol.State != ChannelState.Opened
                            || requestLogMessage == null)
                        {
                            return;
                        }
                        try
                        {
                            this.networkProtocol.Send(requestLogMessage);
                            // Dequeueing happens only after Send returns, so a message whose send
                            // throws stays at the head and is retried by the next flush.
                            queue.TryDequeue(out requestLogMessage);
                        }
                        catch (Commons.PlatformException ex)
                        {
                            throw new LoggerException(@"Error sending to MessageServer next message " + requestLogMessage, ex);
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(queue.SyncRoot);
                }
            }
            catch (Exception ex)
            {
                this.Logger.ErrorFormat(@"Error sending messages to MessageServer {0}", ex);
            }
        }

        #endregion

        #region IDisposable implementation

        public void Dispose()
        {
            // Repeat calls return at once.
            if (isDisposed)
            {
                return;
            }

            Dispose(true);

            // As it was specified in FxCop documentation, there is no need to suppress CA1816. 
            // CA1816 will not be called here, because 'isDisposed' variable is used. 
            // CA1816 does not check that Dispose(Boolean) is called. 
            // Just GC.SuppressFinalize() is checked.
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void Dispose(bool disposing)
        {
            if (isDisposed)
            {
                return;
            }

            try
            {
                // DoStop runs before isDisposed is set, because its CheckDisposed would otherwise
                // throw and skip the final flush. Its errors are swallowed so that disposal always
                // finishes.
                if (disposing)
                {
                    try
                    {
                        DoStop();
                    }
                    catch
                    {
                    }
                }
            }
            finally
            {
                isDisposed = true;
                // The invoker is disposed only after the stop has used it, and any error from that
                // is swallowed as well.
                if (this.invoker != null)
                {
                    try
                    {
                        this.invoker.Dispose();
                    }
                    catch
                    {
                    }
                } 
                this.invoker = null;
            }
        }

        #endregion

        /// <summary>
        /// Throws for calls made after Dispose. The enqueue, replace and reconfigure requests
        /// instead check isDisposed and return quietly.
        /// </summary>
        private void CheckDisposed()
        {
            if (isDisposed)
            {
                throw new ObjectDisposedException("network target");
            }
        }
    }
}
