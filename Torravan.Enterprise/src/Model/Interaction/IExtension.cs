/*
 * A named, described bundle of dynamic attributes that a party can carry.
 */
using Torravan.Enterprise.Model.ComponentModel;
using System.Collections.Generic;

namespace Torravan.Enterprise.Model.Interaction
{
	public interface IExtension
	{
		string Name { get; }

		string Description { get; }

		IDictionary<string, IDynamicAttribute> Attributes { get; }
	}
}
