/*
 * Backs a password-change dialog. The constructor keeps the services it needs and reads the
 * application version and the configured user name once, for display. ChangePassword first checks
 * that the new password matches its confirmation. It then branches on Mode into one of four flows:
 * two re-register the password through the configuration service, and two change it through the
 * agent. Each flow reports its outcome by publishing alerts through the event aggregator and
 * returns true only on success, so Mode must be set before the call.
 */
using System;
using System.ComponentModel;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Windows.Update;
using Torravan.Desktop.Modules.Windows.Views.Toolbar;
using Microsoft.Practices.Composite.Events;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Platform.Commons.Logging;
using Torravan.Platform.Configuration.Protocols.Types;

namespace Torravan.Desktop.Modules.Windows.Views.Authentication.ChangePassword
{
    /// <summary>
    /// The change password view model.
    /// </summary>
    internal class AuthentificationPasswordViewModel : IAuthenticationChangePasswordViewModel
    {
        #region Constructors and Destructors
        private readonly IConfigurationService configService;
        private readonly IAgent agent;
        private readonly ILogger log;
        private readonly IEventAggregator eventAggregator;

        public AuthentificationPasswordViewModel(IUpdateManager updateManager, IConfigurationService configService,
            IAgent agent, ILogger log, IEventAggregator eventAggregator, IApplicationCore applicationViewModel)
        {
            this.configService = configService;
            this.agent = agent;
            // The child logger tags every entry written by this view model, including the
            // exception logged by the registration flow.
            this.log = log.CreateChildLogger("AuthenticationChangePasswordViewModel");
            this.eventAggregator = eventAggregator;
            this.ApplicationCore = applicationViewModel;
            string appLicenseVersion, platformSdkVersion, appVersion;
            // All three version strings are filled in, but only the application version is kept.
            updateManager.GetApplicationVersions(out appLicenseVersion, out platformSdkVersion, out appVersion);
            Version = appVersion;
            // The user name is read once here, so a later change in the configuration service does
            // not reach this property.
            UserName = configService.UserName;
        }

        #endregion

        #region Interface Implementations

        #region IAuthenticationChangePasswordViewModel

        string version;
        /// <summary>
        /// Gets version.
        /// </summary>
        public string Version
        {
            get
            {
                return version;
            }

            private set
            {
                // The setter raises PropertyChanged only when the value actually changes; string
                // comparison here is by value.
                if (version != value)
                {
                    version = value;
                    OnPropertyChanged("Version");
                }
            }
        }

        public IAgent Agent
        {
            get
            {
                return agent;
            }
        }

        string userName;
        /// <summary>
        /// Gets UserName.
        /// </summary>
        public string UserName
        {
            get
            {
                return userName;
            }

            private set
            {
                if (userName != value)
                {
                    userName = value;
                    OnPropertyChanged("UserName");
                }
            }
        }

        /// <summary>
        /// Gets ApplicationCore.
        /// </summary>
        public IApplicationCore ApplicationCore { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the event delegate is null, so the check prevents a
            // NullReferenceException.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Mode raises no change notification, so a binding will not see it change; ChangePassword
        /// reads it at call time.
        /// </summary>
        public AuthentificationChangePasswordMode Mode { get; set; }

        /// <summary>
        /// Change user password
        /// </summary>
        /// <param name="oldPassword">old password</param>
        /// <param name="newPassword">new password</param>
        /// <param name="confirmationPassword">new password confirmation</param>
        public bool ChangePassword(
            string oldPassword,
            string newPassword,
            string confirmationPassword)
        {
            // This check runs before the branch on Mode, so every flow rejects a mismatch. Because
            // the comparison is ordinal and null-aware, null and null count as matching, while
            // null and "" count as a mismatch and raise the PasswordNotMatch alert.
            if (newPassword != confirmationPassword)
            {
                eventAggregator.GetEvent<AlertEvent>()
                    .Publish(
                        new AlertError(AlertSection.AuthenticationChangePassword)
                        {
                            Id = "Windows.AuthenticationChangePassword.Error.PasswordNotMatch",
                            Target = "Text"
                        });
                return false;
            }


            switch (Mode)
            {
                case AuthentificationChangePasswordMode.ChangePasswordRegistration:
                    // A null new password becomes an empty string before it is stored. This mode
                    // never reads oldPassword.
                    if (String.IsNullOrEmpty(newPassword))
                        newPassword = "";
                    configService.ChangePasswordRegistration(newPassword);
                    // Alerts in the Login section are cleared before the connection attempt, so
                    // only the outcome of this attempt can show there.
                    eventAggregator.GetEvent<AlertResetEvent>().Publish(AlertSection.Login);
                    try
                    {
                        // Connecting with the newly stored password is how this mode validates it.
                        // On an error, the response's Description is published as the alert Id.
                        var validationConnection = configService.ConnectEx();
                        if (validationConnection.IsError)
                        {
                            eventAggregator.GetEvent<AlertEvent>()
                                .Publish(
                                    new AlertError(AlertSection.AuthenticationChangePassword)
                                    {
                                        Id = validationConnection.Description,
                                        Target = "Text"
                                    });
                        // The password passed to ChangePasswordRegistration stays stored when
                        // validation fails; this method does not restore it.
                        return false;
                    }
                    }
                    catch (Exception e)
                    {
                        // An exception during the connection is only logged. The user gets no
                        // alert, and the method returns false.
                        log.Error("ChangePasswordRegistration ,Exception:", e);
                        return false;
                    }

                    // Unlike the other three flows, this success path publishes no success alert.
                    return true;
                case AuthentificationChangePasswordMode.SwitchOverPasswordRegistration:
                    if (String.IsNullOrEmpty(newPassword))
                        newPassword = "";
                    configService.ChangePasswordRegistration(newPassword);
                    // The new password is stored first, and SwitchOverRegistrationPassword then
                    // acts on it. Reversing these two calls would switch over using the previously
                    // stored password.
                    var switchOverResult = configService.SwitchOverRegistrationPassword();
                    if (switchOverResult.IsError)
                    {
                        // CFGLoginIncorrect is mapped to the fixed OldPasswordIncorrect key. Any
                        // other error, including one with a null error type, falls through and
                        // publishes the response Description instead.
                        if (switchOverResult.CfgErrorType != null)
                            if (switchOverResult.CfgErrorType == CfgErrorType.CFGLoginIncorrect)
                            {
                                eventAggregator.GetEvent<AlertEvent>()
                                    .Publish(
                                        new AlertError(AlertSection.AuthenticationChangePassword)
                                        {
                                            Id =
                                                "Windows.AuthenticationChangePassword.Error.OldPasswordIncorrect",
                                            Target = "Text"
                                        });
                                return false;
                            }
                        eventAggregator.GetEvent<AlertEvent>()
                            .Publish(
                                new AlertError(AlertSection.AuthenticationChangePassword)
                                {
                                    Id = switchOverResult.Description,
                                    Target = "Text"
                                });
                        return false;
                    }
                    // Success is announced in the Public section rather than in the dialog's own
                    // section, so the message can still be seen after the dialog closes.
                    eventAggregator.GetEvent<AlertEvent>()
                        .Publish(
                            new AlertInformation(AlertSection.Public)
                            {
                                Id = "Windows.AuthenticationChangePassword.Successfully",
                                Target = "Text"
                            });
                    return true;
                case AuthentificationChangePasswordMode.ChangePasswordPromptOldPassword:
                    // The user-entered old password goes to the agent unchanged, so a wrong value
                    // comes back as CFGLoginIncorrect and gets the OldPasswordIncorrect alert.
                    var response = agent.ChangePassword(oldPassword, newPassword);
                    if (response.IsError)
                    {
                        if (response.CfgErrorType != null)
                            if (response.CfgErrorType == CfgErrorType.CFGLoginIncorrect)
                            {
                                eventAggregator.GetEvent<AlertEvent>()
                                    .Publish(
                                        new AlertError(AlertSection.AuthenticationChangePassword)
                                        {
                                            Id =
                                                "Windows.AuthenticationChangePassword.Error.OldPasswordIncorrect",
                                            Target = "Text"
                                        });
                                return false;
                            }

                        eventAggregator.GetEvent<AlertEvent>()
                            .Publish(
                                new AlertError(AlertSection.AuthenticationChangePassword)
                                {
                                    Id = response.Description,
                                    Target = "Text"
                                });
                        return false;
                    }
                    eventAggregator.GetEvent<AlertEvent>()
                        .Publish(
                            new AlertInformation(AlertSection.Public)
                            {
                                Id = "Windows.AuthenticationChangePassword.Successfully",
                                Target = "Text"
                            });
                    return true;
                case AuthentificationChangePasswordMode.ChangePassword:
                    // The agent's current password is passed as the old password, so the
                    // oldPassword parameter is ignored here. This flow has no CFGLoginIncorrect
                    // branch; every error publishes the response Description.
                    var changePasswordResponse = agent.ChangePassword(agent.Password, newPassword);
                    if (changePasswordResponse.IsError)
                    {
                        eventAggregator.GetEvent<AlertEvent>()
                            .Publish(
                                new AlertError(AlertSection.AuthenticationChangePassword)
                                {
                                    Id = changePasswordResponse.Description,
                                    Target = "Text"
                                });
                        return false;
                    }
                    eventAggregator.GetEvent<AlertEvent>()
                        .Publish(
                            new AlertInformation(AlertSection.Public)
                            {
                                Id = "Windows.AuthenticationChangePassword.Successfully",
                                Target = "Text"
                            });
                    return true;
                // A Mode value other than the four handled ones returns false without publishing
                // any alert.
                default:
                    return false;
            }
        }
        #endregion

        #endregion
    }
}
