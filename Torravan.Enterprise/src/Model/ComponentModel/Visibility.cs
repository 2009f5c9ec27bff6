using System.Runtime.Serialization;

namespace Torravan.Enterprise.Model.ComponentModel
{
    /// <summary>
    /// This indicates the visibility of the people we have lookup on.
    /// </summary>
    [DataContractAttribute(Namespace = "http://torravan.com/enterprise/xsd/2009/05", Name = "Visibility")]
    public enum Visibility
    {
        /// <summary>
        /// Zero default used when nothing was set; distinct from Unknown, which is 1.
        /// </summary>
        [EnumMember()]
        NotSet = 0,
        /// <summary>
        /// Explicit unknown value, separate from NotSet.
        /// </summary>
        [EnumMember()]
        Unknown = 1,
        /// <summary>
        /// Explicit numbers keep the serialized values stable if members are reordered.
        /// </summary>
        [EnumMember()]
        All = 2,
        /// <summary>
        /// Int is 3; the member name is used as it stands.
        /// </summary>
        [EnumMember()]
        Int = 3,
        /// <summary>
        /// Highest defined value.
        /// </summary>
        [EnumMember()]
        Vip = 4,
        /// <summary>
        /// Parties shown on the incoming side, or seen from a queue.
        /// </summary>
        [EnumMember()]
        Incoming = 5,
        [EnumMember()]
        VisibleFromQueue = 6,
        CoachingOnly = 7,
        MonitoringAndCoachingAllowed = 8,
        MonitoringOnly = 9,
        Silent = 10,
        SilentMonitoring = 11,
        CompletelyVisible = 12,
        Consult = 13,
        Consultation = 14,
        Except = 15,
        Hidden = 16,
        Interaction = 17,
        Internal = 18,
        International = 19,
        Invisible = 20,
        Local = 21,
        Observer = 22,
        Only = 23,
        Own = 24,
        Presenter = 25,
        Principal = 26,
        Public = 27,
        Visible = 28,
        Connect = 29,
        Coach = 30,
        Mute = 31,
        Listen = 32
    }
}
