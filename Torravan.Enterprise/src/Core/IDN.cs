using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.SwitchAbstraction;

namespace Torravan.Enterprise.Core
{
  /// <summary>
  /// A telephony device: its tenant, its address on the switch and the switch's rules.
  /// </summary>
  public interface IDN : IDevice
  {
    string Tenant { get; }
    int DnAdress { get; }
    IProtocolRule ProtocolRule { get; }
  }
}
