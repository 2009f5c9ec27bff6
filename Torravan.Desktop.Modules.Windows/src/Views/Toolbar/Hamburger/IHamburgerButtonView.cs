/*
 * Hamburger toolbar button view bound to IToolbarViewModel. It implements ISortableItem and
 * ISetSortableIndex and raises property change notifications.
 */
using System.ComponentModel;
using Torravan.Desktop.Infrastructure;
using Torravan.Desktop.WPFCommon.Controls;

namespace Torravan.Desktop.Modules.Windows.Views.Toolbar.Hamburger
{
    public interface IHamburgerButtonView : IView, ISortableItem, INotifyPropertyChanged, ISetSortableIndex
    {
        IToolbarViewModel Model { get; set; }
    }
}
