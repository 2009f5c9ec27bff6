
/*
 * Holds the constant task key strings for editing and for adding case information.
 */
namespace Torravan.Desktop.Modules.Core
{
    public static class IWCaseInformationTasks
    {
        public const string CaseInformationCanEditTask = "InteractionWorkspace.CaseInformation.canEdit";
        public const string CaseInformationCanAddTask = "InteractionWorkspace.CaseInformation.canAdd";
    }
}
