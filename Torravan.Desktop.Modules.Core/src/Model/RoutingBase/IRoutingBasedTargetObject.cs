namespace Torravan.Desktop.Modules.Core.Model.RoutingBase
{
    /// <summary>
    /// Interface to route.
    /// </summary>
    public interface IRoutingBasedTargetObject
    {
        /// <summary>
        /// Gets or sets the destination.
        /// </summary>
        /// <value>The destination.</value>
        object Destination { get; set; }
        
        /// <summary>
        /// Gets or sets the object apply request.
        /// </summary>
        /// <value>The object apply request.</value>
        object ObjectApplyRequest { get; set; }

        /// <summary>
        /// Gets or sets the owner id.
        /// </summary>
        /// <value>The owner id.</value>
        string OwnerId { get; set; }

        /// <summary>
        /// Gets or sets the target id.
        /// </summary>
        /// <value>The target id.</value>
        object TargetId { get; set; }

        /// <summary>
        /// Gets or sets the target value.
        /// </summary>
        /// <value>The target value.</value>
        object TargetValue { get; set; }

        /// <summary>
        /// Gets or sets the alert section for error management.
        /// </summary>
        /// <value>the alert section for error management</value>
        string AlertSection { get; set; }
    }

    /// <summary>
    /// Target to apply role
    /// </summary>
    public enum RoutingBasedTarget
    {
        /// <summary>
        /// No target; as the first member it is the default value of an uninitialized field.
        /// </summary>
        None,
        /// <summary>
        /// Identify Agent key value pair.
        /// </summary>
        Agent,
        /// <summary>
        /// agents group identification.
        /// </summary>
        AgentGroup,
        /// <summary>
        /// Skill.
        /// </summary>
        Skill,
        /// <summary>
        /// Interaction queue.
        /// </summary>
        InteractionQueue,
        /// <summary>
        /// is ACD queue
        /// </summary>
        ACDQueue,
        /// <summary>
        /// Route Point in charge of routing.
        /// </summary>
        RoutingPoint,
        /// <summary>
        /// for Contact attributes checks
        /// </summary>
        Contact,
        /// <summary>
        /// To apply request to the destination itself
        /// </summary>
        TypeDestination,

        /// <summary>
        /// Indicates that identification has failed.
        /// </summary>
        IdentificationFailed,

        /// <summary>
        /// External.
        /// </summary>
        External,
        TypeCustomContact,
        PhoneNumber,
        Script,
        NodeContactSelectedPhoneNumber,
        AgentLogin,
        AttributeExtensions,
        ConsultUser,
        ContactCenter,
        ContactManagerProfile,
        ContactManagerSearch,
        ContactNumber,
        DialPlan,
        DirectoryEmail,
        Dn,
        FavoritesEmail,
        FavoritesNumbers,
        LastNumberDialed,
        MainDialer,
        MainFloatingDialer,
        Place,
        PlaceGroup,
        QuickInteractionView,
        Registrar,
        Team,
        User,
        Query,
        Display,
        Call,
        DefaultRing,
        Unknown,
        InvalidTarget
    }
}
