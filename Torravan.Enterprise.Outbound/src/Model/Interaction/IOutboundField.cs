using System;
using Torravan.Enterprise.Commons;


namespace Torravan.Enterprise.Model.Interaction
{
	/// <summary>
	/// A Compound representing OutboundFields
	/// </summary>
	public interface IOutboundField : IShallowCopy<IOutboundField>, IDeepCopy<IOutboundField>, System.Runtime.Serialization.ISerializable
	{
		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		string Name
		{
			// Name and TenantDBID are settable so a field built by CreateOutboundField can be
			// filled in before it is registered.
			set;
			get;
		}

		/// <summary>
		/// Gets or sets the tenantDBID.
		/// </summary>
		/// <value>The tenantDBID.</value>
		int TenantDBID
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the type of the custom.
		/// </summary>
		/// <value>The type of the custom.</value>
		Type CustomType
		{
			// The .NET type that values for this field hold in a record's CustomFields or
			// SystemFields.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is mandatory.
		/// </summary>
		/// <value><c>true</c> if this instance is mandatory; otherwise, <c>false</c>.</value>
		bool IsMandatory
		{
			// Whether a record must carry a value for this field.
			get;
			set;
		}
	}
}
