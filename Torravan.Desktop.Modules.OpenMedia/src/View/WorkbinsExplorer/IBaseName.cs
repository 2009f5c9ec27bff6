/*
 * Declares the shared base of the workbins explorer tree nodes: identity and display text (Id,
 * DicoDisplayId, Display, Comment, ParentGroupDisplay) plus the tree view state flags. Every
 * property has a setter, and INotifyPropertyChanged lets bindings observe changes.
 */
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.Infrastructure.Commands;
using System.ComponentModel;
using Torravan.Enterprise.Agent;
using Microsoft.Practices.Composite.Wpf.Commands;
using Torravan.Platform.Commons.Collections;
using Torravan.Desktop.Modules.OpenMedia.Model.Workbins;
using Torravan.Desktop.Infrastructure.Collections;

namespace Torravan.Desktop.Modules.OpenMedia.View.WorkbinsExplorer
{
    public interface IBaseName : INotifyPropertyChanged
    {
        string Id { get; set; }

        string DicoDisplayId { get; set; }

        string Display { get; set; }

        string Comment { get; set; }

        string ParentGroupDisplay { get; set; }

        bool IsExpanded { get; set; }

        bool IsSelected { get; set; }

        bool IsSelectable { get; set; }
    }
}
