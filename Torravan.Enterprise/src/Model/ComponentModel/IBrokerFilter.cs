/*
 * Lets a broker hand back its filter collection for any element type.
 */
using System.Collections.Generic;

namespace Torravan.Enterprise.Model.ComponentModel
{
	public interface IBrokerFilter
	{
		ICollection<T> Filters<T>();
	}
}
