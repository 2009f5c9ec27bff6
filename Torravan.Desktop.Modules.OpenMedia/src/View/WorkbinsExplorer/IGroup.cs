/*
 * Extends IBaseName into a group node whose IChild entries sit in a settable
 * SortableObservableCollection. A group can therefore be swapped out wholesale or edited in place.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Enterprise.Agent;
using Microsoft.Practices.Composite.Wpf.Commands;
using Torravan.Platform.Commons.Collections;
using Torravan.Desktop.Modules.OpenMedia.Model.Workbins;
using Torravan.Desktop.Infrastructure.Collections;
using Torravan.Platform.ApplicationBlocks.ConfigurationObjectModel.CfgObjects;

namespace Torravan.Desktop.Modules.OpenMedia.View.WorkbinsExplorer
{
    public interface IGroup : IBaseName
    {
        SortableObservableCollection<IChild> ListChildren { get; set; }
    }
}
