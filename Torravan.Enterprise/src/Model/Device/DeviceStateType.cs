using Torravan.Enterprise.Model.Device;
using System;


namespace Torravan.Enterprise.Model.Device
{
	/// <summary>
	/// Status of a Device.
	/// </summary>
	[Serializable()]
	public enum DeviceStateType
	{
		/// <summary>
		/// The device is in an unknown state.
		/// </summary>
		Unknown = 0,
		/// <summary>
		/// The device is out of service.
		/// </summary>
		OutOfService = 1,
		/// <summary>
		/// The device is registering.
		/// </summary>
		Registering = 2,
		/// <summary>
		/// The device is registered.
		/// </summary>
		Registered = 3,
		/// <summary>
		/// The device is not registered.
		/// </summary>
		NotRegistered = 4,

		/// <summary>
		/// The device is unavailable.
		/// </summary>
		Unavailable = 5,
		Available,
		Logined,
		On,
	};
}
