/*
 * Wraps a dynamically loaded SIP provider behind a lifecycle guard and a blocking activation
 * model. Initialize must run first: it loads the provider type by assembly and type name,
 * subscribes to its status events, and takes the session and connection managers from it when it
 * implements those interfaces. Every operation then checks the lifecycle field and, for activation
 * and deactivation, the endpoint status, all under one lock. Activate and Deactivate start the
 * provider's asynchronous work and block on an auto-reset event. OnProviderStatusChanged sets that
 * event once the provider reports Active or Inactive, then re-raises the change as StatusChanged.
 */
using System;
using System.Diagnostics;
using System.Runtime.Remoting;
using System.Threading;
using Torravan.Sip.Endpoint.Configuration;
using Torravan.Sip.Endpoint.Provider;
using System.Xml.Linq;

namespace Torravan.Sip.Endpoint
{
    internal class Endpoint : IEndpoint, IInitializable
    {
        internal Endpoint()
        {
            // Most members throw until Initialize moves this to Initialized; Status starts
            // Inactive so the first BeginActivate passes its guard.
            this.lifecycleStatus = LifecycleStatus.Uninitialized;
            this.syncLock = new object();
            // Created unsignalled so Activate and Deactivate block until the provider's status
            // callback calls Set.
            this.syncEvent = new AutoResetEvent(false);
            this.Status = EndpointStatus.Inactive;
            // This is the default manager, replaced in Initialize when the provider itself
            // implements ISessionManager.
            this.sessionManager = new SessionManager();
        }

        public void ApplyConfiguration(XElement conf)
        {
            lock (this.syncLock)
            {
                this.ThrowIfDisposed();
                this.ThrowIfUninitialized();

                this.provider.ApplyConfiguration(conf);
            }
        }

        public void BeginActivate()
        {
            lock (this.syncLock)
            {
                this.ThrowIfDisposed();
                this.ThrowIfUninitialized();
                this.ThrowIfNotInactive();

                // Status moves to Activating before the provider starts, so a second BeginActivate
                // fails its Inactive check instead of starting the provider twice.
                this.Status = EndpointStatus.Activating;

                this.provider.BeginActivate();
            }
        }

        public void Activate()
        {
            this.BeginActivate();
            // The wait happens outside the lock, so the provider callback and other calls can
            // proceed while this thread blocks. It returns once the provider reports either Active
            // or Inactive, so the caller must check Status to know whether activation succeeded.
            this.syncEvent.WaitOne();
        }

        public void Start()
        {
            this.provider.Start();
        }

        public void Deactivate()
        {
            lock (this.syncLock)
            {
                this.ThrowIfDisposed();
                this.ThrowIfUninitialized();
                this.ThrowIfNotActive();

                this.Status = EndpointStatus.Deactivating;

                this.provider.BeginDeactivate();
                // Unlike Activate, this waits while holding syncLock, so other locked members
                // block until the provider reports its new status.
                this.syncEvent.WaitOne();
            }
        }

        public object Resolve(object key)
        {
            object result;
            lock (this.syncLock)
            {
                this.ThrowIfDisposed();
                this.ThrowIfUninitialized();
                result = this.provider.Resolve(key);
            }
            return result;
        }

        public EndpointStatus Status { get; private set; }

        /// <summary>
        /// After Dispose the provider is cleared, so this returns null rather than throwing.
        /// </summary>
        public Uri Uri
        {
            get
            {
                this.ThrowIfUninitialized();
                if (this.provider != null)
                {
                    return this.provider.Uri;
                }
                return null;
            }
        }

        /// <summary>
        /// Returns 0 in the same case where Uri returns null.
        /// </summary>
        public int SessionId
        {
            get
            {
                this.ThrowIfUninitialized();
                if (this.provider != null)
                {
                    return this.provider.SessionId;
                }
                return 0;
            }
        }

        public ISessionManager SessionManager
        {
            get
            {
                this.ThrowIfUninitialized();
                return this.sessionManager;
            }
        }

        public IConnectionManager ConnectionManager
        {
            get
            {
                this.ThrowIfUninitialized();
                return this.connectionManager;
            }
        }

        public event EventHandler<EndpointEventArgs> StatusChanged;

        internal enum LifecycleStatus
        {
            Uninitialized,
            Initialized,
            Disposed
        }

        #region IInitializable Members

        void IInitializable.Initialize()
        {
            lock (this.syncLock)
            {
                ObjectHandle oh;
                ISessionManager manager;
                IConnectionManager connectionManager;
                try
                {
                    ThrowIfDisposed();
                    ThrowIfInitialized();

                    // Activator.CreateInstance with an assembly name and a type name returns an
                    // ObjectHandle; Unwrap gives the actual provider object.
                    oh = Activator.CreateInstance("Torravan.Sip.Endpoint.Provider.Selrebex", "Torravan.Sip.Endpoint.Provider.Selrebex.GProvider");
                    if (oh != null)
                    {
                        this.provider = oh.Unwrap() as IEndpointProvider;
                        // Subscribing before provider.Initialize lets any status change raised
                        // during initialization reach OnProviderStatusChanged.
                        this.provider.StatusChanged += this.OnProviderStatusChanged;

                        this.connectionManager = oh.Unwrap() as IConnectionManager;

                        manager = this.provider as ISessionManager;
                        if (manager != null)
                        {
                            this.sessionManager = manager;
                        }

                        // A provider that also implements IConnectionManager overrides the value
                        // unwrapped just above.
                        connectionManager = this.provider as IConnectionManager;
                        if (connectionManager != null)
                        {
                            this.connectionManager = connectionManager;
                        }

                        this.provider.Initialize();
                        // This is set only after provider.Initialize returns, so a failure there
                        // leaves the endpoint Uninitialized and Initialize may be called again.
                        this.lifecycleStatus = LifecycleStatus.Initialized;
                    }
                    else
                    {
                        new Exception("The Instance of the Torravan.Sip.Endpoint.Provider.Selrebex has not been created. The exception is thrown");
                    }
                    
                }
                catch (Exception e)
                {
                    // Failures are not rethrown. They are reported through StatusChanged with the
                    // exception message under the ExceptionMessage key, and the endpoint stays
                    // Uninitialized.
                    EndpointProviderEventArgs args = new EndpointProviderEventArgs(new EndpointContext(), EndpointProviderStatus.Uninitialized);
                    args.Context.Properties.Add("ExceptionMessage", e.Message);
                    this.OnProviderStatusChanged(this, args);
                }
            }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            lock (this.syncLock)
            {
                if (this.lifecycleStatus != LifecycleStatus.Disposed)
                {
                    // Dispose(true) runs before the lifecycle becomes Disposed, so the Deactivate
                    // it may call still passes ThrowIfDisposed. The lock is re-entrant, so
                    // Deactivate can take it again on this thread.
                    this.Dispose(true);

                    this.lifecycleStatus = LifecycleStatus.Disposed;
                    GC.SuppressFinalize(this);
                }
            }
        }

        #endregion

        private void OnProviderStatusChanged(object sender, EndpointProviderEventArgs e)
        {
            // Only the Active and Inactive provider states release a waiting Activate or
            // Deactivate; any other state just forwards the current Status to listeners.
            if (this.provider != null && this.provider.Status == EndpointProviderStatus.Active)
            {
                this.Status = EndpointStatus.Active;
                this.syncEvent.Set();
            }
            else if (this.provider != null && this.provider.Status == EndpointProviderStatus.Inactive)
            {
                this.Status = EndpointStatus.Inactive;
                if (e.Context != null && e.Context.Properties.ContainsKey("Error"))
                {
                    Trace.WriteLine("Activation failed. Reason: " + e.Context.Properties["Error"]);
                }
                this.syncEvent.Set();
            }
            this.FireStatusChanged(new EndpointEventArgs(e.Context, this.Status));
        }

        private void FireStatusChanged(EndpointEventArgs args)
        {
            if (this.StatusChanged != null)
            {
                this.StatusChanged(this, args);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // An active endpoint is deactivated first, which blocks until the provider reports
                // Inactive.
                if (this.Status == EndpointStatus.Active)
                {
                    this.Deactivate();
                }

                this.sessionManager = null;

                Utilities.Dispose(this.provider);
                this.provider = null;

                this.syncEvent.Close();
                this.syncEvent = null;
            }
        }

        private void ThrowIfDisposed()
        {
            if (this.lifecycleStatus == LifecycleStatus.Disposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
        }

        private void ThrowIfUninitialized()
        {
            if (this.lifecycleStatus == LifecycleStatus.Uninitialized)
            {
                throw new InvalidOperationException("Not initialized.");
            }
        }

        private void ThrowIfInitialized()
        {
            if (this.lifecycleStatus == LifecycleStatus.Initialized)
            {
                throw new InvalidOperationException("Initialized.");
            }
        }

        private void ThrowIfNotInactive()
        {
            if (this.Status != EndpointStatus.Inactive)
            {
                throw new InvalidOperationException("Not inactive.");
            }
        }

        private void ThrowIfNotActive()
        {
            if (this.Status != EndpointStatus.Active)
            {
                throw new InvalidOperationException("Not active.");
            }
        }

        /// <summary>
        /// Volatile because the Uri, SessionId and manager getters read it without taking syncLock.
        /// </summary>
        private volatile LifecycleStatus lifecycleStatus;
        private object syncLock;
        private IEndpointProvider provider;
        private AutoResetEvent syncEvent;
        private ISessionManager sessionManager;
        private IConnectionManager connectionManager;
    }
}
