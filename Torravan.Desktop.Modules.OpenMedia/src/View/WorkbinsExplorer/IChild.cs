/*
 * Workbin tree leaf that takes its id, display text and tree state from IBaseName and adds its
 * group link and workbin model.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using Torravan.Enterprise.Agent;
using Microsoft.Practices.Composite.Wpf.Commands;
using Torravan.Platform.Commons.Collections;
using Torravan.Desktop.Modules.OpenMedia.Model.Workbins;
using Torravan.Desktop.Infrastructure.Collections;

namespace Torravan.Desktop.Modules.OpenMedia.View.WorkbinsExplorer
{
    /// <summary>
    /// A workbin leaf; ParentGroupId ties it to its IGroup.
    /// </summary>
    public interface IChild : IBaseName
    {
        /// <summary>
        /// Holds the group as a string rather than a reference to the group object.
        /// </summary>
        string ParentGroupId { get; set; }
        /// <summary>
        /// The workbin model object this leaf stands for.
        /// </summary>
        IWorkbinObject Workbin { get; set; }
    }
}
