/*
 * Declares the outbound campaign contract: the owning device, names and descriptions, group,
 * switch and application identifiers, the dialing mode and the run state, with copy and
 * serialization support inherited from IShallowCopy, IDeepCopy and ISerializable.
 */
using System;
using System.Runtime.Serialization;
using Torravan.Enterprise.Commons;
using Torravan.Enterprise.Model.Device;

namespace Torravan.Enterprise.Model.Interaction
{
    /// <summary>
    /// Each member has an explicit int value, so a value stored or sent as an int keeps its meaning
    /// even if the members are reordered.
    /// </summary>
    public enum CampaignMode : int
    {
        PREVIEW = 0,
        PREDICTIVE = 1,
        PROGRESSIVE = 2,
        ENGAGED_PREDICTIVE = 3,
        ENGAGED_PROGRESSIVE = 4,
        POWER = 5,
        PUSH_PREVIEW = 6,
        ENGAGED_POWER = 7,
        PROGRESSIVE_GVP = 8,
        PREDICTIVE_GVP = 9,
        POWER_GVP = 10,
        AUTO_CALLBACK = 11
    };

    public enum CampaignState : int
    {
        ACTIVE = 0,
        RUNNING = 1,
        STOPPED = 2,
        UNKNOWN = 3
    };

    public interface ICampaign : IShallowCopy<ICampaign>, IDeepCopy<ICampaign>, ISerializable
    {
        IDevice device { get; }
        String Name {get;}
        String Description {get;}
        CampaignMode? Mode { get; }
        String GroupName {get;}
        String DescriptionGroupName {get;}
        int ApplicationID {get;}
        String CampaignEvent { get; }
        int? LogoutTime {get;}
        int? GroupDBID {get;}
        int? SwitchDBID { get; }
        CampaignState State {get;}
        String CampaignAgentRequestType { get; }
    }
}
