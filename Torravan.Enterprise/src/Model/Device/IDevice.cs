/*
 * Serializable view of a device: its qualified name, state, controller and active channels. It
 * also holds keyed maps of identities, grouped devices and capabilities, and attributes kept in
 * named sections of attribute managers.
 */
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Identity;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Strategy;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Torravan.Enterprise.Model.Device
{
	public interface IDevice : ISerializable
	{
		/// <summary>
		/// Gets full qualified name for this device.
		/// </summary>
		string FQName { get; }

		string Name { get; }

		DeviceStateType State { get; }

		object Controller { get; }

		Uri[] ActiveChannels { get; }

		ICollection<IStrategy> Strategy { get; }

		IDictionary<string, IIdentity> Identity { get; }

		IDataBag<IAttributeDataManager<IDynamicAttribute>> Attributes { get; }

		IDictionary<string, IDevice> Group { get; }

		IDictionary<string, ICapability> Capabilities { get; }

		bool[] ActionsTransitions { get; }
	}
}
