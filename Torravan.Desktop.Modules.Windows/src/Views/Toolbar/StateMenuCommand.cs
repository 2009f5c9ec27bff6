
/*
 * Holds the string names of the agent state commands as shared constants, in an abstract class so
 * that it can't be instantiated directly.
 */
namespace Torravan.Desktop.Modules.Windows.Views.Toolbar
{
	abstract class StateMenuCommand
	{
		public static readonly string ReadyCommand = "Ready";
		public static readonly string NotReadyCommand = "NotReady";
		public static readonly string DndCommand = "Dnd";
		public static readonly string AfterCallWorkCommand = "AfterCallWork";
		public static readonly string NotReadyReasonCommand = "NotReadyReason";
		public static readonly string LogOnCommand = "LogOn";
		public static readonly string LogOffCommand = "LogOff";
	}
}
