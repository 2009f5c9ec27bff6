namespace Torravan.Desktop.Modules.Windows.Views.Authentication.ChangePassword
{
    /// <summary>
    /// Selects which password-change flow the dialog runs.
    /// </summary>
    public enum AuthentificationChangePasswordMode
    {
        Unknown,

        /// <summary>
        /// Used for the registration case.
        /// </summary>
        ChangePasswordRegistration,

        /// <summary>
        /// Used for the registration case for account on an other server.
        /// </summary>
        SwitchOverPasswordRegistration,

        /// <summary>
        /// Used for the old password case.
        /// </summary>
        ChangePassword,

        /// <summary>
        /// Used for the prompt of old password case.
        /// </summary>
        ChangePasswordPromptOldPassword
    }
}
