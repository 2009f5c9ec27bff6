/*
 * Serializable, obsolete event type with nothing beyond a public parameterless constructor.
 */
using System;

namespace Torravan.Processing.Events
{
	[Serializable]
	[Obsolete]
	public class SystemEvent
	{
		public SystemEvent()
		{
		}
	}
}
