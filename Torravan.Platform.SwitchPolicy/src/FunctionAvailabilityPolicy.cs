using System;
using System.Collections.Generic;
using System.Linq;

namespace Torravan.Platform.SwitchPolicy
{
  /// <summary>
  /// The policy of one kind of switch, known by the switch policy label the application names
  /// it with ("AlcatelA4400DHS3::Classic"): the device configurations a place may have on it,
  /// each the kinds of device the place's DNs are, in order. A place with one kind of DN takes
  /// the one-device configuration of that kind; a place with both takes the two-device one.
  /// </summary>
  public class FunctionAvailabilityPolicy
  {
    public const string Extension = "Extension";
    public const string Position = "Position";

    private static readonly string[] Labels =
    {
      "LucentDefinityG3", "AlcatelA4400DHS3::Classic", "AlcatelA4400DHS3::Substitute", "AspectCallCenter",
      "EricssonMD110", "CiscoCM::8.1.2", "CiscoCM::MultiDN::Position", "NEC", "NECSV7000",
      "NortelMeridianCallCenter::MLS", "NortelDMS100", "SIPSwitch::8.0.4", "SiemensHicom300E",
      "SiemensHicom300H", "SiemensHiPath4000", "RockwellSpectrum", "EADSIM6880"
    };

    private static readonly Dictionary<string, FunctionAvailabilityPolicy> Policies =
      Labels.ToDictionary(label => label, label => new FunctionAvailabilityPolicy(label), StringComparer.Ordinal);

    private FunctionAvailabilityPolicy(string switchName)
    {
      SwitchName = switchName;
      Configurations = new[] { new[] { Extension }, new[] { Position }, new[] { Position, Extension } };
    }

    /// <summary>
    /// The labels of the switches there is a policy for.
    /// </summary>
    public static string[] SwitchNames
    {
      get { return (string[])Labels.Clone(); }
    }

    /// <summary>
    /// The policy of the switch with that label, or null when there is none.
    /// </summary>
    public static FunctionAvailabilityPolicy ForSwitch(string switchName)
    {
      FunctionAvailabilityPolicy policy;
      return switchName != null && Policies.TryGetValue(switchName, out policy) ? policy : null;
    }

    public string SwitchName { get; private set; }

    public string[][] Configurations { get; private set; }
  }
}
