/*
 * Logs off all of the agent's channels when run as a step in a command chain. It resolves the
 * current agent from the Unity container on each run, calls LogOffEx, and returns false whether or
 * not the logoff succeeded.
 */
using System.Collections.Generic;

using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.Core.Model.Agents;
using System.Windows.Interop;
using Torravan.Platform.Commons.Logging;
using System.Windows;
using Tomers.WPF.Localization;
using Torravan.Desktop.Infrastructure;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar
{
    [ElementOfCommand(parameters = "")]
    internal class AgentStateChannelsLogOffCommand : IElementOfCommand
    {
        protected readonly IUnityContainer container;
        protected ILogger log;
        public AgentStateChannelsLogOffCommand(IUnityContainer container)
        {
            this.container = container;
            this.log = container.Resolve<ILogger>();
            // The child logger replaces the root logger resolved just above, so every entry from
            // this command carries its own name.
            this.log = this.log.CreateChildLogger("AgentStateChannelsLogOffCommand");
        }


        #region IElementOfCommand Members

        public virtual string Name { get; set; }

        public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("AgentStateChannelsLogOffCommand");

            IAgent agent = container.Resolve<IAgent>();
            // The return value of LogOffEx is ignored here; compare the exit command, which
            // branches on a failed logoff.
            agent.LogOffEx();

            // False is what the sibling commands return when they go ahead normally. They return
            // true only on a refusal or an interruption.
            return false;
        }

        #endregion
    }
}
