/*
 * Pairs an integer recording state with a flag telling whether this client itself caused the
 * change.
 */
namespace Torravan.Desktop.Modules.ActiveRecording.Model.Control
{
    class ActiveRecordingExtendedState
    {
        public int state;
        public bool originatedByMyself;

        /// <summary>
        /// The one-argument form sets the flag to false.
        /// </summary>
        public ActiveRecordingExtendedState(int state)
        {
            this.state = state;
            originatedByMyself = false;
        }

        public ActiveRecordingExtendedState(int state, bool originated)
        {
            this.state = state;
            originatedByMyself = originated;
        }
    }
}
