/*
 * Lists the optional close behaviours as a data-contract enum, pairing each member through
 * EnterpriseEnumMapping with the same-named value of the BasicChat Action type.
 */
using System;

using System.Runtime.Serialization;
using Torravan.Enterprise.Model.Attributes;

namespace Torravan.Enterprise.Model.Protocol
{
    /// <summary>
    /// Specifies the optional reasons for the close operation.
    /// </summary>
    [EnterpriseAssemblyEnumMapping("Torravan.Platform.WebMedia.Protocols")]
    [DataContract(Name = "Action", Namespace = "http://torravan.com/enterprise/xsd/2009/05")]
    public enum Action
    {
        /// <summary>
        /// With no explicit numbers the members are 0, 1 and 2 in declaration order, so reordering
        /// them changes their numeric values.
        /// </summary>
        [EnterpriseEnumMapping("Torravan.Platform.WebMedia.Protocols.BasicChat.Action", "KeepAlive")]
        [EnumMember]
        KeepAlive,
        [EnumMember]
        [EnterpriseEnumMapping("Torravan.Platform.WebMedia.Protocols.BasicChat.Action", "CloseIfNoAgents")]
        CloseIfNoAgents,
        [EnterpriseEnumMapping("Torravan.Platform.WebMedia.Protocols.BasicChat.Action", "ForceClose")]
        [EnumMember]
        ForceClose
    }
}
