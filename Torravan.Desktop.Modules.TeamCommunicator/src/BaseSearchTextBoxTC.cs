using System.Windows.Controls;

namespace Torravan.Desktop.Modules.TeamCommunicator
{
    /// <summary>
    /// When a search box searches: on each edit after a delay, on its button, or on Enter with a
    /// second Enter or click clearing the text (history mode).
    /// </summary>
    public enum SearchMode
    {
        Instant,
        ManualWithButton,
        RegularWithButtonHistory
    }

    /// <summary>
    /// Search box of the team communicator: Actived tells whether its result popup is shown.
    /// </summary>
    public abstract class BaseSearchTextBoxTC : TextBox
    {
        public abstract bool Actived { get; set; }

        public SearchMode SearchMode { get; set; }

        /// <summary>
        /// Label shown while the box is empty.
        /// </summary>
        public string LabelText { get; set; }

        public bool HasText { get; protected set; }

        /// <summary>
        /// In history mode: true while the next Enter or click searches, false while it clears.
        /// </summary>
        public bool RegularStateSearch { get; set; }

        /// <summary>
        /// Set while the left button went down on the search icon and has not left it.
        /// </summary>
        protected bool IsMouseLeftButtonDown { get; set; }
    }
}
