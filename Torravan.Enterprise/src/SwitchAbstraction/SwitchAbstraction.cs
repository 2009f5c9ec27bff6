using System;
using System.Linq;
using Torravan.Enterprise.Model.ComponentModel;
using Torravan.Enterprise.Model.Device;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Model.Protocol;
using Torravan.Platform.Commons.Protocols;
using Torravan.Platform.SwitchPolicy;

namespace Torravan.Enterprise.SwitchAbstraction
{
  /// <summary>
  /// The actions a switch may or may not allow on a device or a call. The actions the
  /// possible-actions service maps to a request run from 0 to 31 (its flags are indexed by them);
  /// near names share their value.
  /// </summary>
  public enum ProtocolAction
  {
    Alternate, AnswerCall, AttachUserData, CancelForward, CompleteConference, CompleteTransfer, DeleteFromConference, DeleteUserData, Hold, InitConference, InitTransfer, ListenDisconnect, ListenReconnect, Login, Logout, MakeCall, MuteOff, MuteOn, MuteTransfer, NotReady, Ready, Reconnect, RedirectCall, ReleaseCall, Retrieve, SendDTMF, SetDNDOff, SetDNDOn, SetForward, SingleStepConference, SingleStepTransfer, UpdateUserData,
    HoldCall = Hold, RetrieveCall = Retrieve, ReconnectCall = Reconnect, DndOff = SetDNDOff, DndOn = SetDNDOn, ForwardCancel = CancelForward, ForwardSet = SetForward,
    AgentGroupQuery = 32, AgentLogin, CallErrorOperation, CallbackQuery, CancelCallback, CancelCallbackByCall, Consult, DeleteFromQueue, DirectCallbackQuery, EstablishCompanyCallback, GetDeviceQuery, InitiateCompanyCallback, InitiateDepartmentCallback, InitiateEntityCallback, InitiateTransfer, ReadyWorkMode, ReconnectConsultation, RedirectNotReady, ReleaseInConsultation, ReleaseInConsultationTransfer, ReleaseInTransfer, Routing, RoutingStrategyQuery, RoutingTargetQuery
  }

  /// <summary>
  /// What to do with a switch event against the request that is pending.
  /// </summary>
  public enum ActionMode
  {
    Match,
    Compare,
    ExtendRequest,
    ImplicitRelease,
    WaitNewEvent,
    WaitPreviousEvents
  }

  /// <summary>
  /// How a virtual device picks one of its devices.
  /// </summary>
  public enum DeviceModeType
  {
    RoundRobin
  }

  /// <summary>
  /// Properties of switch events whose attribute differs from one switch to another.
  /// </summary>
  public enum HandleNameEnum
  {
    THIS_DN,
    OTHER_DN,
    THIRD_PARTY_DN
  }

  /// <summary>
  /// What a switch does: the functions it allows and how its events answer requests.
  /// </summary>
  public interface ISwitchProfile
  {
    bool IsFunctionAvailable(object context, IMessage request);
    object GetFunctionHandlingContext(IInteraction interaction, IInteraction relatedInteraction);
    object GetFunctionHandlingContext(IDevice device);
    IDevice FindVirtualDevice(IController[] controllers, IDevice[] devices, DeviceModeType mode, IMessage request);
    string FindVirtualProperty(IMessage msg, HandleNameEnum name);
    object FindVirtualInstruction(object guidance, IMessage request, out IMessage next, ref ActionMode action);
  }

  /// <summary>
  /// The rules of a switch type: its profile and the device sets it groups.
  /// </summary>
  public interface IProtocolRule
  {
    string SwitchType { get; }
    ISwitchProfile GetSwitchProfile();
    string[] ListRawSwitches();
    SwitchConfig[] GetSwitchConfig(string switchType);
  }

  /// <summary>
  /// A set of device types that together make one virtual device.
  /// </summary>
  public class SwitchConfig
  {
    public SwitchConfig(DeviceType[] entry) { this.entry = entry; }
    public DeviceType[] entry;
    public override string ToString() { return string.Join("+", entry); }
  }

  /// <summary>
  /// The rules of a switch known by its switch policy label: its device configurations come
  /// from the switch's policy; every function is allowed, an event answers the request it
  /// carries the reference of, and properties keep their usual names.
  /// </summary>
  public class SimpleSwitchPolicy : IProtocolRule, ISwitchProfile
  {
    private int next;

    public SimpleSwitchPolicy() : this(null) { }
    public SimpleSwitchPolicy(string switchType) { SwitchType = switchType; }

    private static readonly System.Collections.Generic.Dictionary<SwitchModelType, string> Labels = new System.Collections.Generic.Dictionary<SwitchModelType, string>
    {
      { SwitchModelType.AlcatelOxeClassic, "AlcatelA4400DHS3::Classic" }, { SwitchModelType.AlcatelOxeSubstitute, "AlcatelA4400DHS3::Substitute" },
      { SwitchModelType.CiscoCM, "CiscoCM::8.1.2" }, { SwitchModelType.CiscoCM_8, "CiscoCM::8.1.2" }, { SwitchModelType.CiscoCM_812, "CiscoCM::8.1.2" },
      { SwitchModelType.NortelMeridianCallCenter, "NortelMeridianCallCenter::MLS" }, { SwitchModelType.SelrebexSip, "SIPSwitch::8.0.4" },
      { SwitchModelType.SelrebexSip_804, "SIPSwitch::8.0.4" }
    };

    /// <summary>
    /// The switch policy label of a switch model; null when there is no policy for it.
    /// </summary>
    public static string GetSPLSwitchName(SwitchModelType switchModel)
    {
      string label;
      if (!Labels.TryGetValue(switchModel, out label)) label = switchModel.ToString();
      return FunctionAvailabilityPolicy.ForSwitch(label) != null ? label : null;
    }

    public string SwitchType { get; private set; }
    public ISwitchProfile GetSwitchProfile() { return this; }
    public string[] ListRawSwitches() { return FunctionAvailabilityPolicy.SwitchNames; }

    public SwitchConfig[] GetSwitchConfig(string switchType)
    {
      var policy = FunctionAvailabilityPolicy.ForSwitch(switchType);
      return policy == null ? new SwitchConfig[0] : policy.Configurations
        .Select(c => new SwitchConfig(c.Select(t => t == FunctionAvailabilityPolicy.Position ? DeviceType.Acdposition : DeviceType.Extension).ToArray())).ToArray();
    }

    public bool IsFunctionAvailable(object context, IMessage request) { return true; }
    public object GetFunctionHandlingContext(IInteraction interaction, IInteraction relatedInteraction) { return interaction; }
    public object GetFunctionHandlingContext(IDevice device) { return device; }

    public IDevice FindVirtualDevice(IController[] controllers, IDevice[] devices, DeviceModeType mode, IMessage request)
    {
      if (devices == null || devices.Length == 0) return null;
      return devices[(next++ & int.MaxValue) % devices.Length];
    }

    public string FindVirtualProperty(IMessage msg, HandleNameEnum name)
    {
      var key = name == HandleNameEnum.THIS_DN ? "ThisDN" : name == HandleNameEnum.OTHER_DN ? "OtherDN" : "ThirdPartyDN";
      return msg != null && msg.Contains(key) ? msg[key] as string : null;
    }

    public object FindVirtualInstruction(object guidance, IMessage request, out IMessage next, ref ActionMode action)
    {
      next = request;
      return guidance;
    }
  }
}
