/*
 * Lets the manager set the DN and Switch a protocol listens on.
 */
using System;


namespace Torravan.Desktop.Modules.Broadcasting
{
	internal interface IBroadcastingProtocolEndPoint
	{
		String DN { get; set; }

		String Switch { get; set; }
	}
}
