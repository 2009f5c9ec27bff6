namespace Torravan.Desktop.Modules.Windows.Event
{
    /// <summary>
    /// Action holds an InteractionBarAction constant as a plain string, so a misspelling is not
    /// caught at compile time.
    /// </summary>
    public class InteractionBarEvent
    {
        public string CaseId
        {
            get; set;
        }

        public string Source
        {
            get; set;
        }

        public string Action
        {
            get; set;
        }

        public InteractionBarEvent()
        {
        }
    }

    public abstract class InteractionBarAction
    {
        /// <summary>
        /// Action to toggle between InteractionBar and InteractionProcessView based on focus
        /// </summary>
        public const string SelectCaseView = "SelectCaseView";
    }
}
