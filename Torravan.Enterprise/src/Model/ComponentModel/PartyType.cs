namespace Torravan.Enterprise.Model.ComponentModel
{
    /// <summary>
    /// Indicates the role of an object at the "Person level", in a Contact Center (CC).
    /// </summary>
    public enum PartyType
    {
        /// <summary>
        /// Default value 0 means no party type has been assigned; the later members take the values
        /// 1 to 4 in order.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Represents an object that only "observes" or "receives" interactions from the CC.
        /// </summary>
        Client,

        /// <summary>
        /// Represents an object that only "observes" or "receives" interactions from the CC.
        /// </summary>
        Agent,

        /// <summary>
        /// A User with speciale supervisory abilities.
        /// </summary>
        Supervisor,

        /// <summary>
        /// An other User.
        /// </summary>
        External,
        GeneralAdmin,
        Person,
        Internal,
        BargeInAgent,
        System,
       }

}
