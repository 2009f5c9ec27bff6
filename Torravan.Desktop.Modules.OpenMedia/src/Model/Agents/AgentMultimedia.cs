using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Enterprise.Agent;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Services;
using Torravan.Platform.Commons.Logging;
using IAgent = Torravan.Enterprise.Agent.IAgent;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Agents
{
    /// <summary>
    /// The agent's place on the interaction server channel: the place device bound to the
    /// enterprise agent, its logon and logoff through the "MediaOpenMediaLogOnPlace" and
    /// "MediaOpenMediaLogOffPlace" chains, and the place state taken from the agent's events.
    /// One instance per container; every open media channel of the place adds its device to it.
    /// </summary>
    internal class AgentMultimedia : IAgentMultimedia
    {
        private readonly IUnityContainer container;
        private readonly ILogger log;
        private readonly Mutex logOnMutex = new Mutex();
        private IDevice devicePlace;
        private bool isBound;
        private bool isLoggedIn;
        private bool isOutOfService;
        private bool isLoggingInProgress;
        private int proxyClientId;
        // The UI thread's (made there), whose views take the place's events; none where no WPF runs.
        private readonly System.Windows.Threading.Dispatcher dispatcher = System.Windows.Threading.Dispatcher.FromThread(Thread.CurrentThread);

        public AgentMultimedia(IUnityContainer container, ILogger log)
        {
            this.container = container;
            this.log = log.CreateChildLogger("AgentMultimedia");
            MediaState = container.Resolve<IMediaState>();
        }

        public IAgent EntrepriseAgent { get; set; }
        public IDevice DevicePlace { get { return devicePlace; } }
        public IIdentityService IdentityService { get; set; }
        public IDeviceService DeviceService { get; set; }
        public IChannelService ChannelService { get; set; }
        public IClientChannel Channel { get; set; }
        public AgentStateType InitMediaState { get; set; }
        public IMediaState MediaState { get; set; }
        public string Mode { get; set; }
        public Mutex LogOnMutex { get { return logOnMutex; } }
        public bool IsRestoringInteraction { get; set; }
        public bool IsRequestedDndOnByChannel { get; set; }
        public string ResotreInteractionCorrelatorData { get; set; }

        /// <summary>
        /// The interaction server's id for this agent's connection, as its events carry it.
        /// </summary>
        public int ProxyClientId { get { return proxyClientId; } }

        public bool IsLoggedIn { get { return isLoggedIn; } }
        public bool IsLoggedOut { get { return !isLoggedIn; } }
        public bool IsOutOfService { get { return isOutOfService; } }

        /// <summary>
        /// A place device that was unregistered (kept, but no longer bound to the agent).
        /// </summary>
        public bool IsUnBoundDevice { get { return devicePlace != null && !isBound; } }

        public bool IsEservicesDisconnectOnLogoffMode { get { return CoreOptions.Default.EservicesDisconnectOnLogoff; } }

        public bool IsLoggingInProgress
        {
            get { return isLoggingInProgress; }
            set
            {
                if (isLoggingInProgress != value)
                {
                    isLoggingInProgress = value;
                    OnPropertyChanged("IsLoggingInProgress");
                }
            }
        }

        public event EventHandler<EventArgs<IDevice>> PlaceLoggedOn;
        public event EventHandler<EventArgs<IDevice>> PlaceLoggedOff;
        public event EventHandler<EventArgs<IDevice>> PlaceOutOfService;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// True when the device is one of the place's media.
        /// </summary>
        public bool ContainDevice(IDevice device)
        {
            return devicePlace != null && device != null && devicePlace.Group.ContainsKey(device.Name);
        }

        /// <summary>
        /// Binds the place device to the enterprise agent (the identity service logs on the place
        /// the agent holds) and to the interaction server's channel, and listens to its events.
        /// </summary>
        public bool RegisterDevicePlace(IDevice devicePlace)
        {
            if (devicePlace == null || EntrepriseAgent == null || IdentityService == null || DeviceService == null)
            {
                log.ErrorFormat("RegisterDevicePlace {0}: agent, device or services missing", devicePlace);
                return false;
            }
            try
            {
                IdentityService.SetDevice(EntrepriseAgent, devicePlace);
                ChannelService.BindDevice(devicePlace, Channel);
                DeviceService.RegisterEvents(devicePlace, DeviceEvent);
                this.devicePlace = devicePlace;
                isBound = true;
                OnPropertyChanged("DevicePlace");
                return true;
            }
            catch (Exception ex)
            {
                log.Error("RegisterDevicePlace " + devicePlace.Name, ex);
                return false;
            }
        }

        /// <summary>
        /// Unbinds the place device; it is kept so a later logon can bind it again.
        /// </summary>
        public bool UnregisterDevicePlace()
        {
            if (devicePlace == null || !isBound)
            {
                return false;
            }
            try
            {
                DeviceService.UnRegisterEvents(devicePlace, DeviceEvent);
                IdentityService.RemoveDevice(EntrepriseAgent, devicePlace);
                isBound = false;
                return true;
            }
            catch (Exception ex)
            {
                log.Error("UnregisterDevicePlace " + devicePlace.Name, ex);
                return false;
            }
        }

        public bool LogOn()
        {
            return LogOnEx().IsSuccess;
        }

        /// <summary>
        /// Logs the place on through the "MediaOpenMediaLogOnPlace" chain (with DND on when a
        /// channel asked for it), then releases LogOnMutex, which the media that asked for the
        /// logon may hold.
        /// </summary>
        public MediaCommandReturn LogOnEx()
        {
            MediaCommandReturn ret = new MediaCommandReturn();
            IsLoggingInProgress = true;
            try
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>
                {
                    { "EnterpriseAgent", EntrepriseAgent },
                    { "Channel", Channel },
                    { "AgentMultimedia", this },
                    { "DnDOn", IsRequestedDndOnByChannel }
                };
                IsRequestedDndOnByChannel = false;
                ret.IsSuccess = Run("MediaOpenMediaLogOnPlace", parameters);
                if (!ret.IsSuccess && parameters.ContainsKey("RootCauseError"))
                {
                    ret.ErrorCode = (int)parameters["RootCauseError"];
                }
                if (ret.IsSuccess)
                {
                    SetLoggedIn(true);
                }
            }
            catch (Exception ex)
            {
                log.Error("LogOnEx", ex);
                ret.IsSuccess = false;
            }
            finally
            {
                IsLoggingInProgress = false;
                try
                {
                    logOnMutex.ReleaseMutex();
                }
                catch (ApplicationException)
                {
                    // Not held by this thread: nobody waited for this logon.
                }
            }
            return ret;
        }

        public bool LogOff()
        {
            bool done = Run("MediaOpenMediaLogOffPlace", new Dictionary<string, object>
            {
                { "EnterpriseAgent", EntrepriseAgent },
                { "Channel", Channel }
            });
            if (done)
            {
                SetLoggedIn(false);
            }
            return done;
        }

        /// <summary>
        /// Logs off on the way out; a failure is only logged.
        /// </summary>
        public void EmergencyLogOff()
        {
            try
            {
                if (isLoggedIn)
                {
                    LogOff();
                }
            }
            catch (Exception ex)
            {
                log.Error("EmergencyLogOff", ex);
            }
        }

        /// <summary>
        /// Follows the agent's state on the channel: logged on, logged off or out of service.
        /// </summary>
        public void AgentEvent(IEnvelope<IAgent> eventAgent)
        {
            if (eventAgent == null || eventAgent.Body == null || Channel == null)
            {
                return;
            }
            var msg = eventAgent.Header.CurrentContext != null ? eventAgent.Header.CurrentContext.msg : null;
            if (msg != null && msg["ProxyClientId"] != null)
            {
                proxyClientId = (int)msg["ProxyClientId"];
            }
            switch (eventAgent.Body.State(Channel))
            {
                case AgentStateType.Unknown:
                    break;
                case AgentStateType.OutOfService:
                    if (!isOutOfService)
                    {
                        isOutOfService = true;
                        isLoggedIn = false;
                        OnPropertyChanged("IsOutOfService");
                        Raise(PlaceOutOfService);
                    }
                    break;
                case AgentStateType.LoggedOff:
                    isOutOfService = false;
                    SetLoggedIn(false);
                    break;
                default:
                    isOutOfService = false;
                    SetLoggedIn(true);
                    break;
            }
        }

        public void DeviceEvent(IEnvelope<IDevice> eventDevice)
        {
            if (eventDevice != null && log.IsDebugEnabled)
            {
                log.DebugFormat("DeviceEvent {0}", eventDevice.Body != null ? eventDevice.Body.Name : null);
            }
        }

        private bool Run(string chainName, Dictionary<string, object> parameters)
        {
            IChainOfCommand chain = container.Resolve<ICommandManager>().GetChainOfCommandByName(chainName);
            if (chain == null)
            {
                log.ErrorFormat("{0} is not registered", chainName);
                return false;
            }
            chain.Execute(parameters);
            return true.ToString().Equals(parameters.TryGetValue("ReturnCommandValue") as string);
        }

        private void SetLoggedIn(bool value)
        {
            if (isLoggedIn == value)
            {
                return;
            }
            isLoggedIn = value;
            OnPropertyChanged("IsLoggedIn");
            OnPropertyChanged("IsLoggedOut");
            Raise(value ? PlaceLoggedOn : PlaceLoggedOff);
        }

        private void Raise(EventHandler<EventArgs<IDevice>> handler)
        {
            if (dispatcher != null && !dispatcher.CheckAccess())
                dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send, new Action(() => Raise(handler)));
            else if (handler != null)
            {
                handler(this, new EventArgs<IDevice>(devicePlace));
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
