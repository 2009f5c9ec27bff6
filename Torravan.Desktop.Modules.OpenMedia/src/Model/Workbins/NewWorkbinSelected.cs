using System.Collections.Generic;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Desktop.Infrastructure.ViewManager;
using Torravan.Desktop.Modules.OpenMedia.View.WorkbinsView;
using Torravan.Desktop.Infrastructure;
using Torravan.Platform.Commons.Logging;
using Microsoft.Practices.Unity;

namespace Torravan.Desktop.Modules.OpenMedia.Model.Workbins
{
    /// <summary>
    /// "WorkbinSelected": shows in the workbins view the workbin (WorkbinName) and owner parameter
    /// (WorkbinParamName) chosen in an explorer. Without WorkbinName no workbin is shown. The
    /// explorer fetches the workbin after this command, and the fetch refreshes the selected one.
    /// </summary>
    [ElementOfCommand(parameters = "ExplorerViewName: System.String|WorkbinParamName: System.String|WorkbinParamNameDisplay: System.String|WorkbinName: System.String|WorkbinNameDisplay: System.String|OriginalWndSending: System.String")]
    class NewWorkbinSelected : IElementOfCommand
    {
        protected readonly IUnityContainer container;
        protected ILogger log;

        public NewWorkbinSelected(IUnityContainer container)
        {
            this.container = container;
            log = container.Resolve<ILogger>().CreateChildLogger("WorkbinCommand");
        }

        public virtual string Name { get; set; }

        public virtual bool Execute(IDictionary<string, object> parameters, IProgressUpdater progressUpdater)
        {
            log.Info("Execute NewWorkbinSelected");
            var view = container.Resolve<IViewManager>().GetViewInRegion(null, "WorkbinsContentMultiRegion", "WorkbinsView") as IWorkbinsView;
            if (view == null || view.Model == null)
                return false;
            string workbinName = parameters.TryGetValue("WorkbinName") as string;
            IWorkbinObject workbin = string.IsNullOrEmpty(workbinName) ? null : container.Resolve<IWorkbinsCollection>("WorkbinsCollection").GetIWWorkbin(workbinName);
            view.Model.CurrentInteractionsFilter = null;
            // The parameter is set before the object, as the view model asks.
            view.Model.CurrentWorkbinParameter = parameters.TryGetValue("WorkbinParamName") as string;
            view.Model.CurrentWorkbinParameterDisplay = parameters.TryGetValue("WorkbinParamNameDisplay") as string;
            view.Model.CurrentWorkbinObject = workbin;
            view.Model.Header = workbin != null ? parameters.TryGetValue("WorkbinNameDisplay") as string : null;
            return false;
        }
    }
}
