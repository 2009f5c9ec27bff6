using Torravan.Desktop.Modules.Windows.Interactions;

namespace Torravan.Desktop.Modules.TeamCommunicator.ContactsTC
{
    /// <summary>
    /// Whether the consultation list may still be shown on its own: None until a consultation is
    /// found, Actived while it is shown, Locked once the agent has typed a search.
    /// </summary>
    public enum stateActiveConsultation
    {
        None,
        ActiveConsultationActived,
        ActiveConsultationLocked
    }

    /// <summary>
    /// Tag of an action menu item: the requested action and what it applies to.
    /// </summary>
    public class ActionGeneric
    {
        public RequestedAction requestedAction;
        public object structAction;

        public ActionGeneric(RequestedAction requestedAction, object structAction)
        {
            this.requestedAction = requestedAction;
            this.structAction = structAction;
        }
    }

    /// <summary>
    /// The media chosen (null for the target's default) and the target of a requested action.
    /// </summary>
    public class StructActionCall
    {
        public MediaInfo mediaInfo;
        public ObjectTC objectTC;

        public StructActionCall(MediaInfo mediaInfo, ObjectTC objectTC)
        {
            this.mediaInfo = mediaInfo;
            this.objectTC = objectTC;
        }
    }

    /// <summary>
    /// Carries the action (a TeamCommunicatorAction or a MediaInfo), the target and the number to
    /// call as one menu or command parameter.
    /// </summary>
    public class StructActionContact
    {
        public object action;
        public ObjectTC objectTC;
        public object numberCalled;

        public StructActionContact(object action, ObjectTC objectTC, object numberCalled = null)
        {
            this.action = action;
            this.objectTC = objectTC;
            this.numberCalled = numberCalled;
        }
    }
}
