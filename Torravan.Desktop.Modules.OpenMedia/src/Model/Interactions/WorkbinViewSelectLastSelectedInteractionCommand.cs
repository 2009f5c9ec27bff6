using System.Collections.Generic;
using Torravan.Desktop.Infrastructure.Commands;
using Microsoft.Practices.Unity;
using Torravan.Desktop.Infrastructure;
using Torravan.Enterprise.Commons.Collections;
using Torravan.Enterprise.Core;
using Torravan.Enterprise.Model.Device;
using Torravan.Desktop.Modules.Core.Model.Agents;
using Torravan.Desktop.Modules.Core.Utils.Context;
using Torravan.Desktop.Modules.OpenMedia.Model.Agents;
using Torravan.Enterprise.Model.Channel;
using Torravan.Enterprise.Model.Interaction;
using Torravan.Enterprise.Services;
using Torravan.Enterprise.Extensions;
using Torravan.Enterprise.Model.Envelope;
using Torravan.Desktop.Modules.OpenMedia.View.WorkbinsView;
using Tomers.WPF.Localization;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Interactions
{
    /// <summary>
    /// Selects again, in the workbins view given as a parameter, the interaction that was last
    /// selected.
    /// </summary>
    internal class WorkbinViewSelectLastSelectedInteractionCommand : InteractionOpenMediaCommand
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the WorkbinViewSelectLastSelectedInteractionCommand
        /// </summary>
        /// <param name="container"></param>
        public WorkbinViewSelectLastSelectedInteractionCommand(IUnityContainer container) : base(container) {}
        #endregion
       
        #region Methods
        /// <summary>
        /// Workbin view select last selected interaction command method :
        /// Selects again the last selected interaction in the workbins view.
        /// </summary>
        /// <param name="parameters">The command parameters dictionary. This
        /// dictionary may contain a key "WorkbinsView" holding the IWorkbinsView instance.</param>
        /// <param name="progressUpdater">The given command progress updater object.</param>
        /// <returns>Returns a value indicating whether the command execution
        /// is complete.</returns>
		public override bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("WorkbinViewSelectLastSelectedInteractionCommand");
            // Any value that is not an IWorkbinsView, or a missing one, is ignored, and the
            // command has no effect.
            var workbinsView = parameters.TryGetValue("WorkbinsView") as IWorkbinsView;
            if (workbinsView != null)
            {
                workbinsView.SelectLastSelectedInteractionInWorkbin();
            }
            // Always returns false, so the chain continues whether or not a view was given.
            return false;
        }
        #endregion
    }
}
