/*
 * Maps a ProtocolException's message text to a login error alert. The text is checked against
 * fixed prefixes and exact strings in order, and the id of the first match is published. Analyze
 * forwards matching exceptions to PublishMessage, which discards the string that PublishMessageEx
 * returns. That string is the Message of an alert built alongside the published one. Unmatched
 * messages become a generic error whose single parameter is the message, with any registration
 * prefix removed.
 */
using System;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.ExceptionAnalyze;
using Torravan.Platform.Commons.Protocols;

namespace Torravan.Desktop.Modules.Core.ExceptionAnalyze
{
    class ProtocolExceptionAnalyzer : ExceptionAnalyzer, IProtocolExceptionAnalyzer
    {
        public ProtocolExceptionAnalyzer(IUnityContainer container)
            : base(container)
        {
        }

        public override void Analyze(Exception exp, string section, object[] parameters)
        {
            ProtocolException protoErr = exp as ProtocolException;
            if (protoErr != null)
            {
                this.PublishMessage(exp.Message, section, parameters);
            }
        }

        public void PublishMessage(string message, string section, object[] parameters)
        {
            PublishMessageEx(message, section, parameters);
        }

        public string PublishMessageEx(string message, string section, object[] parameters)
        {
            // Checks run top to bottom and the first match wins, so a broader prefix placed above
            // a narrower one would hide it. Three registration codes share the incorrect-user id.
            // A null message throws here.
            if (message.StartsWith("Error registering. Code: 5833476 Description:", StringComparison.Ordinal)
                || message.StartsWith("Error registering. Code: 6357764 Description:", StringComparison.Ordinal)
                || message.StartsWith("Error registering. Code: 33 Description:", StringComparison.Ordinal)
                )
            {
                return PublishErrorEx(section, "Windows.ErrorLoginView.LogonIncorrectUser", "Text", parameters);
            }
            else if (message.StartsWith("Error registering. Code: 2230537 Description: User doesn't have <execute> permissions", StringComparison.Ordinal))
            {
                return PublishErrorEx(section, "Windows.ErrorLoginView.NoExecutePermissions", "Text", parameters);
            }
            else if (message == "HostPortConnectionFailed")
            {
                return PublishErrorEx(section, "Windows.ErrorLoginView.NoConnectConfigurationServer", "Text", parameters);
            }
            else if (message == "ConfigurationConnectionFailed")
            {
                return PublishErrorEx(section, "Windows.ErrorLoginView.NoConnectConfigurationServerConfiguration", "Text", parameters);
            }
            else if (message.StartsWith("Error registering. Code: 2230535 Description: Application not found", StringComparison.Ordinal))
            {
                return PublishErrorEx(section, "Windows.ErrorLoginView.ApplicationNotFound", "Text", parameters);
            }
            else if (message.StartsWith("Error registering. Code: 2230535 Description: Application type doesn't match"))
            {
                return PublishErrorEx(section, "Windows.ErrorLoginView.ApplicationType", "Text", parameters);
            }
            else if (message.StartsWith("Can't open channel", StringComparison.Ordinal))
            {
                return PublishErrorEx(section, "Windows.ErrorLoginView.UnknownHost", "Text", parameters);
            }
            else if (message.StartsWith("Connection is not opened", StringComparison.Ordinal))
            {
                return PublishErrorEx(section, "Windows.ErrorLoginView.ConnectionIsNotOpened", "Text", parameters);
            }
            else
            {
                // Example: "Error registering. Code: 12 Description: Bad input\n" publishes "Bad
                // input". A message without "Description: " is published whole. This branch drops
                // the caller's parameters.
                string strMsgPublish = message;
                if (message.StartsWith("Error registering. Code: "))
                {
                    int nPos = message.IndexOf("Description: ");
                    if (nPos != -1)
                    {
                        strMsgPublish = message.Substring(nPos + "Description: ".Length);
                        // Only trailing newline characters are removed; spaces and carriage
                        // returns stay.
                        strMsgPublish = strMsgPublish.TrimEnd('\n');
                    }
                }
                return PublishErrorEx(section, "Windows.ErrorLoginView.Error", "Text", new object[] { strMsgPublish });
            }
        }

        public string PublishErrorEx(string section, string id, string target, object[] parameters)
        {
            // This alert is never published; it is built only so its Message can be returned. The
            // actual publish goes through PublishError with the same section, id, target and
            // parameters.
            var alert = new Infrastructure.Events.AlertError(section) { Id = id, Target = target, Parameters = parameters };
            PublishError(section, id, target, parameters);
            return alert.Message;
        }
    }
}
