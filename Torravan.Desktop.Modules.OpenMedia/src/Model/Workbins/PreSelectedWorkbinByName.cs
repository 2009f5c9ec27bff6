/*
 * Restores a selection in one of the workbin explorers of WorkbinsExplorerMultiRegion. The
 * explorer's view name comes from ExplorerViewName and defaults to "MyWorkbinsExplorerView". Each
 * explorer type is then asked, through its own method, to reactivate its current item.
 */
using System.Collections.Generic;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.OpenMedia.View;
using Torravan.Desktop.Modules.OpenMedia.View.InteractionFiltersExplorer;
using Torravan.Desktop.Infrastructure;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Workbins
{
    /// <summary>
    /// "WorkbinPreSelectedByName" (also run after a pull or push): shows again the selection of
    /// the explorer named ExplorerViewName; without one, selects in "My Workbins" the workbin
    /// named WorkbinNameFromMenu, or else the one saved in WorkbinsOptions.WorkbinSelected.
    /// </summary>
    [ElementOfCommand(parameters = "CommandParameter: System.Object|ExplorerViewName: System.String|WorkbinNameFromMenu: System.String")]
    class PreSelectedWorkbinByName : IElementOfCommand
    {
        protected readonly IUnityContainer container;
        protected ILogger log;

        public PreSelectedWorkbinByName(IUnityContainer container)
        {
            this.container = container;
            log = container.Resolve<ILogger>().CreateChildLogger("WorkbinCommand");
        }

        public virtual string Name { get; set; }

        public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("Execute PreSelectedWorkbinByName");
            string explorerName = parameters.TryGetValue("ExplorerViewName") as string;
            object explorer = container.Resolve<IViewManager>().GetViewInRegion(null, "WorkbinsExplorerMultiRegion", explorerName ?? "MyWorkbinsExplorerView");
            // The branch follows the parameter, not the view found. With no ExplorerViewName, a
            // workbin is picked by name; for example, a missing WorkbinNameFromMenu falls back to
            // WorkbinsOptions.Default.WorkbinSelected. With a name, the first matching interface
            // wins, in the order workbins, team lead, filters, and any other view is left alone.
            if (explorerName == null)
            {
                // If "MyWorkbinsExplorerView" is absent or of another type, nothing is selected.
                var myWorkbins = explorer as IWorkbinsExplorerView;
                if (myWorkbins != null)
                    myWorkbins.SelectedItemInTreeView(parameters.TryGetValue("WorkbinNameFromMenu") as string ?? WorkbinsOptions.Default.WorkbinSelected);
            }
            else if (explorer is IWorkbinsExplorerView)
                (explorer as IWorkbinsExplorerView).ActivatedWorkbinCurrent();
            else if (explorer is ITeamLeadWorkbinsExplorerView)
                (explorer as ITeamLeadWorkbinsExplorerView).ActivatedWorkbinCurrent();
            else if (explorer is IInteractionFiltersExplorerView)
                (explorer as IInteractionFiltersExplorerView).ActivateCurrentInteractionsFilter();
            // The result is false on every path, whether or not an explorer was found.
            return false;
        }
    }
}
