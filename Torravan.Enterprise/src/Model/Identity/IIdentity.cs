using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Strategy;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Torravan.Enterprise.Model.Identity
{
	/// <summary>
	/// Serializable identity with a role, strategies, groups, attribute sections and monitored
	/// devices.
	/// </summary>
	public interface IIdentity : IRoleable, ISerializable
	{
		/// <summary>
		/// Gets full qualified name for that identity.
		/// </summary>
		string FQName { get; }

		/// <summary>
		/// Short name, as distinct from FQName.
		/// </summary>
		string Name  { get; }


		/// <summary>
		/// Gets the list of registered Servers.
		/// <para>One or more <c>Object Servers</c> <see cref="IConfServer"/>.</para>
		/// </summary>
		/// <value>The strategy.</value>
		ICollection<IStrategy> Strategy { get; }

		/// <summary>
		/// Gets the group this Identity belongs to.
		/// <para>CollectionItemItem: <see cref="Identity"/>--for a representative object of the "group" type. The key is -typically- the freindly name attribute associated with such a group.</para>
		/// </summary>
		/// <value>The group.</value>
		IDictionary<string, IIdentity> Group { get; }

		/// <summary>
		/// Gets all non-readonly <see cref="Attributes"/>. that are specific to a CC's operation.
		/// </summary>
		/// <value>All attributes.</value>
		/// <remarks>The provided Person object adds additional information specific to PAABX objects.</remarks>
		IDataBag<IAttributeDataManager<IDynamicAttribute>> Attributes { get; }

		/// <summary>
		/// Gets the identity instance from this instance. If less than one level deep, this object will be returned.
		/// </summary>
		/// <value>The identity base.</value>
		IIdentity IdentityBase { get; }

		/// <summary>
		/// Gets object this Identity is monitoring.
		/// </summary>
		///<returns>The monitored object.</returns>
		object Controller();

		/// <summary>
		/// Gets object this Identity is monitoring, by the specified name.
		/// </summary>
		///<param name="deviceName">Fully qualified name</param>
		///<returns>The monitored object.</returns>
		object Controller(string deviceName);

		/// <summary>
		/// Gets the list of monitored Device(s).
		/// </summary>
		/// <value>The device(s).</value>
		IDictionary<string, IDevice> Devices { get; }

		/// <summary>
		/// Determines whether the specified device has agent info.
		/// </summary>
		/// <param name="device">The agent id.</param>
		bool HasAgentInfo(IDevice device);
	}
}
