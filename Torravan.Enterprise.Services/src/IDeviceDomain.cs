using System;
using System.Collections.Generic;
using Torravan.Enterprise.Core;
using Party = Torravan.Enterprise.Interaction.Party;
using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Enterprise.Model.Identity;
using Torravan.Enterprise.Model.Strategy;
using Torravan.Enterprise.Model.ComponentModel;
using System.ServiceModel;
using IClientChannel = Torravan.Enterprise.Model.Channel.IClientChannel;
using Torravan.Enterprise.Model.Protocol;
using System.ComponentModel;
using Torravan.Enterprise.SwitchAbstraction;
using Torravan.Enterprise.Framework.Attributes;

namespace Torravan.Enterprise.Services
{
    /// <summary>
    /// This is an ESDK interface for API to manage devices. A device represents an abstract phone number which is 
    /// used to connect an agent.
    /// </summary>
    [ServiceContract(Namespace = "http://torravan.com/esdk/2009/03/DeviceService")]
    [ServiceKnownType(typeof(Torravan.Enterprise.Interaction.Party))]
    [ServiceKnownType(typeof(Torravan.Enterprise.Core.DN))]
    [ServiceKnownType(typeof(DeviceStateType))]
    [ServiceKnownType(typeof(SafeIDictionary<string, IDevice>))]
    public interface IDeviceDomain : IStrategyManager<IDevice>
    {

        #region CreateDevice

        /// <summary>
        /// This method creates a virtual device with the specified device name on the given channel, so that the device can be used
        /// by a client to exchange information with the configuration distribution.
        /// </summary>
        /// <param name="name">the name of the device</param>
        /// <param name="channel">the specified communication channel</param>
        /// <param name="list">Not used!</param>
        /// <returns>IDevice</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use CreateDevice() with tenant parameter instead")]
        IDevice[] CreateDevice(string name, IClientChannel channel, IDevice[] list);

        /// <summary>
        /// This method creates a device with the specified device name on the given channel, so that the device can be used
        /// by a client to exchange information with the underlying switch.
        /// </summary>
        /// <param name="name">the name of the device</param>
        /// <param name="tenant">the name of the tenant of the device</param>
        /// <param name="channel">the specified communication channel</param>
        /// <param name="list">Not used!</param>
        /// <returns>IDevice</returns>
        IDevice[] CreateDevice(string name, string tenant, IClientChannel channel, IDevice[] list);

        /// <summary>
        /// This method creates a device with the specified device name and tenant info on the given channel, so that the device can be used
        /// by a client to exchange information with the underlying switch.
        /// </summary>
        /// <param name="name">the name of the device</param>
        /// <param name="tenant">the name of the tenant of the device</param>
        /// <param name="tenantID">the tenant's ID</param>
        /// <param name="channel">the specified communication channel</param>
        /// <param name="deviceType">the device type</param>
        /// <returns>IDevice</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use method  IDevice CreateDevice(string name, string tenant, int tenantId, DeviceType deviceType) instead")]
        IDevice[] CreateDevice(string name, string tenant, int tenantID,
                               IClientChannel channel,
                               DeviceType deviceType);
        /// <summary>
        /// This method creates a device with the specified device name on the given channel, so that the device can be used
        /// by a client to exchange information with the underlying switch.
        /// </summary>
        /// <param name="name">the name of the device</param>
        /// <param name="config">the specified switch config</param>
        /// <param name="list">The list of device objects this method created.</param>
        /// <returns>IDevice</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use CreateDevice() with tenant parameter instead")]
        IDevice[] CreateDevice(string name, SwitchConfig config, IDevice[] list);

        /// <summary>
        /// This method creates a device with the specified device name on the given channel, so that the device can be used
        /// by a client to exchange information with the underlying switch.
        /// </summary>
        /// <param name="name">the name of the device</param>
        /// <param name="tenant">the name of the tenant of the device</param>
        /// <param name="config">the specified switch config</param>
        /// <param name="list">The list of device objects this method created.</param>
        /// <returns>IDevice</returns>
        IDevice[] CreateDevice(string name, string tenant, SwitchConfig config, IDevice[] list);

        /// <summary>
        /// Creates the device.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="tenant">The tenant.</param>
        /// <param name="switchType">the name of switchType</param>
        /// <param name="list">The list.</param>
        /// <returns>set of IDevices</returns>
        IDevice[] CreateDevice(string name, string tenant, string switchType, IDevice[] list);

        /// <summary>
        /// Creates the device.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="tenant">The tenant.</param>
        /// <param name="switchType">the used switch type</param>
        /// <param name="list">The list.</param>
        /// <returns>set of IDevices</returns>
        IDevice[] CreateDevice(string name, string tenant, SwitchModelType switchType, IDevice[] list);/// <summary>
        /// Creates the device.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="tenant">The tenant.</param>
        /// <param name="switchModel">the used switch type</param>
        /// <param name="list">The list.</param>
        /// <returns>set of IDevices</returns>
        IDevice[] CreateDevice(string name, string tenant, SwitchModelType switchModel, SwitchConfig config, IDevice[] list);

        /// <summary>
        /// Creates the device.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="tenant">The tenant.</param>
        /// <param name="switchType">the name of switchType</param>
        /// <param name="list">The list.</param>
        /// <returns>set of IDevices</returns>
        IDevice[] CreateDevice(string name, string tenant, string switchType, SwitchConfig config, IDevice[] list);

        /// <summary>
        /// This method creates a device with the specified device name and device type, so that the device can be used
        /// by a client to exchange information with the underlying switch.
        /// </summary>
        /// <param name="name">the name of the device</param>
        /// <param name="deviceType">the specified device type</param>
        /// <returns>A <see cref="IDevice"/> object.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use CreateDevice() with tenant parameter instead")]
        IDevice CreateDevice(string name, DeviceType deviceType);
        /// <summary>
        /// This method creates a device with the specified device name on the given channel, so that the device can be used
        /// by a client to exchange information with the underlying switch.
        /// </summary>
        /// <param name="name">the name of the device</param>
        /// <param name="tenant">the name of the tenant of the device</param>
        /// <param name="deviceType">the specified device type</param>
        /// <returns>A <see cref="IDevice"/> object.</returns>
        IDevice CreateDevice(string name, string tenant, DeviceType deviceType);

        /// <summary>
        /// This method creates a device with the specified device name and tenant info on the given channel, so that the device can be used
        /// by a client to exchange information with the underlying switch.
        /// </summary>
        /// <param name="name">the name of the device</param>
        /// <param name="tenant">the name of the tenant of the device</param>
        /// <param name="tenantId">the tenant's ID</param>
        /// <param name="deviceType">the specified device type</param>
        /// <returns>A <see cref="IDevice"/> object.</returns>
        IDevice CreateDevice(string name,
                               string tenant,
                               int tenantId,
                               DeviceType deviceType);

        /// <summary>
        /// This method creates a device with the specified device name and device type via an object, so that the device can be used
        /// by a client to exchange information with the underlying switch.
        /// </summary>
        /// <param name="name">the name of the device</param>
        /// <param name="deviceType">the specified device type</param>
        /// <param name="stateController">the state controller</param>
        /// <returns>A <see cref="IDevice"/> object.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Use CreateDevice() with tenant parameter instead")]
        IDevice CreateDevice(string name, DeviceType deviceType, object stateController);

        /// <summary>
        /// This method creates a device with the specified device name on the given channel, so that the device can be used
        /// by a client to exchange information with the underlying switch.
        /// </summary>
        /// <param name="name">the name of the device</param>
        /// <param name="tenant">the name of the tenant of the device</param>
        /// <param name="deviceType">the specified device type</param>
        /// <param name="stateController">the state controller</param>
        /// <returns>A <see cref="IDevice"/> object.</returns>
        IDevice CreateDevice(string name, string tenant, DeviceType deviceType, object stateController);


        /// <summary>
        /// This method creates a device with the specified device name on the given channel, so that the device can be used
        /// by a client to exchange information with the underlying switch.
        /// </summary>
        /// <param name="name">the name of the device</param>
        /// <param name="tenant">the name of the tenant of the device</param>
        /// <param name="deviceType">the specified device type</param>
        /// <param name="stateController">the state controller</param>
        /// <param name="switchType">the name of switchType</param>
        /// <returns>A <see cref="IDevice"/> object.</returns>
        IDevice CreateDevice(string name, string tenant, DeviceType deviceType, object stateController, string switchType);

        /// <summary>
        /// This method creates a device with the specified device name on the given channel, so that the device can be used
        /// by a client to exchange information with the underlying switch.
        /// </summary>
        /// <param name="name">the name of the device</param>
        /// <param name="tenant">the name of the tenant of the device</param>
        /// <param name="deviceType">the specified device type</param>
        /// <param name="stateController">the state controller</param>
        /// <param name="switchType">the used switchType is specified by ICOMSwitchMDNType and ICOMSwitchUCSType</param>
        /// <returns>A <see cref="IDevice"/> object.</returns>
        IDevice CreateDevice(string name, string tenant, DeviceType deviceType, object stateController, SwitchModelType switchType);

        #endregion

        #region GetDevice
        /// <summary>
        /// This method returns a DeviceObject on the given channel with the specified name and tenant, so that the device can be used
        /// by a client to exchange information with the underlying switch.
        /// </summary>
        /// <param name="name">the specified name of the device object</param>
        /// <param name="tenant">the specified tenant</param>
        /// <param name="channel">the specified communication channel</param>
        /// <returns>IDevice</returns>
        [OperationContract]
        IDevice GetDevice(string name, string tenant, string channel);

        /// <summary>
        /// This method returns a DeviceObject on all channels with the specified name and tenant, so that the device can be used
        /// by a client to exchange information with the underlying switch.
        /// </summary>
        /// <param name="name">the specified name of the device object</param>
        /// <param name="tenant">the specified tenant</param>
        /// <returns>IDevice[]</returns>
        IDevice[] GetDevices(string name, string tenant);
        #endregion


        #region DeleteDevice
        /// <summary>
        /// Deletes the device.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="tenant">The tenant.</param>
        /// <param name="channel">The channel.</param>
        [OperationContract]
        void DeleteDevice(string name, string tenant, string channel);
        #endregion

        /// <summary>
        /// Description: This method adds a specified logged physical device into the specified manageable device tree-structured group on all channel. 
        /// </summary>
        IDeviceDomain AddDevice(IDevice device,IDevice group,bool allowEvents);
        /// <summary>
        /// Description: This method removes a specified logged physical device from the specified group on all channel. 
        /// </summary>
        IDeviceDomain RemoveDevice(IDevice device, IDevice group);

        /// <summary>
        /// Description: This method deletes a specified device object from all channel. 
        /// </summary>
        IDeviceDomain DeleteDevice(IDevice device);

        #region ListDevices
        /// <summary>
        /// Description: This method returns the list of child device objects of the given device group.
        /// </summary>
        IDevice[] ListDevices(IDevice device, string channel);
        /// <summary>
        /// Description: This method returns the list of child device objects of the given device group on all channel.
        /// </summary>
        IDevice[] ListDevices(IDevice device);

        /// <summary>
        /// Description: This method returns the list of device objects in the given channel. 
        /// </summary>
        IDevice[] ListDevices(string channel);

        /// <summary>
        /// Description: This method returns the list of device objects on all channel. 
        /// </summary>
        IDevice[] ListDevices();
        #endregion


    }

    /// <summary>
    /// This is an ESDK interface for API to manage devices. A device represents an abstract phone number which is 
    /// used to connect an agent.
    /// </summary>
    [EnterpriseServiceAttribute("deviceService")]
    public interface IDeviceService : IDeviceDomain,IStrategyManager<IDevice>
    {
        /// <summary>
        /// Description:This method registers event handler for the specified device object on all channel.
        /// </summary>
        IDeviceDomain RegisterEvents(IDevice device, Action<IEnvelope<IDN>> handler);
        /// <summary>
        /// Description:This method unregisters event handler for the specified device object on all channel.
	    /// </summary>
        IDeviceDomain UnRegisterEvents(IDevice device, Action<IEnvelope<IDN>> handler);
        
        /// <summary>
        /// Description: This method registers event handler for the specified device object on all channel.
	    /// </summary>
        IDeviceDomain RegisterEvents(IDevice device, Action<IEnvelope<IDevice>> handler);


        /// <summary>
        /// Unregisters the events with the specified handler.
        /// </summary>
        IDeviceDomain UnRegisterEvents(IDevice device, Action<IEnvelope<IDevice>> handler);

        /// <summary>
        /// Description:This method registers into the device object module the specified event handler for the specified device object which will return and 
        /// notify subscribers with the all/subset of fields from the underlying telephony business entity EndPoint based on the specified strategy and 
        /// the underlying DN object relation which is used within client logic with a process business approach, with the filter list specified.
        /// </summary>
        /// <param name="strategyList">The strategy list.</param>
        /// <param name="filterList">The filter list which defines the filter conditions to the MediaTypes</param>
        IDeviceService RegisterEvents(IDevice device, Action<IEnvelope<IDN>> handler, IStrategy[] strategyList, IFilter[] filterList);
        
        /// <summary>
        /// Registers the events with the specified strategies and filters.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <param name="handler">The handler.</param>
        /// <param name="strategyList">The strategy list.</param>
        /// <param name="filterList">The filter list.</param>
        /// <returns>A <see cref="IDeviceService"/> object.</returns>
        IDeviceService RegisterEvents(IDevice device, Action<IEnvelope<IDN>> handler, string[] strategyList,IFilter[] filterList);
        /// <summary>
        /// Description:This method registers into the device object module the specified event handler for the specified device object which will return and 
        /// notify subscribers with the all/subset of fields from the underlying telephony business entity EndPoint based on the specified strategy and 
        /// the underlying DN object relation which is used within client logic with a process business approach, with the filter list specified.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <param name="handler">The handler.</param>
        /// <param name="strategyList">The strategy list.</param>
        /// <param name="filterList">The filter list.</param>
        /// <returns>A <see cref="IDeviceService"/> object.</returns>
        IDeviceService RegisterEvents(IDevice device, Action<IEnvelope<IDN>> handler, Attribute[] strategyList, Attribute[] filterList);

        /// <summary>
        /// Description: This method registers the specified object with associated device object record on the UI screen. 
        /// </summary>
        IDeviceService RegisterFilter<T>(IDevice device, T filter);

        /// <summary>
        /// Description: This method unregisters the specified object with associated device object record on the UI screen. 
        /// </summary>
        IDeviceService UnRegisterFilter<T>(IDevice device, T filter);

        /// <summary>
        /// Description: This method returns with an array object containing the filters associated with list of device object record on the UI screen. 
        /// </summary>
        IEnumerable<T> ListFilter<T>(IDevice device);
    }
}
