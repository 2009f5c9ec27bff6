/*
 * Handles a filter chosen in the filters explorer by pointing the workbins view's model at it. The
 * view is found by name in WorkbinsContentMultiRegion. Its model then switches from any workbin to
 * the filter and takes the filter's name as its header.
 */
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.OpenMedia.View.InteractionFiltersExplorer;
using Torravan.Desktop.Modules.OpenMedia.View.WorkbinsView;
using Torravan.Desktop.Infrastructure;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Workbins
{
    /// <summary>
    /// "InteractionFilterSelected": shows in the workbins view the interaction filter chosen in
    /// the filters explorer (InteractionFilter); the view takes its snapshot when the filter
    /// changes. Without a filter the view is emptied.
    /// </summary>
    [ElementOfCommand(parameters = "InteractionFilter: Torravan.Desktop.Modules.OpenMedia.View.InteractionFiltersExplorer.IInteractionsFilterExplorerObject|OriginalWndSending: System.String")]
    class InteractionFilterSelectedCommand : IElementOfCommand
    {
        protected readonly IUnityContainer container;
        protected ILogger log;

        public InteractionFilterSelectedCommand(IUnityContainer container)
        {
            this.container = container;
            log = container.Resolve<ILogger>().CreateChildLogger("WorkbinCommand");
        }

        public virtual string Name { get; set; }

        public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("Execute InteractionFilterSelectedCommand");
            var view = container.Resolve<IViewManager>().GetViewInRegion(null, "WorkbinsContentMultiRegion", "WorkbinsView") as IWorkbinsView;
            // Without the view or its model nothing changes, and the command returns false here
            // just as it does on success.
            if (view == null || view.Model == null)
                return false;
            var filter = parameters.TryGetValue("InteractionFilter") as IInteractionsFilterExplorerObject;
            // The workbin is cleared before the filter is set, so the view never shows a workbin
            // and a filter at once. A null filter leaves both empty and the header null.
            view.Model.CurrentWorkbinObject = null;
            view.Model.CurrentInteractionsFilter = filter;
            view.Model.Header = filter != null ? filter.Name : null;
            return false;
        }
    }
}
