/*
 * Resource names and image URIs for agent state pictures, all kept as compile-time string
 * constants built by prefixing a shared Path. The main view constants are resource keys: for
 * example, Ready becomes "Common.Images.Main.Agent.State.Ready", and each disabled variant adds a
 * ".Disabled" suffix. The system tray constants are WPF pack URIs into an image folder of another
 * assembly. Constant names do not always match the stored text: Logout maps to LoggedOff and DndOn
 * maps to DoNotDisturb.
 */
namespace Torravan.Desktop.Modules.Windows.Images
{
    public static class AgentStateMainView 
    {
        #region Main View

        public const string Path = "Common.Images.Main.Agent.State.";

        public const string Logout = Path + "LoggedOff";
        public const string Logout_White = Path + "LoggedOff.White";
        public const string OutOfService = Path + "OutOfService";
        public const string Ready = Path + "Ready";
        public const string PartialReady = Path + "PartiallyReady";
        public const string NotReady = Path + "NotReady";
        public const string DndOn = Path + "DoNotDisturb";
        public const string NotReadyAfterCallWork = Path + "AfterCallWork";
        public const string Unknown = Path + "Unknown";
        public const string ReadyDisabled = Path + "Ready.Disabled";
        public const string NotReadyAfterCallWorkDisabled = Path +"AfterCallWork.Disabled";
        public const string NotReadyDisabled = Path + "NotReady.Disabled";
        public const string DndOnDisabled = Path + "DoNotDisturb.Disabled";
        #endregion
    }

    /// <summary>
    /// WPF pack URIs for the system tray icons, resolved from the Torravan.Desktop.WPFCommon
    /// assembly.
    /// </summary>
    public static class AgentStateSysTray
    {
        #region system tray
        public const string Path = "pack://application:,,,/Torravan.Desktop.WPFCommon;component/Images/AgentStateSysTray/";

        public const string Logout = Path + "systemTrayLogOut.png";
        public const string OutOfService = Path + "systemTrayOutOfService.png";
        public const string Ready = Path + "systemTrayReady.png";
        public const string PartialReady = Path + "systemTrayPartiallyReady.png";
        public const string NotReady = Path +  "systemTrayNotReady.png";
        public const string NotReadyActionCode = Path + "systemTrayNotReadyWithReason .png";
        public const string DndOn = Path + "systemTrayDoNotDisturb.png";
        public const string NotReadyAfterCallWork = Path + "systemTrayAfterCallWork.png";
        #endregion
    }
}
