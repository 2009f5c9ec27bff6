namespace Torravan.Desktop.Modules.Windows.Event
{
    /// <summary>
    /// Describes one change on a case. Source names the generator, Property names what changed, and
    /// Value holds the new value. The expected names are the CaseEventSource and CaseEventProperty
    /// constants.
    /// </summary>
    public class CaseEvent
    {
        public string CaseId
        {
            get; set;
        }

        public string Source
        {
            get; set;
        }

        public string Property
        {
            get; set;
        }

        /// <summary>
        /// Untyped, because its type depends on Property, so readers must cast per property.
        /// </summary>
        public object Value
        {
            get; set;
        }

        public CaseEvent()
        {
        }
    }

    /// <summary>
    /// Enumeration class, Event generator
    /// Used to control activation of InteractionProcess view
    /// </summary>
    public abstract class CaseEventSource
    {
        /// <summary>
        /// Generator of an event is the Main Bundle View
        /// Notifies when user has touched the Main Bundle View so that they can show
        /// modal interactions that require a response
        /// </summary>
        public const string MainBundleView = "MainBundleView";
    }

    /// <summary>
    /// Enumeration class,  Event properties
    /// Used to control activation of InteractionProcess view
    /// </summary>
    public abstract class CaseEventProperty
    {
        /// <summary>
        /// Define if The InteractionBody has Interactions
        /// Used with Event Source: MainBundleView
        /// Value: bool  (true/false)
        /// </summary>
        public const string HasInteractionBody = "HasInteractionBody";

        /// <summary>
        /// One InteractionBody minimum size
        /// </summary>
        public const string MinHeight = "MinHeight";

        /// <summary>
        /// Create a new case
        /// </summary>
        public const string Create = "Create";

        /// <summary>
        /// Destroy the case
        /// </summary>
        public const string Destroy = "Destroy";
    }
}
