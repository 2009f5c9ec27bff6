/*
 * Looks up and returns a device; implementations decide which one.
 */
using Torravan.Enterprise.Model.Device;

namespace Torravan.Enterprise.Model.Envelope
{
	public interface IDeviceResolver
	{
		IDevice FindDevice();

	}
}
