/*
 * Declares the workbins gadget menu view, identical in shape to the team lead variant. They stay
 * distinct types, so one cannot be passed where the other is required.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Enterprise.Agent;
using Microsoft.Practices.Composite.Wpf.Commands;
using Torravan.Platform.Commons.Collections;
using Torravan.Desktop.Modules.Windows.Interactions;
using System.Windows.Threading;
using System.Windows.Controls;
using Torravan.Desktop.Modules.OpenMedia.View.WorkbinsExplorer;

namespace Torravan.Desktop.Modules.OpenMedia.View.Gadget
{
    public interface IGadgetWorkbinsMenuView
    {
        void SetSortIndex(int iSortIndex);
    }
}
