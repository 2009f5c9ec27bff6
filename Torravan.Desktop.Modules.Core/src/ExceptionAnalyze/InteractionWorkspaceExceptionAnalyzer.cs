/*
 * Publishes an alert for an InteractionWorkspaceException. The message id is built from the code's
 * name, for example "InteractionWorkspaceException.AgentUnknown". The exception's own Parameters
 * are sent, and the caller's parameters and other exception types are ignored.
 */
using System;
using System.Windows;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.ExceptionAnalyze;
using Torravan.Platform.Commons.Protocols;
using Torravan.Desktop.Infrastructure.Events;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Modules.Core.SDK.Configurations;
using Torravan.Desktop.Modules.Core.IWException;

namespace Torravan.Desktop.Modules.Core.ExceptionAnalyze
{
    class InteractionWorkspaceExceptionAnalyzer : ExceptionAnalyzer, IInteractionWorkspaceExceptionAnalyzer
    {
        public InteractionWorkspaceExceptionAnalyzer(IUnityContainer container)
            : base(container)
        {
        }

        public override void Analyze(Exception exp, string section, object[] parameters)
        {
            InteractionWorkspaceException iwException = exp as InteractionWorkspaceException;
            if (iwException != null)
            {
                string id = "InteractionWorkspaceException." + iwException.ErrorCode;
                PublishError(section, id, "Text", iwException.Parameters);
            }
        }
    }
}
