using System.Runtime.Serialization;

namespace Torravan.Enterprise.Model.Device
{
	/// <summary>
	/// Defines the type of Device.
	/// </summary>
	[DataContractAttribute(Namespace = "http://torravan.com/enterprise/xsd/2009/05", Name = "DeviceType")]
	public enum DeviceType
	{
		/// <summary>
		/// Zero default for devices whose type has not been resolved.
		/// </summary>
		[EnumMember()]
		Unknown = 0,
		/// <summary>
		/// The address represents an ACD position.
		/// </summary>
		[EnumMember()]
		Acdposition = 1,
		/// <summary>
		/// The address represents a physical telephone set.
		/// </summary>
		[EnumMember()]
		Extension = 2,
		/// <summary>
		/// The address represents a Multimedia Device.
		/// </summary>
		[EnumMember()]
		Multimedia = 3,
		/// <summary>
		/// The address represents a place.
		/// </summary>
		[EnumMember()]
		Place = 4,
		/// <summary>
		/// The address represents a virtual Device. E.g. A ring back device, Voice mail, IVR
		/// </summary>
		[EnumMember()]
		VirtualDevice = 5,
		// The device service's names of the two DN kinds a switch configuration groups: a set's
		// "Extension" (stored as such) and its "Position" (a device ID).
		ACD_Position = Extension,
		Agent = 7,
		Any,
		DeviceID = Acdposition,
		// The multimedia device the device service builds is the agent's place at the interaction server.
		Media = Place,
		ACDQueue = 11,
		DN,
		UserDefined
	}
}
